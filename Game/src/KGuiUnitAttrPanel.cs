/*
 * Shows a unit's description, origin and five star ratings; OnBindUnit remembers the unit so
 * OnEnable can re-read its localized texts.
 */
using UnityEngine;

public class KGuiUnitAttrPanel : MonoBehaviour
{

    public UILabel m_unitDesc;
    public KGuiStarManager m_armorStar;
    public KGuiStarManager m_speedStar;
    public KGuiStarManager m_antiArmorStar;
    public KGuiStarManager m_antiAir;
    public KGuiStarManager m_fireRangeStar;
    public UILabel m_orignCountry;

    private KDBUnit m_curDBUnit;

    public void OnBindUnit(KDBUnit _dbUnit)
    {
        m_curDBUnit = _dbUnit;
        m_unitDesc.text = KLocalizeManager.GetLocalizeText(_dbUnit.m_unitDesc);
        m_armorStar.ShowStar(_dbUnit.m_armorStarLevel);
        m_speedStar.ShowStar(_dbUnit.m_speedStarLevel);
        m_antiArmorStar.ShowStar(_dbUnit.m_antiArmorStarLevel);
        m_antiAir.ShowStar(_dbUnit.m_antiAirStarLevel);
        m_fireRangeStar.ShowStar(_dbUnit.m_fireRangeStarLevel);
        m_orignCountry.text = KLocalizeManager.GetLocalizeText(_dbUnit.m_originCountry);
    }

    void OnEnable()
    {
        // Nothing is redone until a unit has been bound; only the two localized labels are
        // refreshed, while the stars keep the levels set at binding.
        if (m_curDBUnit != null)
        {
            m_unitDesc.text = KLocalizeManager.GetLocalizeText(m_curDBUnit.m_unitDesc);
            m_orignCountry.text = KLocalizeManager.GetLocalizeText(m_curDBUnit.m_originCountry);
        }
    }
}
