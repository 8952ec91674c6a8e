using System;
using System.Collections.Generic;
using UnityEngine;

// Duplicate of the [Serializable] KGuiBuildingProduction in KGuiBuildingProduction.cs (CS0101): left out of the build.
#if false
/// <summary>
/// Row binding a building type name to its production sub-panel; the type name is the lookup key in
/// the panel's map.
/// </summary>
public class KGuiBuildingProduction
{
    public String m_buildingTypeName;
    public String m_buildingName;
    public String m_buildingIconName;
    public GameObject m_productionGO;
}
#endif
/// <summary>
/// Production panel for ammo buildings. Refinery and power plant buildings are delegated to their
/// own sub-panels instead of the ammo list.
/// </summary>
public class KGuiBuildingProductionPanel : MonoBehaviour
{
    private KDBUserInfo m_dbUserInfo;
    public KGuiDynamicPanel m_guiDynPanel;

    public KBuilding m_building;
    public KGuiBuildingProduction[] m_gbp;
    private KGuiBuildingProduction m_curGBP;
    private Dictionary<String, KGuiBuildingProduction> m_mapGBP = new Dictionary<string, KGuiBuildingProduction>();

    public UILabel m_buildingPanelLabel;
    public UILabel m_curTaskLabel;
    public UILabel m_remainingTimeLabel;
    public GameObject m_frameLineGO;
    public GameObject m_ammoInfoListGO;
    public UILabel m_damageLabel;
    public UILabel m_requireTechLabel;
    public UISprite m_ammoSprite;
    public UILabel m_produceCountLabel;
    public UILabel m_consumeTimeLabel;
    public GameObject m_produceBtnGO;
    public GameObject m_mustResearchGO;
    public GameObject m_notEnoughOreGO;
    public GameObject m_notEnoughPowerGO;
    public GameObject m_producingGO;
    public GameObject m_OnlyOneAmmoCanSimultaneouslyProduceGO;
    public GameObject m_upgradingGO;
    public KGuiProductItem[] m_guiProductItemInfoList;
    private KGuiProductItem m_curGuiProductItemInfo;
    private Dictionary<String, KGuiProductItem> m_mapGuiProductItemInfo = new Dictionary<String, KGuiProductItem>();
    private KDBAmmo m_curDBAmmo;
    KTimer m_updateTimer = new KTimer(0.5f);
    KTimer m_showSpeedUpTimer = new KTimer(0.5f);

    public KGuiPowerPlantPanel m_guiPowerPlantPanel;
    public KGuiRefineryPanel m_guiRefineryPanel;
    private KDBBuilding.EState m_curState;

    public UILabel m_speedupOreCostGoldLabel;
    public UILabel m_speedupAmmoCostGoldLabel;

    public GameObject m_antiArmorDesc;
    public GameObject m_antiAirDesc;

    /// <summary>
    /// Must run before any binding or Update, since both read the maps and m_dbUserInfo filled
    /// here. Dictionary.Add throws on a duplicate building type or product name, so each inspector
    /// entry needs a unique key.
    /// </summary>
    public void InitPanel()
    {
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_guiDynPanel.InitDynamicPanel();

        for (int i = 0; i != m_gbp.Length; ++i)
        {
            m_mapGBP.Add(m_gbp[i].m_buildingTypeName, m_gbp[i]);
        }

        for (int i = 0; i != m_guiProductItemInfoList.Length; ++i)
        {
            m_mapGuiProductItemInfo.Add(m_guiProductItemInfoList[i].m_productName, m_guiProductItemInfoList[i]);
        }
    }

    private void UpdateProductItemInfo()
    {
        for (int i = 0; i != m_guiProductItemInfoList.Length; ++i)
        {
            KGuiProductItem productItem = m_guiProductItemInfoList[i];
            KDBAmmo dbAmmo = m_dbUserInfo.GetAmmo(productItem.m_productName);

            // The in-progress marker is shown only on the ammo whose record is the same object the
            // building is producing right now.
            if (m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eProducingAmmo &&
                dbAmmo == m_building.m_dbBuilding.m_curDBAmmo)
            {
                productItem.m_InProgressGO.SetActive(true);
            }
            else
            {
                productItem.m_InProgressGO.SetActive(false);
            }
            productItem.m_countLabel.text = dbAmmo.m_quantity.EncryptVar.ToString();
            // Ore cost scales with building level, e.g. cost 5 at efficiency 3 shows 15.
            int efficiency = m_building.m_dbBuilding.GetCurrentLevel().m_efficiency;
            productItem.m_oreConsumeLabel.text = (dbAmmo.m_costOre * efficiency).ToString();
            // An empty requirement means the ammo is always available; otherwise the icon is
            // dimmed until that technology is researched.
            if (productItem.m_requireTech.Length == 0)
            {
                productItem.m_ammoSprite.color = Color.white;
            }
            else
            {
                KDBTechnology dbTech = m_dbUserInfo.GetTechnology(productItem.m_requireTech);
                if (dbTech.m_eResearchState != KDBTechnology.EResearchState.eAlreadyResearch)
                {
                    productItem.m_ammoSprite.color = new Color(0.2f, 0.2f, 0.2f, 1);
                }
                else
                {
                    productItem.m_ammoSprite.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Snapshots the building state so Update sees a change only after this binding, not the state
    /// left over from the previous building.
    /// </summary>
    public void BindingBuildingInfo(
        KBuilding _building)
    {
        m_building = _building;
        m_curState = _building.m_dbBuilding.m_eState;
        if (m_curState == KDBBuilding.EState.eIdle)
        {
            m_curTaskLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
            m_remainingTimeLabel.text = "00:00:00";
        }

        // Hide the previous building's sub-panel first so only one is visible when switching
        // buildings.
        if (m_curGBP != null)
        {
            m_curGBP.m_productionGO.SetActive(false);
        }
        // Throws if the building's template name has no matching m_gbp entry.
        m_curGBP = m_mapGBP[m_building.m_dbBuilding.m_dbBuildingTpl.m_buildingName];
        m_curGBP.m_productionGO.SetActive(true);

        m_buildingPanelLabel.text = KLocalizeManager.GetLocalizeText(m_curGBP.m_buildingName);

        // The ammo detail area stays hidden until an ammo is picked through ShowProductInfo.
        m_frameLineGO.SetActive(false);
        m_ammoInfoListGO.SetActive(false);

        // Refinery and power plant have no ammo list, so the ammo item refresh is skipped for
        // them.
        if (m_building.m_dbBuilding.m_dbBuildingTpl.m_buildingName == "Refinery")
        {
            m_guiRefineryPanel.UpdateRefineryPanel(_building.m_dbBuilding);
            return;
        }

        if (m_building.m_dbBuilding.m_dbBuildingTpl.m_buildingName == "PowerPlant")
        {
            m_guiPowerPlantPanel.UpdatePowerPlantPanel(_building.m_dbBuilding);
            return;
        }

        UpdateProductItemInfo();
    }

    void Update()
    {
        KConstructState constructState = KGameManager.Get().m_constructState;
        KDBBuilding.EState curState = m_building.m_dbBuilding.m_eState;
        // A state change is acted on only when it returns to idle, so the panel that just finished
        // refreshes; other transitions update on the next frame via the else branch.
        if (m_curState != curState)
        {
            switch (curState)
            {
                case KDBBuilding.EState.eIdle:
                    switch (m_curState)
                    {
                        case KDBBuilding.EState.eProducingAmmo:
                            UpdateLastProductInfo();
                            break;
                        case KDBBuilding.EState.eProducingOre:
                            m_guiRefineryPanel.UpdateRefineryPanel(m_building.m_dbBuilding);
                            break;
                        case KDBBuilding.EState.eProducingPower:
                            m_guiPowerPlantPanel.UpdatePowerPlantPanel(m_building.m_dbBuilding);
                            break;
                    }
                    m_curTaskLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
                    m_remainingTimeLabel.text = "00:00:00";
                    break;
            }
        }
        else
        {
            switch (curState)
            {
                case KDBBuilding.EState.eProducingOre:
                    {
                        m_remainingTimeLabel.text =
                            KAuxLib.FormatSeconds((int)m_building.m_dbBuilding.m_produceOreTimer.GetRemainingTime(), false);
                        m_curTaskLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore);

                        // Gold cost is remaining time divided by m_goldPerHour and rounded up,
                        // e.g. 7.2 becomes 8. An exact whole result leaves m_speedupCostGold
                        // untouched from its earlier value.
                        float costTime = m_building.m_dbBuilding.m_produceOreTimer.GetRemainingTime() / m_dbUserInfo.m_goldPerHour;
                        int intCostTime = (int)costTime;
                        if (costTime > intCostTime)
                        {
                            constructState.m_speedupCostGold = intCostTime + 1;
                        }
                        m_speedupOreCostGoldLabel.text = KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold1") +
                            constructState.m_speedupCostGold.ToString() + KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold2");

                        m_guiRefineryPanel.UpdateState();
                    }
                    break;
                case KDBBuilding.EState.eProducingAmmo:
                    {
                        m_remainingTimeLabel.text =
                            KAuxLib.FormatSeconds((int)m_building.m_dbBuilding.m_produceAmmoTimer.GetRemainingTime(), false);
                        m_curTaskLabel.text = m_building.m_dbBuilding.m_curDBAmmo.GetLocalizeText();

                        float costTime = m_building.m_dbBuilding.m_produceAmmoTimer.GetRemainingTime() / m_dbUserInfo.m_goldPerHour;
                        int intCostTime = (int)costTime;
                        if (costTime > intCostTime)
                        {
                            constructState.m_speedupCostGold = intCostTime + 1;
                        }
                        m_speedupAmmoCostGoldLabel.text = KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold1") +
                            constructState.m_speedupCostGold.ToString() + KLocalizeManager.GetLocalizeText("eTxt_SpeedupWithGold2");

                        // When the selected ammo is the one being produced, the speed-up button
                        // appears after the half-second timer fires, and only while it is still
                        // hidden.
                        if (m_curDBAmmo == m_building.m_dbBuilding.m_curDBAmmo && !m_producingGO.activeSelf)
                        {
                            if (m_showSpeedUpTimer.Update())
                            {
                                ResetConditionDesc();
                                m_producingGO.SetActive(true);
                            }
                        }
                    }
                    break;
            }
        }
        // Stored every frame so the state change is handled exactly once.
        m_curState = curState;
    }

    /// <summary>
    /// Refreshes the list and re-evaluates the selected ammo, if any, after production ends.
    /// </summary>
    public void UpdateLastProductInfo()
    {
        UpdateProductItemInfo();
        if (m_curDBAmmo != null)
        {
            ShowProductInfo(m_curDBAmmo);
        }
    }

    /// <summary>
    /// Selects an ammo and shows exactly one action or reason. The checks run in priority order:
    /// upgrading, missing tech, busy producing, ore, power, then the produce button.
    /// </summary>
    public void ShowProductInfo(KDBAmmo _dbAmmo)
    {
        m_curDBAmmo = _dbAmmo;
        if (m_curGuiProductItemInfo != null)
        {
            m_curGuiProductItemInfo.m_productInfoGO.SetActive(false);
        }
        // Throws if the ammo name has no entry in m_guiProductItemInfoList.
        m_curGuiProductItemInfo = m_mapGuiProductItemInfo[_dbAmmo.m_ammoName];

        m_curGuiProductItemInfo.m_productInfoGO.SetActive(true);
        m_frameLineGO.SetActive(true);
        m_ammoInfoListGO.SetActive(true);

        m_antiArmorDesc.SetActive(m_curGuiProductItemInfo.m_antiArmor);
        m_antiAirDesc.SetActive(m_curGuiProductItemInfo.m_antiAir);

        bool mustResearch = false;
        if (m_curGuiProductItemInfo.m_requireTech.Length == 0)
        {
            m_requireTechLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }
        else
        {
            m_requireTechLabel.text = KLocalizeManager.GetLocalizeText("eTech_" + m_curGuiProductItemInfo.m_requireTech);
            KDBTechnology dbTech = m_dbUserInfo.GetTechnology(m_curGuiProductItemInfo.m_requireTech);
            if (dbTech.m_eResearchState != KDBTechnology.EResearchState.eAlreadyResearch)
            {
                mustResearch = true;
            }
        }
        m_damageLabel.text = _dbAmmo.m_damage.ToString();
        m_ammoSprite.spriteName = "ammo_" + _dbAmmo.m_ammoName;
		m_produceCountLabel.text = "+" +  _dbAmmo.m_productRatio * m_building.m_dbBuilding.GetCurrentLevel().m_efficiency;
        m_consumeTimeLabel.text = KAuxLib.FormatSeconds(_dbAmmo.m_costTime, false);

        if (m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eUpGrading)
        {
            ResetConditionDesc();
            m_upgradingGO.SetActive(true);
            return;
        }

        if (mustResearch)
        {
            ResetConditionDesc();
            m_mustResearchGO.SetActive(true);
            return;
        }

        // While producing, nothing is offered for the producing ammo here; Update later reveals
        // its speed-up button. Any other ammo shows the one-at-a-time notice.
        if (m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eProducingAmmo)
        {
            ResetConditionDesc();

            if (m_curDBAmmo != m_building.m_dbBuilding.m_curDBAmmo)
            {
                m_OnlyOneAmmoCanSimultaneouslyProduceGO.SetActive(true);
            }
            return;
        }

        // Ore and power needs are multiplied by the level efficiency, the same as the ore cost
        // shown in the list.
        if (m_dbUserInfo.m_ore.EncryptVar < _dbAmmo.m_costOre * m_building.m_dbBuilding.GetCurrentLevel().m_efficiency)
        {
            ResetConditionDesc();
            m_notEnoughOreGO.SetActive(true);
            return;
        }

        if (m_dbUserInfo.m_power < _dbAmmo.m_costPower * m_building.m_dbBuilding.GetCurrentLevel().m_efficiency)
        {
            ResetConditionDesc();
            m_notEnoughPowerGO.SetActive(true);
            return;
        }
        
        ResetConditionDesc();
        m_produceBtnGO.SetActive(true);
    }

    /// <summary>
    /// Hides every action and reason object so callers can enable exactly one afterwards.
    /// </summary>
    private void ResetConditionDesc()
    {
        m_produceBtnGO.SetActive(false);
        m_mustResearchGO.SetActive(false);
        m_notEnoughOreGO.SetActive(false);
        m_notEnoughPowerGO.SetActive(false);
        m_producingGO.SetActive(false);
        m_OnlyOneAmmoCanSimultaneouslyProduceGO.SetActive(false);
        m_upgradingGO.SetActive(false);
    }
}
