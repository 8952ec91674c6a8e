/*
 * Drives a building's upgrade panel. BindingBuildingInfo fills the current-level and next-level
 * labels from the building's level data, then shows at most one status element or button. Update
 * watches the building state every frame: it refreshes the gold cost to speed up an upgrade, and
 * rebinds when the building returns to idle. InitPanel must run first, because it caches the user
 * info and builds the lookup from building-type name to per-type display data. Reset hides the
 * status elements so that each branch can turn on only its own.
 */
using System.Collections.Generic;
using UnityEngine;
using ElnoRa;

public class KGuiBuildingUpgradePanel : MonoBehaviour
{

    // dynamic panel
    public KGuiDynamicPanel m_guiDynPanel;
    KDBUserInfo m_dbUserInfo;

    // building name
    public UILabel m_buildingName;

    // building icon
    public UISprite m_buildingIcon;

    // cost resource
    public UILabel m_costOre;

    // cost time
    public UILabel m_costTime;


    // all guiBuildingUpgrade
    public KGuiBuildingUpgrade[] m_gbu;

    public GameObject m_btnUpgradeGO;
    public GameObject m_producingAmmoGO;
    public GameObject m_researchingGO;
    public GameObject m_producingOreGO;
    public GameObject m_producingPowerGO;
    public GameObject m_finishUpgradingBtn;
    public GameObject m_topLevelGO;
    public GameObject m_notEnoughOre;
    public GameObject m_notEnoughPower;
    public GameObject m_requireRankGO;

    public GameObject m_requireHQLevel;
    public UILabel m_requireHQLevelLabel;

    // require rank
    public UISprite m_rankIcon;
    public UILabel m_rankLabel;

    // left section
    public GameObject m_curGradeControlAreaGO;
    public GameObject m_curGradeEfficiencyGO;
    public UILabel m_curGrade;
    public UILabel m_curBonusEfficiency;
    public UILabel m_curUnlockUpgradeLevel;

    // right section
    public GameObject m_nextGradeControlAreaGO;
    public GameObject m_nextGradeEfficiencyGO;
    public UILabel m_nextGrade;
    public UILabel m_nextBonusEfficiency;
    public UILabel m_nextUnlockUpgradeLeve;


    /// <summary>
    /// Keyed by each entry's m_buildingTypeName and read with the template's m_buildingName. A name
    /// with no entry makes the indexer in BindingBuildingInfo throw KeyNotFoundException.
    /// </summary>
    Dictionary<string, KGuiBuildingUpgrade> m_mapGBU = new Dictionary<string, KGuiBuildingUpgrade>();
    KBuilding m_building;
    /// <summary>
    /// State seen at the last bind or frame; Update compares it with the live state to detect a
    /// change.
    /// </summary>
    KDBBuilding.EState m_curState;
    public UILabel m_speedupUpgradeCostGoldLabel;

    /// <summary>
    /// Gates when the finish-upgrading button appears during an upgrade; Update shows the button
    /// only once this timer's Update returns true.
    /// </summary>
    KTimer m_showSpeedUpTimer = new KTimer(0.5f);

    public void InitPanel()
    {
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_guiDynPanel.InitDynamicPanel();

        // Dictionary.Add throws on a duplicate key, so every entry in m_gbu needs a distinct
        // m_buildingTypeName, and a second InitPanel call would throw too.
        for( int i = 0; i != m_gbu.Length; ++ i )
        {
            m_mapGBU.Add( m_gbu[i].m_buildingTypeName, m_gbu[i] );
        }
    }

    /// <summary>
    /// Rebinds the building from the last BindingBuildingInfo call, so a bind must have happened
    /// before.
    /// </summary>
    public void UpdateBindingBuildingInfo()
    {
        BindingBuildingInfo( m_building );
    }

    public void BindingBuildingInfo( KBuilding _building )
    {
        // Recording the state here stops the next Update from treating this bind's own state as a
        // change.
        m_curState = _building.m_dbBuilding.m_eState;
        m_building = _building;
        KDBBuilding dbBuilding = _building.m_dbBuilding;
        KGuiBuildingUpgrade gbu = m_mapGBU[dbBuilding.m_dbBuildingTpl.m_buildingName ];

        m_buildingName.text = KLocalizeManager.GetLocalizeText(gbu.m_buildingName);
        m_buildingIcon.spriteName = gbu.m_buildingIconName;

        KDBLevel dbCurLevel = _building.m_dbBuilding.GetCurrentLevel();
        KDBLevel dbNextLevel = _building.m_dbBuilding.GetNextLevel();

        m_curGrade.text = KLocalizeManager.GetLocalizeText("eTxt_CurrentLevel") + ": " + dbCurLevel.m_levelIdx.ToString();
        m_curBonusEfficiency.text = KLocalizeManager.GetLocalizeText("eTxt_ProduceEfficiency") + ": + " + dbCurLevel.m_efficiency.ToString();
        m_curUnlockUpgradeLevel.text = KLocalizeManager.GetLocalizeText("eTxt_UnlockFactory1") + dbCurLevel.m_levelIdx.ToString() + KLocalizeManager.GetLocalizeText("eTxt_UnlockFactory2");

        // The HQ shows control-area rows instead of efficiency rows in both columns.
        if (_building.m_dbBuilding.m_dbBuildingTpl.m_buildingName == "HQ")
        {
            m_curGradeControlAreaGO.SetActive(true);
            m_nextGradeControlAreaGO.SetActive(true);
            m_curGradeEfficiencyGO.SetActive(false);
            m_nextGradeEfficiencyGO.SetActive(false);
        }
        else
        {
            m_curGradeControlAreaGO.SetActive(false);
            m_nextGradeControlAreaGO.SetActive(false);
            m_curGradeEfficiencyGO.SetActive(true);
            m_nextGradeEfficiencyGO.SetActive(true);
        }

        // At the last level there is no next level, so the right column and the costs get
        // placeholder values and dbNextLevel is not read in this branch.
        if (dbBuilding.m_curLevelIdx == dbBuilding.m_dbBuildingTpl.m_totalLevels)
        {
            m_nextGrade.text = KLocalizeManager.GetLocalizeText("eTxt_NextLevel") + ": " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
            m_nextBonusEfficiency.text = KLocalizeManager.GetLocalizeText("eTxt_ProduceEfficiency") + ": + 0";
            m_nextUnlockUpgradeLeve.text = string.Empty;
            m_costOre.text = "0";
            m_costTime.text = "00:00:00";
        }
        else
        {
            m_nextGrade.text = KLocalizeManager.GetLocalizeText("eTxt_NextLevel") + ": " + dbNextLevel.m_levelIdx.ToString();
            m_nextBonusEfficiency.text = KLocalizeManager.GetLocalizeText("eTxt_ProduceEfficiency") + ": + " + dbNextLevel.m_efficiency.ToString();
            m_nextUnlockUpgradeLeve.text = KLocalizeManager.GetLocalizeText("eTxt_UnlockFactory1") + dbNextLevel.m_levelIdx.ToString() + KLocalizeManager.GetLocalizeText("eTxt_UnlockFactory2");
            m_costOre.text = "-" + dbNextLevel.m_costOre.ToString();
            m_costTime.text = KAuxLib.FormatSeconds(dbNextLevel.m_costTime, false);
        }

        // update btn
        if (m_building.m_dbBuilding.GetCurrentLevel().m_levelIdx == m_building.m_dbBuilding.m_dbBuildingTpl.m_totalLevels)
        {
            Reset();
            m_topLevelGO.SetActive(true);
            return;
        }

        if (dbBuilding.m_eState == KDBBuilding.EState.eProducingOre)
        {
            Reset();
            m_producingOreGO.SetActive(true);
            return;
        }

        if (dbBuilding.m_eState == KDBBuilding.EState.eProducingPower)
        {
            Reset();
            m_producingPowerGO.SetActive(true);
            return;
        }

        if (dbBuilding.m_eState == KDBBuilding.EState.eProducingAmmo)
        {
            Reset();
            m_producingAmmoGO.SetActive(true);
            return;
        }

        if( dbBuilding.m_eState == KDBBuilding.EState.eResearching )
        {
            Reset();
            m_researchingGO.SetActive( true );
            return;
        }

        // While upgrading, every status element stays hidden here; Update shows the
        // finish-upgrading button later.
        if( dbBuilding.m_eState == KDBBuilding.EState.eUpGrading )
        {
            Reset();
            return;
        }

        // A non-HQ building cannot go above the HQ level. For example, with the HQ at level 2,
        // upgrading another building to level 3 is blocked.
        if( ( dbBuilding != m_dbUserInfo.m_dbHQBuilding ) &&
            ( m_dbUserInfo.m_dbHQBuilding.m_curLevelIdx < dbNextLevel.m_levelIdx ) ) 
        {
            Reset();
            m_requireHQLevel.SetActive(true);
            m_requireHQLevelLabel.text = KLocalizeManager.GetLocalizeText("eTxt_CannotUpgradeRequireHQLevel1") + dbNextLevel.m_levelIdx.ToString() + 
                KLocalizeManager.GetLocalizeText("eTxt_CannotUpgradeRequireHQLevel2") ;
            return;
        }

        // Ore must cover the next level's cost; for example, 900 ore against a cost of 1000 shows
        // the not-enough-ore element.
        if( m_dbUserInfo.m_ore.EncryptVar < dbNextLevel.m_costOre )
        {
            Reset();
            m_notEnoughOre.SetActive( true );
            return;
        }
      
        if( _building.m_dbBuilding.m_dbBuildingTpl.m_buildingName == "HQ" )
        {
            int curLevel = _building.m_dbBuilding.m_curLevelIdx;
            // For the HQ, the rank looked up for the next level index (current + 1) is compared by
            // m_rankLevel with the rank looked up for the player's m_rank.
            KDBRank requireRank = m_dbUserInfo.GetRank(_building.m_dbBuilding.m_curLevelIdx + 1);
            KDBRank ownRank = m_dbUserInfo.GetRank( m_dbUserInfo.m_rank );
            if ( ownRank.m_rankLevel < requireRank.m_rankLevel )
            {
                Reset();
                m_requireRankGO.SetActive( true );
                m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID(requireRank.m_rankLevel);
                m_rankLabel.text = m_dbUserInfo.GetRankLocalizeID(requireRank.m_rankLevel);
                return;
            }
        }

        // A state not handled above leaves the status elements as they were.
        if( dbBuilding.m_eState == KDBBuilding.EState.eIdle )
        {
            Reset();
            m_btnUpgradeGO.SetActive(true);
            return;
        }
    }

    void Update()
    {
        KConstructState cs = KGameManager.Get().m_constructState;

        // Reads m_building every frame, so a BindingBuildingInfo call must come first.
        KDBBuilding.EState curState = m_building.m_dbBuilding.m_eState;
        if( m_curState == curState )
        {
            if( curState == KDBBuilding.EState.eUpGrading )
            {
                // The gold cost is the remaining upgrade time divided by m_goldPerHour. A
                // fractional result is rounded up (2.3 becomes 3); a whole result leaves the
                // stored cost as it was.
                float costGold = m_building.m_dbBuilding.m_upgradeTimer.GetRemainingTime() / m_dbUserInfo.m_goldPerHour;
                int intCostGold = (int)costGold;
                if( costGold > intCostGold )
                {
                    cs.m_speedupCostGold = intCostGold+1;
                }
                m_speedupUpgradeCostGoldLabel.text = KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold1") +
                                         cs.m_speedupCostGold.ToString() +
                                         KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold2");
                if( m_finishUpgradingBtn.activeSelf == false && m_showSpeedUpTimer.Update() )
                {
                    Reset();
                    m_finishUpgradingBtn.SetActive( true );
                }
                
            }
        }
        else
        {
            // Only a change into idle triggers a rebind, so the panel refreshes whenever the
            // building returns to idle from any other state.
            if( curState == KDBBuilding.EState.eIdle )
            {
                BindingBuildingInfo(m_building);
            }
        }
        // Saved after the checks so the next frame compares against this frame's state.
        m_curState = curState;
    }

    /// <summary>
    /// Hides every status element and button that the bind and update logic can turn on.
    /// </summary>
    void Reset()
    {
        m_btnUpgradeGO.SetActive(false);
        m_notEnoughOre.SetActive(false);
        m_notEnoughPower.SetActive( false );
        m_producingAmmoGO.SetActive(false);
        m_researchingGO.SetActive(false);
        m_producingOreGO.SetActive( false );
        m_producingPowerGO.SetActive( false );
        m_finishUpgradingBtn.SetActive( false );
        m_topLevelGO.SetActive(false);
        m_requireRankGO.SetActive( false );
        m_requireHQLevel.SetActive( false );
    }
}
