/*
 * Drives a building's research sub-panel: a technology list, details for the picked technology,
 * and the one action or reason shown for it. InitPanel builds the name lookups from the inspector
 * arrays and fills the bonus labels. BindingBuildingInfo then picks the sub-panel for a building
 * and refreshes the list. ShowTechInfo selects a technology and walks its checks. Update
 * dereferences m_building every frame, so a building must be assigned before the panel runs.
 * Update also compares the building state with the m_curState snapshot, refreshing on a return to
 * idle and updating timers, gold cost and the finish button during research.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row binding a building type name to its research sub-panel.
/// </summary>
[System.Serializable]
public class KGuiBuildingResearch
{
    /// <summary>
    /// Key of m_mapGBR, but BindingBuildingInfo looks rows up by the building template's
    /// m_buildingName, so each entry must hold that exact name.
    /// </summary>
    public String m_buildingTypeName;
    /// <summary>
    /// Used as a localization key for the panel title, not shown directly.
    /// </summary>
    public String m_buildingName;
    /// <summary>
    /// Only the bound building's sub-panel is active; the previous one is hidden on the next
    /// binding.
    /// </summary>
    public GameObject m_researchGO;
}

/// <summary>
/// Per-technology widgets in the list, keyed by m_techName.
/// </summary>
[System.Serializable]
public class KGuiTechInfo
{
    /// <summary>
    /// Serves both as the m_mapGuiTechInfo key and as the name passed to GetTechnology, so it must
    /// equal the technology's m_techName for ShowTechInfo to find it.
    /// </summary>
    public String m_techName;
    public GameObject m_techInfoGO;
    public UILabel m_techNameLabel;
    public UISprite m_techIconSprite;
    /// <summary>
    /// Toggled by UpdateTechInfo; this and m_InProgressGO depend only on the technology's research
    /// state.
    /// </summary>
    public GameObject m_techOKGO;
    public GameObject m_InProgressGO;
}

/// <summary>
/// Research panel: tech list, the selected tech's requirements and cost, and the research or
/// speed-up action.
/// </summary>
public class KGuiBuildingResearchPanel : MonoBehaviour
{
    public KGuiDynamicPanel m_guiDynPanel;
    private KDBUserInfo m_dbUserInfo;

    public KBuilding m_building;
    public KGuiBuildingResearch[] m_gbr;
    private Dictionary<String, KGuiBuildingResearch> m_mapGBR = new Dictionary<string, KGuiBuildingResearch>();
    /// <summary>
    /// Remembered so the next BindingBuildingInfo can hide it before showing another row.
    /// </summary>
    private KGuiBuildingResearch m_curGBR;

    public UILabel m_researchPanelLabel;
    public UILabel m_curTaskLabel;
    public UILabel m_remainingTimeLabel;
    public GameObject m_guiFrameLineGO;
    public GameObject m_guiTechInfoGO;
    public UILabel m_rankGradeLabel;
    public UILabel m_rankLabel;
    public UISprite m_rankSprite;
    public UILabel m_oreConsumeLabel;
    public UILabel m_timeConsumeLabel;
    public GameObject m_researchBtn;
    public GameObject m_notEnoughOreLabel;
    public GameObject m_notEnoughPowerLabel;
    public GameObject m_notMeetTheRequirementsOfRankLabel;
    public GameObject m_finishResearchBtn;
    public GameObject m_onlyOneTechCanSimultaneouslyResearchLabel;
    public GameObject m_alreadyResearchLabel;
    public GameObject m_upgradingGO;
    public UILabel m_speedupResearchCostGoldLabel;

    public KGuiTechInfo[] m_techInfoList;
    /// <summary>
    /// Details object currently shown; hidden when another technology is selected.
    /// </summary>
    private KGuiTechInfo m_curGuiTechInfo;
    private Dictionary<String, KGuiTechInfo> m_mapGuiTechInfo = new Dictionary<String, KGuiTechInfo>();
    /// <summary>
    /// Null until the first ShowTechInfo, so UpdateLastTechInfo only refreshes the list before any
    /// selection.
    /// </summary>
    private KDBTechnology m_curDBTech;
    KTimer m_updateTimer = new KTimer(0.5f);
    /// <summary>
    /// Polled only while the selected technology is the one being researched and its finish button
    /// is hidden.
    /// </summary>
    KTimer m_showSpeedUpTimer = new KTimer(0.5f);
    /// <summary>
    /// Last building state seen, compared with the live state each frame to detect transitions.
    /// </summary>
    private KDBBuilding.EState m_curState;

    /// <summary>
    /// These ten labels are written only in InitPanel, each from one technology's bonus field.
    /// </summary>
    public UILabel m_cptESALabel;

    public UILabel m_cptCALabel;

    public UILabel m_cptDUALabel;

    public UILabel m_cptEMRALabel;

    public UILabel m_cptAFLabel;

    public UILabel m_cptASLabel;

    public UILabel m_cptAELabel;

    public UILabel m_cptALLabel;

    public UILabel m_cptMSLabel;

    public UILabel m_cptARLabel;

    /// <summary>
    /// Must run before binding. Each bonus label is filled once here from the named technology's
    /// data, so later changes to those values are not reflected until InitPanel runs again.
    /// </summary>
    public void InitPanel()
    {
        // The user data reference is taken once; all later reads go through this field.
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_guiDynPanel.InitDynamicPanel();

        // An empty array gives an empty map, and every later lookup by name then throws.
        for (int i = 0; i != m_gbr.Length; ++i)
        {
            m_mapGBR.Add(m_gbr[i].m_buildingTypeName, m_gbr[i]);
        }

        for (int i = 0; i != m_techInfoList.Length; ++i)
        {
            m_mapGuiTechInfo.Add(m_techInfoList[i].m_techName, m_techInfoList[i]);
        }

        // Each label is "+" plus a bonus and "%", e.g. a bonus of 5 shows "+5%". The first four
        // read m_bonusArmor, the next three m_bonusSpeed, then reload speed, hit rate and detect
        // range.
        KDBTechnology dbTech = m_dbUserInfo.GetTechnology("ESA");
        m_cptESALabel.text = "+" + dbTech.m_bonusArmor.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("CA");
        m_cptCALabel.text = "+" + dbTech.m_bonusArmor.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("DUA");
        m_cptDUALabel.text = "+" + dbTech.m_bonusArmor.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("EMRA");
        m_cptEMRALabel.text = "+" + dbTech.m_bonusArmor.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("AF");
        m_cptAFLabel.text = "+" + dbTech.m_bonusSpeed.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("AS");
        m_cptASLabel.text = "+" + dbTech.m_bonusSpeed.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("AE");
        m_cptAELabel.text = "+" + dbTech.m_bonusSpeed.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("AL");
        m_cptALLabel.text = "+" + dbTech.m_bonusReloadSpeed.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("MS");
        m_cptMSLabel.text = "+" + dbTech.m_bonusHitRate.ToString() + "%";

        dbTech = m_dbUserInfo.GetTechnology("AR");
        m_cptARLabel.text = "+" + dbTech.m_bonusDetectRange.ToString() + "%";
    }

    private void UpdateTechInfo()
    {
        // Rebuilds every list entry from the technology's research state and the player's rank;
        // called on binding and after research ends.
        for (int i = 0; i != m_techInfoList.Length; ++i)
        {
            KGuiTechInfo techInfo = m_techInfoList[i];
            KDBTechnology dbTech = m_dbUserInfo.GetTechnology(techInfo.m_techName);
            // The two markers are independent: researching shows only the in-progress marker,
            // researched only the OK marker, any other state neither.
            if (dbTech.m_eResearchState == KDBTechnology.EResearchState.eResearching)
            {
                techInfo.m_InProgressGO.SetActive(true);
            }
            else
            {
                techInfo.m_InProgressGO.SetActive(false);
            }

            if (dbTech.m_eResearchState == KDBTechnology.EResearchState.eAlreadyResearch)
            {
                techInfo.m_techOKGO.SetActive(true);
            }
            else
            {
                techInfo.m_techOKGO.SetActive(false);
            }

            // Techs above the player's rank level are greyed out and lose their outline.
            if (m_dbUserInfo.GetRank(m_dbUserInfo.m_rank).m_rankLevel < dbTech.m_requireLevel)
            {
                techInfo.m_techNameLabel.effectStyle = UILabel.Effect.None;
                techInfo.m_techNameLabel.color = Color.grey;
                techInfo.m_techIconSprite.color = new Color(0.2f, 0.2f, 0.2f, 1);
            }
            else
            {
                // Both branches set all three properties, so a technology that becomes reachable
                // after a rank-up is restored rather than left grey.
                techInfo.m_techNameLabel.effectStyle = UILabel.Effect.Outline;
                techInfo.m_techNameLabel.color = Color.white;
                techInfo.m_techIconSprite.color = Color.white;
            }
        }
    }

    /// <summary>
    /// The state is snapshotted here so Update reacts only to changes after binding.
    /// </summary>
    public void BindingBuildingInfo(
        KBuilding _building)
    {
        if (m_curGBR != null)
        {
            m_curGBR.m_researchGO.SetActive(false);
        }

        m_curState = _building.m_dbBuilding.m_eState;
        // Only idle resets the labels here; for research the state already matches the snapshot,
        // so Update fills the labels on the next frame.
        if (m_curState == KDBBuilding.EState.eIdle)
        {
            m_curTaskLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
            m_remainingTimeLabel.text = "00:00:00";
        }

        m_building = _building;
        // Throws if the building template name has no m_gbr entry.
        m_curGBR = m_mapGBR[m_building.m_dbBuilding.m_dbBuildingTpl.m_buildingName];
        m_curGBR.m_researchGO.SetActive(true);

        m_researchPanelLabel.text = KLocalizeManager.GetLocalizeText(m_curGBR.m_buildingName);
        // The details area stays hidden until ShowTechInfo is called for a technology.
        m_guiFrameLineGO.SetActive(false);
        m_guiTechInfoGO.SetActive(false);

        UpdateTechInfo();
    }

    void Update()
    {
        // m_speedupCostGold lives on the shared construct state, which KGuiBuildingProductionPanel
        // also writes, so the label shows whatever value was last stored there.
        KConstructState constructState = KGameManager.Get().m_constructState;
        KDBBuilding.EState curState = m_building.m_dbBuilding.m_eState;
        // Only a return to idle is handled, which refreshes the list and the selected tech once
        // research finishes.
        if (m_curState != curState)
        {
            switch (curState)
            {
                case KDBBuilding.EState.eIdle:
                    // Re-running the selected technology's checks lets its action follow the new
                    // state once research stops.
                    UpdateLastTechInfo();
                    m_curTaskLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
                    m_remainingTimeLabel.text = "00:00:00";
                    break;
            }
        }
        else
        {
            switch (curState)
            {
                case KDBBuilding.EState.eResearching:
                    {
                        // Remaining time is truncated to whole seconds before formatting, e.g.
                        // 90.7 shows as 90 seconds.
                        m_remainingTimeLabel.text =
                            KAuxLib.FormatSeconds((int)m_building.m_dbBuilding.m_researchTimer.GetRemainingTime(), false);
                        // Uses the same "eTech_" localization key pattern as the technology names
                        // elsewhere.
                        m_curTaskLabel.text = KLocalizeManager.GetLocalizeText("eTech_" + m_building.m_dbBuilding.m_curDBTech.m_techName);

                        // Gold is remaining time divided by m_goldPerHour, rounded up (3.1 gives
                        // 4). An exact whole number keeps the previous m_speedupCostGold.
                        float costTime = m_building.m_dbBuilding.m_researchTimer.GetRemainingTime() / m_dbUserInfo.m_goldPerHour;
                        int intCostTime = (int)costTime;
                        if (costTime > intCostTime)
                        {
                            constructState.m_speedupCostGold = intCostTime + 1;
                        }
                        m_speedupResearchCostGoldLabel.text = KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold1") +
                            constructState.m_speedupCostGold.ToString() + KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold2");

                        // The finish button for the researching tech appears after a half-second
                        // delay, and only while it is hidden.
                        if (m_curDBTech == m_building.m_dbBuilding.m_curDBTech && !m_finishResearchBtn.activeSelf)
                        {
                            if (m_showSpeedUpTimer.Update())
                            {
                                // ShowTechInfo left no action for a researching technology, and
                                // the reset also clears anything set since.
                                ResetConditionDesc();
                                m_finishResearchBtn.SetActive(true);
                            }
                        }
                    }
                    break;
            }
        }
        // Stored every frame so a transition to idle is handled only once.
        m_curState = curState;
    }

    /// <summary>
    /// Public entry that refreshes the list and, if a technology was selected, reruns ShowTechInfo
    /// for it.
    /// </summary>
    public void UpdateLastTechInfo()
    {
        UpdateTechInfo();
        if (m_curDBTech != null)
        {
            ShowTechInfo(m_curDBTech);
        }
    }

    /// <summary>
    /// Shows one action or reason in priority order: upgrading, already researched, researching,
    /// rank, power, ore, another research busy, then the research button.
    /// </summary>
    public void ShowTechInfo(KDBTechnology _dbTech)
    {
        // Stored before the lookup, so UpdateLastTechInfo replays this technology later.
        m_curDBTech = _dbTech;
        if (m_curGuiTechInfo != null)
        {
            m_curGuiTechInfo.m_techInfoGO.SetActive(false);
        }
        // Throws if the tech name has no entry in m_techInfoList.
        m_curGuiTechInfo = m_mapGuiTechInfo[m_curDBTech.m_techName];

        m_curGuiTechInfo.m_techInfoGO.SetActive(true);
        m_guiFrameLineGO.SetActive(true);
        m_guiTechInfoGO.SetActive(true);

        // The required rank is shown three ways from the same level: number, localized rank name
        // and rank sprite.
        m_rankGradeLabel.text = m_curDBTech.m_requireLevel.ToString();
        m_rankLabel.text = m_dbUserInfo.GetRankLocalizeID(m_curDBTech.m_requireLevel);
        m_rankSprite.spriteName = m_dbUserInfo.GetRankSpriteID(m_curDBTech.m_requireLevel);
        // Ore cost is shown as stored, with no building-level multiplier.
        m_oreConsumeLabel.text = m_curDBTech.m_costOre.ToString();
        m_timeConsumeLabel.text = KAuxLib.FormatSeconds(m_curDBTech.m_costTime, false);

        if (m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eUpGrading)
        {
            ResetConditionDesc();
            m_upgradingGO.SetActive(true);
            return;
        }

        // Checked before the rank test, so a researched technology never reports a rank shortfall.
        if (m_curDBTech.m_eResearchState == KDBTechnology.EResearchState.eAlreadyResearch)
        {
            ResetConditionDesc();
            m_alreadyResearchLabel.SetActive(true);
            return;
        }

        // The tech being researched shows nothing here; Update reveals its finish button.
        if (m_curDBTech.m_eResearchState == KDBTechnology.EResearchState.eResearching)
        {
            // The reset also hides the finish button; Update shows it again after
            // m_showSpeedUpTimer fires.
            ResetConditionDesc();
            return;
        }

        // For example, rank level 3 against a requirement of 5 takes this branch.
        if (m_dbUserInfo.GetRank(m_dbUserInfo.m_rank).m_rankLevel < m_curDBTech.m_requireLevel)
        {
            ResetConditionDesc();
            // Costs are masked with asterisks while the rank requirement is unmet.
            m_oreConsumeLabel.text = "*";
            m_timeConsumeLabel.text = "*";
            m_notMeetTheRequirementsOfRankLabel.SetActive(true);
            return;
        }

        // Power is tested before ore here, so a player short of both sees only the power message.
        if (m_dbUserInfo.m_power < m_curDBTech.m_costPower)
        {
            ResetConditionDesc();
            m_notEnoughPowerLabel.SetActive(true);
            return;
        }

        // Ore is read through EncryptVar; an amount equal to the cost passes.
        if (m_dbUserInfo.m_ore.EncryptVar < m_curDBTech.m_costOre)
        {
            ResetConditionDesc();
            m_notEnoughOreLabel.SetActive(true);
            return;
        }

        // Tested last, so a busy building is reported only for a technology that already passes
        // the rank and resource checks.
        if (m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eResearching)
        {
            ResetConditionDesc();
            m_onlyOneTechCanSimultaneouslyResearchLabel.SetActive(true);
            return;
        }

        ResetConditionDesc();
        m_researchBtn.SetActive(true);
    }

    /// <summary>
    /// Clears every action and reason so exactly one can be enabled afterwards.
    /// </summary>
    private void ResetConditionDesc()
    {
        m_researchBtn.SetActive(false);
        m_notEnoughOreLabel.SetActive(false);
        m_notEnoughPowerLabel.SetActive(false);
        m_notMeetTheRequirementsOfRankLabel.SetActive(false);
        m_finishResearchBtn.SetActive(false);
        m_onlyOneTechCanSimultaneouslyResearchLabel.SetActive(false);
        m_alreadyResearchLabel.SetActive(false);
        m_upgradingGO.SetActive(false);
    }
}
