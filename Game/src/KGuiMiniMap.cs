/*
 * Controls the minimap: mode switching between the unit-mark view and the top view, and a pool of
 * reusable unit marks. ShowUnitMark takes a free mark from the pool, or creates one, and binds it
 * to a unit. Marks add themselves back to the pool when their unit is gone or their death
 * countdown ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class KGuiMiniMap : MonoBehaviour
{
    public Color m_enemyClr;
    public Color m_friendClr;
    public Color m_selfClr;
    public string m_aliveSpriteName;
    public string m_deadSpriteName;

    public Transform m_parentTrans;
    public GameObject m_unitMarkPrefab;
    public float m_coef;
    public float m_offsetPixel;
    public float m_spriteScale;
    public GameObject m_miniMapBtn;
    public GameObject m_returnBtn;
    public GameObject m_unitMarkGrp;
    public bool m_isTopView;
    public GameObject m_playerMark;
    public GameObject m_upgradeVIPBtn;

    /// <summary>
    /// Holds marks that are free for reuse, not the active ones.
    /// </summary>
    public List<KGuiMiniMapUnit> m_guiMiniMapUnitList = new List<KGuiMiniMapUnit>();

    public void ShowUnitMark(KUnit _unit)
    {
        KGuiMiniMapUnit markUnit = null;
        // Reuses the most recently freed mark so removal is from the list's end; a new mark is
        // instantiated only when the pool is empty.
        if (m_guiMiniMapUnitList.Count == 0)
        {
            GameObject markGO = (GameObject)Object.Instantiate(m_unitMarkPrefab);
            markGO.transform.parent = m_parentTrans;
            markUnit = markGO.GetComponent<KGuiMiniMapUnit>();
        }
        else
        {
            int lastIdx = m_guiMiniMapUnitList.Count - 1;
            markUnit = m_guiMiniMapUnitList[lastIdx];
            m_guiMiniMapUnitList.RemoveAt(lastIdx);
            
        }
        markUnit.BindUnit(this, _unit);
        
    }

    public void OnShowTopViewUI()
    {
        m_miniMapBtn.SetActive(false);
        m_unitMarkGrp.SetActive(false);
        m_returnBtn.SetActive(true);
        m_isTopView = true;
        m_playerMark.SetActive(true);

        // The VIP upgrade button hides for VIP level above 1. Otherwise it shows unless the mode
        // is the offline game, in which case its current state is left unchanged.
        if(KGameManager.Get().m_dbUserInfo.m_vipLevel > 1)
        {
            m_upgradeVIPBtn.SetActive(false);
        }
        else
        {
            if(KGameManager.Get().m_combatState.m_ePlayMode != KCombatState.EPlayMode.eOfflineGame)
            {
                m_upgradeVIPBtn.SetActive(true);
            }
        }
    }

    public void OnTurnOffTopViewUI()
    {
        m_miniMapBtn.SetActive(true);
        m_unitMarkGrp.SetActive(true);
        m_returnBtn.SetActive(false);
        m_upgradeVIPBtn.SetActive(false);
        m_isTopView = false;
        m_playerMark.SetActive(false);
    }
}
