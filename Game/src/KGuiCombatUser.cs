/*
 * Drives the in-combat HUD and the unit factory panel. InitPanel subscribes five message handlers
 * that route player info, ammo type, unit selection and purchase-panel open and close events into
 * this component, and builds a name-keyed map of the unit status entries; OnDestroy unsubscribes
 * the same five. Update polls shared game state every frame for unread message counts and, on
 * separate timers, refreshes health, the purchase state of every unit, the selected unit's
 * details, money and rank. Reset fills the widget list that OnOpenFactoryPanel hides and
 * OnCloseFactoryPanel shows again, so it has to run before the panel is first opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameClient;

public class KGuiCombatUser : MonoBehaviour
{
    public KGuiReload m_guiReload;

    public GameObject m_playerInfoGO;

    public KGuiTabManager m_factoryTabMgr;
    public KGuiTab m_initFactoryTab;
    public KGuiTabManager m_unitBKTabMgr;
    public KGuiTab m_initUnitBKTab;

    public KGuiFirstUseUnitPanel m_firstUseUnitPanel;
    public GameObject m_leftPanel;
    public GameObject m_rightPanel;
    public GameObject m_fireControl;

    public GameObject m_autoFireFlag;
    public GameObject m_aiProxyFlag;
	
    public KGuiUnitParam m_guiMyUnitParam;
    public KGuiUnitParam m_guiEnemyUnitParam;
    public UILabel m_moneyLabel;

    public KGuiRespawnUnit m_guiRespawnUnit;


    /// <summary>
    /// Receives the local player's info; until the first message arrives m_pi stays null and Update
    /// skips the money and rank refresh.
    /// </summary>
    KMsgHandler1<KPlayerInfo> m_msgSyncPlayerInfo;
    private KPlayerInfo m_pi;
    /// <summary>
    /// Throttles the money label refresh to once per 0.1 seconds.
    /// </summary>
    KTimer m_timer = new KTimer(0.1f);

    public UILabel m_labelAmmoCnt;
    public UISprite[] m_iconAmmoList;

    public UISlider m_unitBloodSlider;

    KMsgHandler2<string, string> m_msgSyncCurrentAmmoName;
    public void InitPanel()
    {
        // Each handler is kept in a field so OnDestroy can pass the same instance to
        // UnSubscribeMsg.
        m_msgSyncPlayerInfo = new KMsgHandler1<KPlayerInfo>(SetGuiPlayerInfo);
        m_msgSyncPlayerInfo.SubscribeMsg("SetGuiPlayerInfo", -1);

        m_msgSyncCurrentAmmoName = new KMsgHandler2<string, string>(SyncCurrentAmmoName);
        m_msgSyncCurrentAmmoName.SubscribeMsg("SyncCurrentAmmoName", -1);

        m_msgOnSelectUnit = new KMsgHandler1<string>(OnSelectUnit);
        m_msgOnSelectUnit.SubscribeMsg("OnSelectUnit", -1);

        m_msgOpenPurchaseUnitPanel = new KMsgHandler0(OpenPurchaseUnitPanel);
        m_msgOpenPurchaseUnitPanel.SubscribeMsg("OpenPurchaseUnitPanel", -1);

        m_msgOnClosePurchaseUnitPanel = new KMsgHandler0(OnCloseUnitPurchasePanel);
        m_msgOnClosePurchaseUnitPanel.SubscribeMsg("OnCloseUnitPurchasePanel", -1);

        m_firstUseUnitPanel.InitFirstUseUnitPanel();
		
		// Keys the map by each entry's unit name label text, so those labels must hold unit names
		// exactly as GetUnitByName expects; two entries with the same text make Dictionary.Add
		// throw. OnSelectUnit and Update index this map and need it built first.
		for(int i = 0; i != m_unitStatus.Count; ++i)
		{
            m_mapGuiUnitStatus.Add(m_unitStatus[i].m_labelUnitName.text, m_unitStatus[i]);
		}
    }

    private void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgSyncPlayerInfo);
        KMessageManager.UnSubscribeMsg(m_msgSyncCurrentAmmoName);
        KMessageManager.UnSubscribeMsg(m_msgOnSelectUnit);
        KMessageManager.UnSubscribeMsg(m_msgOpenPurchaseUnitPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnClosePurchaseUnitPanel);
    }

    /// <summary>
    /// Unit entries listed in the factory panel; each entry's name label is the key used everywhere
    /// else in this class.
    /// </summary>
    public List<KGuiUnitBuyInfo> m_unitStatus = new List<KGuiUnitBuyInfo>();

    /// <summary>
    /// Built once in InitPanel; indexing it with a name that no entry carries throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, KGuiUnitBuyInfo> m_mapGuiUnitStatus = new Dictionary<string, KGuiUnitBuyInfo>();

    /// <summary>
    /// Throttles the purchase-state and selected-unit refresh in Update to once per 0.1 seconds.
    /// </summary>
    KTimer m_updateGuiUnitStatus = new KTimer(0.1f);

    private void OnEnable()
    {
        // Brings both flags in line with the current settings, which may have changed while this
        // component was disabled.
        m_autoFireFlag.SetActive(KGameManager.GetGuiPlayerSetting().m_useAutoFire);
        m_aiProxyFlag.SetActive(KGameManager.GetGuiPlayerSetting().m_useAIProxy);
        // Keeps the HUD hidden when the component comes back with the factory or purchase panel
        // still showing, since opening those panels is what hid it.
        if (m_factoryPanel.activeSelf || KGameManager.GetGuiUnitPurchasePanel().m_uiGO.activeSelf)
        {
            KGameManager.Get().m_combatState.m_uiHUD.gameObject.SetActive(false);
        }

        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);

		// Reloads every listed unit's price from the user database on each enable.
		for(int i = 0; i != m_unitStatus.Count; ++i)
		{
			m_unitStatus[i].m_priceLabel.text = KGameManager.Get().m_dbUserInfo.GetUnitByName(m_unitStatus[i].m_labelUnitName.text).m_price.ToString();
		}
    }

    /// <summary>
    /// Mirrors OnEnable by deactivating the purchase panel object.
    /// </summary>
    void OnDisable()
    {
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
    }

    void SetGuiPlayerInfo(KPlayerInfo _pi)
    {
        m_pi = _pi;
        m_guiMyUnitParam.UpdateUnitParam(_pi.m_unit);
    }

    /// <summary>
    /// Every ammo icon gets the same sprite, built from the type; for example, type "ap12.7" gives
    /// "ammo_ap12.7", the sprite Reset uses as default.
    /// </summary>
    public void SyncCurrentAmmoName(string _ammoType, string _ammoName)
    {
        for (int i = 0; i != m_iconAmmoList.Length; ++i)
        {
            m_iconAmmoList[i].spriteName = "ammo_" + _ammoType;
        }
        UpdateAmmoCount();
    }

    /// <summary>
    /// Throttles the health slider refresh to once per 0.1 seconds.
    /// </summary>
    KTimer m_updateTimer = new KTimer(0.1f);

    public  UILabel m_msgHintLabel1;
    public  UILabel m_msgHintLabel2;
    public GameObject m_contactHint1;
    public GameObject m_contactHint2;
    private void Update()
    {
        KDBUserInfo dbInfo = KGameManager.Get().m_dbUserInfo;

        // Sums four separate unread counters; for example, 1 + 2 + 0 + 3 shows 6 on both labels
        // and turns both contact hints on.
        int unReadMsgNum = dbInfo.m_onlinePersonChatInfo +
            dbInfo.m_unReadChatNum +
            dbInfo.m_waitApproveNum +
            dbInfo.m_newWorldChatNum;

        m_msgHintLabel1.text = unReadMsgNum.ToString();
        m_msgHintLabel2.text = unReadMsgNum.ToString();
        if (unReadMsgNum == 0)
        {
            m_contactHint1.SetActive(false);
            m_contactHint2.SetActive(false);
        }
        else
        {
            m_contactHint1.SetActive(true);
            m_contactHint2.SetActive(true);
        }

        
        
        if (m_updateTimer.Update())
        {
            var unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
            // A missing unit or one not in the alive state shows an empty bar rather than its last
            // health.
            if (unit == null || unit.m_eUnitState != KUnit.EUnitState.eUS_Alive)
            {
                m_unitBloodSlider.sliderValue = 0;
            }
            else
            {
                // The bar shows current health over maximum health.
                m_unitBloodSlider.sliderValue = unit.m_healthCpt.m_curHealth / unit.m_healthCpt.m_maxHealth;
            }
            
        }

		// True only between OnOpenFactoryPanel and OnCloseFactoryPanel, so purchase states are
		// computed only while the factory panel is open.
		if(m_needUpdateGuiUnitStatus)
		{
			if(m_updateGuiUnitStatus.Update())
			{
				foreach(var kvp in this.m_mapGuiUnitStatus)
				{
				    
					// Checks run in a fixed priority: rank, then lock, then money, then ammo, so a
					// unit that is both below the rank and locked shows eRequireRank.
					KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(kvp.Key);

                    if(dbInfo.GetRankLevel(dbInfo.m_rank) < dbUnit.m_requireRankLevel)
						kvp.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eRequireRank;
					else if(dbUnit.m_eLockType == KDBUnit.ELockType.eLock)
						kvp.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock;
					else
					{
						int unitPrice = dbUnit.m_price;
						// Money is read from the combat state's local player, not from m_pi.
						int money = KGameManager.Get().m_combatState.m_localPI.m_money.EncryptVar;
						if(unitPrice > money)
							kvp.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney;
						else
						{
							bool bEnoughAmmo = true;
							// Ammo entries with no database ammo are skipped; any other entry
							// whose stock is below its minimum load fails the check, for example a
							// minimum load of 20 against a stock of 15.
							for(int i=0; i!=dbUnit.m_unitAmmoList.Count; ++i)
							{
								KDBUnitAmmo unitAmmo = dbUnit.m_unitAmmoList[i];
								if(unitAmmo.m_dbAmmo == null)
								{
									// no need
									continue;
								}
								else if(unitAmmo.m_minLoad > unitAmmo.m_dbAmmo.m_quantity.EncryptVar)
								{
									bEnoughAmmo = false;
								}
							}
							if(!bEnoughAmmo)
							{
								kvp.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo;
							}
							else
								kvp.Value.m_ePurchaseState = KGuiUnitBuyInfo.EPurchaseState.eCanPurchase;
						}
					}
				}

				// Refreshes the selected unit's produce time, ammo rows and buttons on the same
				// 0.1 second tick, so changes in money or ammo show while the panel stays open.
				if(m_curSelectUnit != string.Empty)
				{
					KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(m_curSelectUnit);
					KCombatState combatState = KGameManager.Get().m_combatState;
					m_timeConsumeLabel.text = combatState.GetUnitProduceTime(dbUnit,
					    combatState.m_localPI).ToString("F1")
						+ KLocalizeManager.GetLocalizeText("eDesc_Sec");
					// Slots beyond the unit's ammo count are hidden; for example, a unit with 2
					// ammo entries and 4 slots shows slots 0 and 1 only.
					for(int i = 0; i != m_guiAmmoItemList.Length; ++i)
					{
						if(i >= dbUnit.m_unitAmmoList.Count)
							m_guiAmmoItemList[i].gameObject.SetActive(false);
						else
						{
							m_guiAmmoItemList[i].gameObject.SetActive(true);
							if(dbUnit.m_unitAmmoList[i].m_dbAmmo == null)
							{
								m_guiAmmoItemList[i].ShowNoNeedBuy();
							}
							else
							{
								m_guiAmmoItemList[i].ShowBuyBtn();
							}
							m_guiAmmoItemList[i].m_ammoName.m_param1  = dbUnit.m_unitAmmoList[i].m_ammoName;
							m_guiAmmoItemList[i].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(dbUnit.m_unitAmmoList[i].m_ammoName);
							// Ammo with no database entry shows the unit's own damage and minimum
							// load, while bought ammo shows its database damage and current stock.
							if(dbUnit.m_unitAmmoList[i].m_dbAmmo == null)
							{
								m_guiAmmoItemList[i].m_ammoDamageLabel.text = dbUnit.m_unitAmmoList[i].m_damage.ToString();
								m_guiAmmoItemList[i].m_ammoCountLabel.text = dbUnit.m_unitAmmoList[i].m_minLoad.ToString();
							}
							else
							{
								m_guiAmmoItemList[i].m_ammoDamageLabel.text = dbUnit.m_unitAmmoList[i].m_dbAmmo.m_damage.ToString();
								m_guiAmmoItemList[i].m_ammoCountLabel.text = dbUnit.m_unitAmmoList[i].m_dbAmmo.m_quantity.EncryptVar.ToString();
							}
						}
					}

					// Exactly one of the five status widgets is left active for each state; only
					// this switch handles eRequireRank and fills the rank label.
					KGuiUnitBuyInfo buyInfo = m_mapGuiUnitStatus[m_curSelectUnit];
					switch(buyInfo.m_ePurchaseState)
					{
						case KGuiUnitBuyInfo.EPurchaseState.eRequireRank:
							m_rankLabel.text = dbInfo.GetRankLocalizeID(dbUnit.m_requireRankLevel);
							m_reuqireRankGO.SetActive(true);
							m_btnUnlockUnit.SetActive(false);
							m_btnPurchase.SetActive(false);
							m_notEnoughAmmo.SetActive(false);
							m_notEnoughMoney.SetActive(false);
							break;
						case KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock:
							m_reuqireRankGO.SetActive(false);
							m_btnUnlockUnit.SetActive(true);
							m_btnPurchase.SetActive(false);
							m_notEnoughAmmo.SetActive(false);
							m_notEnoughMoney.SetActive(false);
							break;
						case KGuiUnitBuyInfo.EPurchaseState.eCanPurchase:
							m_reuqireRankGO.SetActive(false);
							m_btnUnlockUnit.SetActive(false);
							m_btnPurchase.SetActive(true);
							m_notEnoughAmmo.SetActive(false);
							m_notEnoughMoney.SetActive(false);
							break;
						case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo:
							m_reuqireRankGO.SetActive(false);
							m_btnUnlockUnit.SetActive(false);
							m_btnPurchase.SetActive(false);
							m_notEnoughAmmo.SetActive(true);
							m_notEnoughMoney.SetActive(false);
							break;
						case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney:
							m_reuqireRankGO.SetActive(false);
							m_btnUnlockUnit.SetActive(false);
							m_btnPurchase.SetActive(false);
							m_notEnoughAmmo.SetActive(false);
							m_notEnoughMoney.SetActive(true);
							break;
					}
				}
			}
		}

		// Money and rank need the player info delivered by SetGuiPlayerInfo.
		if(m_pi == null)
			return;

        if (m_timer.Update())
        {
            m_moneyLabel.text = m_pi.m_money.EncryptVar.ToString();
        }

        if (m_rankTimer.Update())
        {
            Rank();
        }

    }
    
    /// <summary>
    /// Rank is recomputed every 3 seconds because it walks all player objects.
    /// </summary>
    KTimer m_rankTimer = new KTimer(3f);
    /// <summary>
    /// 计算排名，每三秒更新一次
    /// </summary>
    private void Rank()
    {
        // Collects every KPlayerInfo under the player list transform, including inactive-role ones
        // filtered out below.
        KPlayerInfo[] players = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        SortedDictionary<int, List<KPlayerInfo>> playerScore = new SortedDictionary<int, List<KPlayerInfo>>();
        int playerCnt = 0;
        for (int i = 0; i != players.Length; i++)
        {
            KPlayerInfo player = players[i];
            // Only players whose role is eNone take part in the ranking.
            if (player.m_ePlayerRole != KPlayerInfo.EPlayerRole.eNone)
            {
                continue;
            }

            // For example, a score of 100 with 3 kills and 1 death gives 102.
            int score = player.m_score.EncryptVar + player.m_killCnt - player.m_deadCnt;
            List<KPlayerInfo> group;
            if (playerScore.TryGetValue(score, out group))
            {
                group.Add(player);
                playerCnt++;
            }
            else
            {
                group = new List<KPlayerInfo>();
                group.Add(player);
                playerCnt++;
                playerScore.Add(score, group);
            }
        }

        int visitedCnt = 0;
        // Equal scores share one group, so ranks are dense: scores 10, 10 and 5 give two groups,
        // the 5 group ranks 2 and both 10 players rank 1.
        int rank = playerScore.Count;
        int groupIdx = 0;
        foreach (var scoreEntry in playerScore)
        {
            List<KPlayerInfo> group = scoreEntry.Value;
            foreach (var pi in group)
            {
                visitedCnt++;
                // The rank falls as groupIdx walks up from the lowest group, so the highest group gets
                // rank 1.
                int playerRank = rank - groupIdx;
                // Stops at the local player; if that player is not among the ranked ones, the
                // label keeps its last value.
                if (pi == KGameManager.Get().m_combatState.m_localPI)
                {
                    m_rank.text = playerRank.ToString();
                    return;
                }
            }
            groupIdx++;
        }
    }

    /// <summary>
    /// 标记需要控制启用/禁用的控件
    /// </summary>
    List<GameObject> m_disableUIList = new List<GameObject>();
    public UILabel m_rank;
    public void Reset()
    {
        // Clearing first keeps repeated Reset calls from adding the same widgets twice.
        m_disableUIList.Clear();
        KGuiPlayerSetting playerSetting = KGameManager.GetGuiPlayerSetting();
        // With touch UI on, the fire control and the touch pad are also hidden while the factory
        // panel is open.
        if (playerSetting.m_showTouchUI)
        {
            m_fireControl.SetActive(true);
            m_disableUIList.Add(m_fireControl);
            m_disableUIList.Add(m_leftPanel);
            m_disableUIList.Add(m_rightPanel);
            m_disableUIList.Add(KGameManager.Get().m_combatState.m_uiHUD.gameObject);
            m_disableUIList.Add(KGameManager.Get().m_combatState.m_guiMiniMap.gameObject);
            m_disableUIList.Add(KGameManager.Get().m_combatState.m_guiTouchPad.gameObject);
        }
        else
        {
            m_fireControl.SetActive(false);
            m_disableUIList.Add(m_leftPanel);
            m_disableUIList.Add(m_rightPanel);
            m_disableUIList.Add(KGameManager.Get().m_combatState.m_uiHUD.gameObject);
            m_disableUIList.Add(KGameManager.Get().m_combatState.m_guiMiniMap.gameObject);
        }

        m_guiMyUnitParam.Reset(false);
        m_guiEnemyUnitParam.gameObject.SetActive(false);
        // Sets default values shown until the first timed refreshes replace them.
        m_moneyLabel.text = "3000";
        
        for(int i = 0; i != m_iconAmmoList.Length; ++i)
        {
            m_iconAmmoList[i].spriteName = "ammo_ap12.7";
        }
        

        m_labelAmmoCnt.text = "0";
		m_rank.text = "1";

		m_factoryTabMgr.ActiveTab(m_initFactoryTab);
		// Selecting "BadBoy" needs that name among the status entries, or the map lookup in
		// OnSelectUnit throws.
		OnSelectUnit("BadBoy");
		m_unitBKTabMgr.ActiveTab(m_initUnitBKTab);
    }

    /// <summary>
    /// Re-runs the selection so its labels reflect current data; an empty name means nothing is
    /// selected.
    /// </summary>
    public void OnUpdateSelectUnit()
    {
		// Compares Length, so m_curSelectUnit must not be null here.
		if(m_curSelectUnit.Length != 0)
        	OnSelectUnit(m_curSelectUnit);
    }

    /// <summary>
    /// Name of the selected unit; an empty string means none is selected.
    /// </summary>
    public string m_curSelectUnit;
    public KGuiString m_msgParam;
    KMsgHandler1<string> m_msgOnSelectUnit;
    public GameObject m_reuqireRankGO;
    public UILabel m_rankLabel;
    public GameObject m_btnUnlockUnit;
    public GameObject m_btnPurchase;
    public GameObject m_notEnoughMoney;
    public GameObject m_notEnoughAmmo;

    public UILabel m_labelArmorRate;
    public UILabel m_labelArmorValue;
    public UILabel m_labelSpeedRate;
    public UILabel m_labelSpeedValue;
    public UILabel m_labelReloadRate;
    public UILabel m_labelHitRate;
    public UILabel m_labelDetectRate;
    public UILabel m_labelDetectValue;
    public UILabel m_labelRepairRate;
    public UILabel m_labelRepairValue;
    public UILabel m_labelLaserSightCpt;
    public UILabel m_labelLaserInterceptorCpt;
    public UILabel m_labelPlasmaStealthCpt;
    void OnSelectUnit(string _selectUnitName)
    {
		// Hides the attribute panel of the previously selected unit before switching.
		if(m_curSelectUnit.Length != 0)
			m_mapGuiUnitStatus[m_curSelectUnit].m_unitAttrPanel.gameObject.SetActive(false);

        // The selection and the message parameter are updated even when the early return below
        // skips the rest.
        m_curSelectUnit = _selectUnitName;
        KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(m_curSelectUnit);
        m_msgParam.m_param1 = dbUnit.m_unitName;
        KCombatState combatState = KGameManager.Get().m_combatState;
        // Without a local player there is no produce time to show, so the labels keep their old
        // values.
        if (combatState.m_localPI == null)
        {
            return;
        }

        m_timeConsumeLabel.text = combatState.GetUnitProduceTime(dbUnit,
            combatState.m_localPI).ToString("F1")
            + KLocalizeManager.GetLocalizeText("eDesc_Sec");

        m_labelArmorRate.text = "+" + dbUnit.m_totalBonusArmor + "%";
        // Shows the base value raised by the bonus percent; for example, health 1000 with a 25
        // percent bonus shows 1250.0.
        m_labelArmorValue.text = (dbUnit.m_health * (1 + dbUnit.m_totalBonusArmor * 0.01f)).ToString("f1");
        m_labelSpeedRate.text = "+" + dbUnit.m_totalBonusSpeed + "%";
        m_labelSpeedValue.text = (dbUnit.m_speed * (1 + dbUnit.m_totalBonusSpeed * 0.01f)).ToString("f1");
        m_labelReloadRate.text = "+" + dbUnit.m_totalBonusReloadSpeed + "%";
        m_labelHitRate.text = "+" + dbUnit.m_totalBonusHitRate + "%";
        m_labelDetectRate.text = "+" + dbUnit.m_totalBonusDetectRange + "%";
        m_labelDetectValue.text = (dbUnit.m_detectRange * (1 + dbUnit.m_totalBonusDetectRange * 0.01f)).ToString("f1");
        m_labelRepairRate.text = "+" + dbUnit.m_totalRepairSpeed + "%";
        m_labelRepairValue.text = (dbUnit.m_repairSpeed * (1 + dbUnit.m_totalRepairSpeed * 0.01f)).ToString("f1");

        // Each mountable component owns one bit of m_mountFlag, at the index given by its enum
        // value.
        if ((dbUnit.m_mountFlag & (1 << (int)KItemEquipment.EComponentType.eLaserSightCpt)) != 0)
        {
            m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }
        if ((dbUnit.m_mountFlag & (1 << (int)KItemEquipment.EComponentType.eLaserInterceptorCpt)) != 0)
        {
            m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }
        if ((dbUnit.m_mountFlag & (1 << (int)KItemEquipment.EComponentType.eStealthCpt)) != 0)
        {
            m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }

        // Fills the ammo slots the same way as the periodic refresh in Update.
        for (int i = 0; i != m_guiAmmoItemList.Length; ++i)
        {
            if (i >= dbUnit.m_unitAmmoList.Count)
                m_guiAmmoItemList[i].gameObject.SetActive(false);
            else
            {
                m_guiAmmoItemList[i].gameObject.SetActive(true);
                if (dbUnit.m_unitAmmoList[i].m_dbAmmo == null)
                {
                    m_guiAmmoItemList[i].ShowNoNeedBuy();
                }
                else
                {
                    m_guiAmmoItemList[i].ShowBuyBtn();
                }
                m_guiAmmoItemList[i].m_ammoName.m_param1 = dbUnit.m_unitAmmoList[i].m_ammoName;
                m_guiAmmoItemList[i].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(dbUnit.m_unitAmmoList[i].m_ammoName);
                if (dbUnit.m_unitAmmoList[i].m_dbAmmo == null)
                {
                    m_guiAmmoItemList[i].m_ammoDamageLabel.text = dbUnit.m_unitAmmoList[i].m_damage.ToString();
                    m_guiAmmoItemList[i].m_ammoCountLabel.text = dbUnit.m_unitAmmoList[i].m_minLoad.ToString();
                }
                else
                {
                    m_guiAmmoItemList[i].m_ammoDamageLabel.text = dbUnit.m_unitAmmoList[i].m_dbAmmo.m_damage.ToString();
                    m_guiAmmoItemList[i].m_ammoCountLabel.text = dbUnit.m_unitAmmoList[i].m_dbAmmo.m_quantity.EncryptVar.ToString();
                }
            }
        }

        KGuiUnitBuyInfo buyInfo = m_mapGuiUnitStatus[m_curSelectUnit];
		buyInfo.ShowUnitAttr();
        // There is no case for eRequireRank, so for such a unit the widgets keep their previous
        // state until the periodic refresh in Update sets them.
        switch (buyInfo.m_ePurchaseState)
        {
            case KGuiUnitBuyInfo.EPurchaseState.eNeedUnlock:
                m_btnUnlockUnit.SetActive(true);
                m_btnPurchase.SetActive(false);
                m_notEnoughAmmo.SetActive(false);
                m_notEnoughMoney.SetActive(false);
                break;
            case KGuiUnitBuyInfo.EPurchaseState.eCanPurchase:
                m_btnUnlockUnit.SetActive(false);
                m_btnPurchase.SetActive(true);
                m_notEnoughAmmo.SetActive(false);
                m_notEnoughMoney.SetActive(false);
                break;
            case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughAmmo:
                m_btnUnlockUnit.SetActive(false);
                m_btnPurchase.SetActive(false);
                m_notEnoughAmmo.SetActive(true);
                m_notEnoughMoney.SetActive(false);
                break;
            case KGuiUnitBuyInfo.EPurchaseState.eNotEnoughMoney:
                m_btnUnlockUnit.SetActive(false);
                m_btnPurchase.SetActive(false);
                m_notEnoughAmmo.SetActive(false);
                m_notEnoughMoney.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Turned on when the factory panel opens and off when it closes.
    /// </summary>
    bool m_needUpdateGuiUnitStatus;
    public GameObject m_factoryPanel;

    public UILabel m_timeConsumeLabel;

    public KGuiCombatAmmoItem[] m_guiAmmoItemList;
    public KGuiUnitLockItem[] m_guiUnitLockList;
    public void OnOpenFactoryPanel()
    {
        // Refreshes the selected unit's labels before the panel is shown.
        OnUpdateSelectUnit();
        if (KGameManager.Get().m_combatState.m_guiMiniMap.m_isTopView)
        {
            KGameManager.Get().m_combatState.OnTurnOffTopView();
        }

        m_factoryPanel.SetActive(true);
        // Purchase widgets start hidden until the first periodic refresh picks the right one.
        m_btnPurchase.SetActive(false);
        m_notEnoughAmmo.SetActive(false);
        m_notEnoughMoney.SetActive(false);
        m_needUpdateGuiUnitStatus = true;

        m_firstUseUnitPanel.gameObject.SetActive(false);

        // Hides every widget that Reset collected.
        for (int i = 0; i != m_disableUIList.Count; ++i)
        {
            m_disableUIList[i].SetActive(false);
        }
    }

    public void OnCloseFactoryPanel()
    {
        // Stops the periodic refresh and brings back the widgets hidden when the panel opened.
        m_factoryPanel.SetActive(false);
        m_needUpdateGuiUnitStatus = false;
        for (int i = 0; i != m_disableUIList.Count; ++i)
        {
            m_disableUIList[i].SetActive(true);
        }
    }

    /// <summary>
    /// 更新弹药数量
    /// </summary>
    public void UpdateAmmoCount()
    {
        // Needs the local player to exist; a player without a unit leaves the label unchanged.
        var unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
        if (unit != null)
        {
            m_labelAmmoCnt.text = unit.m_fireCtlSysCpt.GetCurrentAmmoCount().ToString();
        }
    }

    KMsgHandler0 m_msgOpenPurchaseUnitPanel;
    void OpenPurchaseUnitPanel()
    {
        // Records that the factory panel was hidden by this call, so closing the purchase panel
        // can bring it back.
        m_shouldReopenFactoryPanel = true;
        m_factoryPanel.SetActive(false);
        KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(m_curSelectUnit);
        // Binds the selected unit, so a unit has to be selected before this message arrives.
        KGameManager.GetGuiUnitPurchasePanel().BindUnit(dbUnit);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(true);
        m_playerInfoGO.SetActive(false);
      
    }

    public bool m_shouldReopenFactoryPanel;
    KMsgHandler0 m_msgOnClosePurchaseUnitPanel;
    void OnCloseUnitPurchasePanel()
    {
        // Does nothing unless the combat state is the active game state.
        if (KGameManager.Get().m_actGameState == KGameManager.Get().m_combatState)
        {
            // Reopens the factory panel once and clears the flag, so a later close without a
            // matching open leaves it hidden.
            if (m_shouldReopenFactoryPanel)
            {
                m_factoryPanel.SetActive(true);
                m_shouldReopenFactoryPanel = false;
            }
            KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
            m_playerInfoGO.SetActive(true);
        }
    }

    public GameObject m_fireBtn;
    public GameObject m_autoFireHint;

    public KGuiCutdownClock m_guiCutdownClock;

    /// <summary>
    /// Shows either the auto-fire hint or the manual fire button, never both.
    /// </summary>
    public void SetAutoFireState(bool _isAutoFire)
    {
        if (_isAutoFire)
        {
            m_autoFireHint.SetActive(true);
            m_fireBtn.SetActive(false);
        }
        else
        {
            m_autoFireHint.SetActive(false);
            m_fireBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Begin and end handlers pass true and false, so the camera keeps rotating while the control
    /// is held.
    /// </summary>
    private void OnBeginRotateCW()
    {
        KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCW(true);
    }

    private void OnEndRotateCW()
    {
        KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCW(false);
    }

    private void OnBeginRotateCCW()
    {
        KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCCW(true);
    }

    private void OnEndRotateCCW()
    {
        KGameManager.Get().m_combatState.m_rtsCam.OnRotCamCCW(false);
    }

    private void OnSwitchAutoFire()
    {
        KGameManager.GetGuiPlayerSetting().OnSwitchAutoFire();
        m_autoFireFlag.SetActive(KGameManager.GetGuiPlayerSetting().m_useAutoFire);
    }

    private void OnSwitchAIProxy()
    {
        // Turning the AI proxy off costs nothing and skips the gold check.
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
        {
            OnSetAIProxy();
            return;
        }
        KHintService hintService = KGameManager.Get().m_hintService;
        // Turning it on costs 2 gold and asks for confirmation first; below 2 gold only a hint is
        // shown.
        if (KGameManager.Get().m_dbUserInfo.m_gold.EncryptVar >= 2)
        {
            string question = KLocalizeManager.GetLocalizeText("eQuestUseAIProxy");
            // The hint service reaches the answers by method name on this GameObject, so
            // BuyAIProxyYes and BuyAIProxyNo must keep these exact names.
            hintService.m_callBackGO = gameObject;
            hintService.m_yesCallBack = "BuyAIProxyYes";
            hintService.m_noCallBack = "BuyAIProxyNo";
            hintService.ShowQuestion(question);
        }
        else
        {
            hintService.ShowHUDHint("eNotEnoughGold",
                Color.yellow, 2f, true);
        }
    }

    /// <summary>
    /// Spends 2 gold through the network helper and in the local user data, then turns the proxy
    /// on.
    /// </summary>
    void BuyAIProxyYes()
    {
        NetworkHelper.ReduceCoins(2);
        KGameManager.Get().m_dbUserInfo.ModifyGold(-2);
        OnSetAIProxy();
    }

    /// <summary>
    /// Declining leaves the setting and gold unchanged.
    /// </summary>
    void BuyAIProxyNo()
    {

    }

    void OnSetAIProxy()
    {
        // Reads both flags back from the settings after the toggle so the display matches the
        // stored state.
        KGameManager.GetGuiPlayerSetting().OnSwitchAIProxy();
        m_aiProxyFlag.SetActive(KGameManager.GetGuiPlayerSetting().m_useAIProxy);
        m_autoFireFlag.SetActive(KGameManager.GetGuiPlayerSetting().m_useAutoFire);
    }
}
