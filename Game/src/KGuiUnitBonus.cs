/*
 * Fills a unit's bonus labels from its KDBUnit: five percentage bonuses and whether each of three
 * mounts is installed.
 */
using UnityEngine;

public class KGuiUnitBonus : MonoBehaviour
{


    public UISprite m_unitIcon;

    public UILabel m_unitNameLabel;

    public UILabel m_bonusArmor;

    public UILabel m_bonusSpeed;

    public UILabel m_bonusReloadSpeed;

    public UILabel m_bonusHitRate;

    public UILabel m_bonusDetectRange;

    public UILabel m_moutLaserInterceptorCpt;

    public UILabel m_mountLaserSightCpt;

    public UILabel m_mountPlasmaStealthCpt;



    public void UpdateUnitBonus(KDBUnit _dbUnit)
    {
        // Each bonus is shown as a plus sign, the stored value and a percent sign, so a value of
        // 15 reads "+15%".
        m_bonusArmor.text = "+" + _dbUnit.m_cptBonusArmor.ToString() + "%";
        m_bonusSpeed.text = "+" + _dbUnit.m_cptBonusSpeed.ToString() + "%";
        m_bonusReloadSpeed.text = "+" + _dbUnit.m_cptBonusReloadSpeed.ToString() + "%";
        m_bonusHitRate.text = "+" + _dbUnit.m_cptBonusHitRate.ToString() + "%";
        m_bonusDetectRange.text = "+" + _dbUnit.m_cptBonusDetectRange.ToString() + "%";


        // Each mount is one bit of m_mountFlag at the position given by its EMount value; a set
        // bit shows the install text and a clear bit the empty text, so a flag of 0 shows empty
        // for all three.
        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.eLaserInterceptor)) != 0)
        {
            m_moutLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_moutLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Empty);
        }

        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.eLaserSight)) != 0)
        {
            m_mountLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_mountLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Empty);
        }

        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.ePlasmaStealth)) != 0)
        {
            m_mountPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_mountPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Empty);
        }
    }
}
