/*
 * Shows the start-level costs of a chosen building template and which one build condition applies
 * to it. InitPanel caches the user info and must run before ShowBuildingInfo. OnEnable hides the
 * frame and info list until a template is chosen.
 */
using UnityEngine;
using GameClient;

/// <summary>
/// 建筑信息面板
/// </summary>
public class KGuiBuildingPanel : MonoBehaviour
{
    private KDBUserInfo m_dbUserInfo;
    public GameObject m_buildingInfoListGO;

    // 建筑描述
    public UILabel m_buildingDescLabel;
    public UILabel m_oreConsumeLabel;
    public UILabel m_timeConsumeLabel;

    // 解锁框
    public GameObject m_frameLineGO;

    // 解锁条件描述
    public GameObject m_alreadyBuildHQGO;
    public GameObject m_notEnoughOreGO;
    public GameObject m_notEnoughPowerGO;
    public GameObject m_requireBuildHQGO;
    public GameObject m_prepareForBuildBtnGO;

    private KDBBuildingTemplate m_curDBBuildingTpl;

    public void InitPanel()
    {
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
    }

    public void OnEnable()
    {
        m_frameLineGO.SetActive( false );
        m_buildingInfoListGO.SetActive( false );
    }

    public void ShowBuildingInfo( KDBBuildingTemplate _dbBuildingTpl )
    {
        m_curDBBuildingTpl = _dbBuildingTpl;
        KDBLevel dbLevel = m_curDBBuildingTpl.GetStartLevel();
        // The description is looked up under "eDesc_" + building name + "Info".
        m_buildingDescLabel.text = KLocalizeManager.GetLocalizeText( "eDesc_" + m_curDBBuildingTpl.m_buildingName + "Info" );
        m_oreConsumeLabel.text = "-" + dbLevel.m_costOre;
        m_timeConsumeLabel.text = KAuxLib.FormatSeconds( dbLevel.m_costTime, false );

        m_frameLineGO.SetActive( true ); 
        m_buildingInfoListGO.SetActive( true );
        // Hides all the condition objects first, so only the one chosen below ends up visible.
        ResetConditionDesc();

        // With no buildings yet, only "HQ" may proceed, and any other template shows the HQ
        // requirement. Once any building exists, "HQ" shows as already built, and other templates
        // go on to the cost checks.
        if ( m_dbUserInfo.m_buildingList.Count == 0 )
        {
            if ( _dbBuildingTpl.m_buildingName != "HQ" )
            {
                m_requireBuildHQGO.SetActive( true );
                return;
            }     
        }
        else if ( _dbBuildingTpl.m_buildingName == "HQ" )
        {
            m_alreadyBuildHQGO.SetActive( true );
            return;
        }
        KDBLevel startDBLevel = _dbBuildingTpl.GetStartLevel();
        // Ore is checked before power, so when the user lacks both, only the ore warning shows.
        // The build button appears only when both checks pass.
        if ( m_dbUserInfo.m_ore.EncryptVar < startDBLevel.m_costOre )
        {
            m_notEnoughOreGO.SetActive( true );
        }
        else if ( m_dbUserInfo.m_power < startDBLevel.m_costPower )
        {
            m_notEnoughPowerGO.SetActive( true );
        }
        else
        {
            m_prepareForBuildBtnGO.SetActive( true );
        }
    }

    private void ResetConditionDesc()
    {
        m_alreadyBuildHQGO.SetActive( false );
        m_notEnoughOreGO.SetActive( false );
        m_notEnoughPowerGO.SetActive( false );
        m_requireBuildHQGO.SetActive( false );
        m_prepareForBuildBtnGO.SetActive( false );
    }
}
