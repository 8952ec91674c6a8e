/*
 * Runs a game store panel: ammo is bought with ore, and ore, special cards and exp2 items are
 * bought with gold, all through server requests. Gold packs are bought through the platform's
 * in-app purchase flow, and the panel also keeps the VIP buttons in step and runs a tactical card
 * synthesis screen. InitPanel caches user data and subscribes each handler to a named message, and
 * OnDestroy removes them; the InitGuiStore variants rely on the cached m_dbUserInfo. A request
 * sets the static KDBUserInfo.m_isSendingRequest flag and shows a busy hint. Its matching Invoke
 * handler clears both and changes local user data only on success, using pending amounts kept in
 * fields between request and reply. Card synthesis marks chosen input cards through their m_selCnt
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiStore : MonoBehaviour
{
	[HideInInspector]
	public KDBUserInfo m_dbUserInfo;
	[HideInInspector]
	public KHintService m_hintService;

	public GameObject m_storeUI;
	public GameObject m_vipUI;

	//	eGoldPurchase
	public KGuiBuyGoldItem[] m_guiBuyGoldItemList;
	
	private bool m_isInitGoldPrice = false;
	/// <summary>
	/// Index of the gold pack last asked for in OnPurchaseGold, or -1 before any purchase.
	/// </summary>
	int m_curBuyGoldIdx = -1;

	KMsgHandler1<int> m_msgOnPurchaseGold;
	
	//--------------------------------------------------------------------------
	public void InitPanel()
	{
		// Every later handler reads these two cached fields, so this must run before any store
		// message arrives or any InitGuiStore call.
		m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
		m_hintService = KGameManager.Get().m_hintService;

		KGameManager.Get().m_sharedUIList.Add(gameObject);

		//-----------------------------------
		//	eOreAmmoPurchase
		for (int i = 0; i != m_guiBuyAmmoItemList.Length; i++)
		{
			// Dictionary.Add throws on a repeated key, so each ammo row needs a distinct
			// m_ammoName. Handlers use this map to turn an ammo name from a message back into its
			// row.
			m_mapAmmoItem.Add(m_guiBuyAmmoItemList[i].m_ammoName, m_guiBuyAmmoItemList[i]);
		}

		m_msgOnSelectAmmoItem = new KMsgHandler1<string>(OnSelectAmmoItem);
		// Each handler object is kept in a field so that OnDestroy can unsubscribe that exact
		// object.
		m_msgOnSelectAmmoItem.SubscribeMsg("OnSelectAmmoItem", -1);

		m_msgOnBuyAmmoItem = new KMsgHandler0(OnBuyAmmoItem);
		m_msgOnBuyAmmoItem.SubscribeMsg("OnBuyAmmoItem", -1);

		m_msgOnBuySomethingByOreInvoke = new KMsgHandler1<bool>(OnBuySomethingByOreInvoke);
		m_msgOnBuySomethingByOreInvoke.SubscribeMsg("OnBuySomethingByOreInvoke", -1);
		//	eOre
		m_msgOnRequestBuyOreItem = new KMsgHandler0(OnRequestBuyOreItem);
		m_msgOnRequestBuyOreItem.SubscribeMsg("OnRequestBuyOreItem", -1);

		m_msgOnBuyOreByGoldInvoke = new KMsgHandler1<bool>(OnBuyOreByGoldInvoke);
		m_msgOnBuyOreByGoldInvoke.SubscribeMsg("OnBuyOreByGoldInvoke", -1);

		m_msgOnSelectOreItem = new KMsgHandler0(OnSelectOreItem);
		m_msgOnSelectOreItem.SubscribeMsg("OnSelectOreItem", -1);

		//	eSpCardPurchase
		m_msgOnSelectSpCardItem = new KMsgHandler0(OnSelectSpCardItem);
		m_msgOnSelectSpCardItem.SubscribeMsg("OnSelectSpCardItem", -1);
	
		m_msgOnRequestBuySpCardItem = new KMsgHandler0(OnRequestBuySpCardItem);
		m_msgOnRequestBuySpCardItem.SubscribeMsg("OnRequestBuySpCardItem", -1);


		
		m_msgOnSelectExp2Item = new KMsgHandler0(OnSelectExp2Item);
		m_msgOnSelectExp2Item.SubscribeMsg("OnSelectExp2Item", -1);
		
		m_msgOnRequestBuyExp2Item = new KMsgHandler0(OnRequestBuyExp2Item);
		m_msgOnRequestBuyExp2Item.SubscribeMsg("OnRequestBuyExp2Item", -1);

		// One handler serves both special card and exp2 replies, and m_eBuyStuff tells it which
		// purchase was sent.
		m_msgBuyUnlimitsOrRenameByCoinsInvoke = new KMsgHandler1<bool>(BuyUnlimitsOrRenameByCoinsInvoke);
		m_msgBuyUnlimitsOrRenameByCoinsInvoke.SubscribeMsg("BuyUnlimitsOrRenameByCoinsInvoke", -1);

		m_msgOnPurchaseGold = new KMsgHandler1<int>(OnPurchaseGold);
		m_msgOnPurchaseGold.SubscribeMsg("OnPurchaseGold", -1);
		
		m_msgBuyGoldInvoke = new KMsgHandler4<bool, int, int, int>(BuyGoldInvoke);
		m_msgBuyGoldInvoke.SubscribeMsg("BuyGoldInvoke", -1);
		
		m_msgResetStoreTab = new KMsgHandler0(ResetStoreTab);
		m_msgResetStoreTab.SubscribeMsg("ResetStoreTab", -1);

		m_msgVipExpires = new KMsgHandler0(UpdateVIPBtn);
		m_msgVipExpires.SubscribeMsg("VipExpires", -1);

		m_msgOnOpenSelectCardPanel = new KMsgHandler1<int>(OnOpenSelectCardPanel);
		m_msgOnOpenSelectCardPanel.SubscribeMsg("OnOpenSelectCardPanel", -1);

		m_msgOnClickCard = new KMsgHandler1<int>(OnClickCard);
		m_msgOnClickCard.SubscribeMsg("OnClickCard", -1);

		m_msgOnViewCardProperty = new KMsgHandler1<int>(OnViewCardProperty);
		m_msgOnViewCardProperty.SubscribeMsg("OnViewCardProperty", -1);
	}

	/// <summary>
	/// Undoes InitPanel: each of the message subscriptions made there is removed here, along with
	/// the shared UI list entry.
	/// </summary>
	void OnDestroy()
	{
		KGameManager.Get().m_sharedUIList.Remove(gameObject);

		//	eOreAmmoPurchase
		KMessageManager.UnSubscribeMsg(m_msgOnSelectAmmoItem);
		KMessageManager.UnSubscribeMsg(m_msgOnBuyAmmoItem);
		KMessageManager.UnSubscribeMsg(m_msgOnBuySomethingByOreInvoke);

		KMessageManager.UnSubscribeMsg(m_msgOnRequestBuyOreItem);
		KMessageManager.UnSubscribeMsg(m_msgOnBuyOreByGoldInvoke);
		KMessageManager.UnSubscribeMsg(m_msgOnSelectOreItem);

		//	eSpCardPurchase
		KMessageManager.UnSubscribeMsg(m_msgOnSelectSpCardItem);
		KMessageManager.UnSubscribeMsg(m_msgOnRequestBuySpCardItem);

		KMessageManager.UnSubscribeMsg(m_msgOnSelectExp2Item);
		KMessageManager.UnSubscribeMsg(m_msgOnRequestBuyExp2Item);
		KMessageManager.UnSubscribeMsg(m_msgBuyUnlimitsOrRenameByCoinsInvoke);
		
		KMessageManager.UnSubscribeMsg(m_msgOnPurchaseGold);
		KMessageManager.UnSubscribeMsg(m_msgBuyGoldInvoke);
		KMessageManager.UnSubscribeMsg(m_msgResetStoreTab);

		KMessageManager.UnSubscribeMsg(m_msgVipExpires);

		KMessageManager.UnSubscribeMsg(m_msgOnOpenSelectCardPanel);

		KMessageManager.UnSubscribeMsg(m_msgOnClickCard);

		KMessageManager.UnSubscribeMsg(m_msgOnViewCardProperty);
	}
	
	//-----------------------------------
	public void UpdateIAPUI()
	{
		// Android only. Fills each gold pack row from the purchase manager's price and amount
		// arrays by position, so both arrays must be at least as long as m_guiBuyGoldItemList. For
		// example, an amount of 500 shows "+500".
		if (Application.platform == RuntimePlatform.Android)
		{
			float[] priceList = GameClient.PurchasedManager.instance.GetIapPrice;
			int[] amountList = GameClient.PurchasedManager.instance.GetIapAmounts;
			for (int i = 0; i != m_guiBuyGoldItemList.Length; i++)
			{
				KGuiBuyGoldItem guiBuyGoldItem = m_guiBuyGoldItemList[i];
				
				guiBuyGoldItem.m_goldCountLabel.text = "+" + amountList[i];
				guiBuyGoldItem.m_priceLabel.text = GameClient.PurchasedManager.instance.sUnit + priceList[i];
				
				// A pack whose price is zero or below gets a disabled button, so it cannot be
				// bought.
				if (priceList[i] > 0)
				{
					guiBuyGoldItem.m_btn.isEnabled = true;
				}
				else
				{
					guiBuyGoldItem.m_btn.isEnabled = false;
				}
			}
		}
	}
	
	
	//	eOreAmmoPurchase
	//--------------------------------------------------------------------------
	//
	//--------------------------------------------------------------------------
	public UISprite m_vipSprite;
	public GameObject m_enableVIPGO;
	public GameObject m_upgradeVIPGO;

	public UILabel m_damageLabel;

	public UISprite m_ammoSprite;

	public UILabel m_buyAmmoCntLabel;
	public UILabel m_oreConsumeCntLabel;

	public UISlider m_ammoCountSlider;

	public GameObject m_antiArmorDesc;
	public GameObject m_antiAirDesc;

	public GameObject m_buyBtnGO;
	public GameObject m_frameLineGO;
	public GameObject m_ammoInfoGO;

	public KGuiBuyAmmoItem[] m_guiBuyAmmoItemList;
	
	Dictionary<string, KGuiBuyAmmoItem> m_mapAmmoItem = new Dictionary<string, KGuiBuyAmmoItem>();
	
	public string m_curSelectAmmo;
	
	int m_curBuyAmmoBatch;
	int m_curBuyAmmoCnt;
	int m_curConsumeCnt;

	KTimer m_updateTimer = new KTimer(1.0f);
	
	//  select ammoItem
	KMsgHandler1<string> m_msgOnSelectAmmoItem;
	KMsgHandler0 m_msgOnBuyAmmoItem;
	KMsgHandler1<bool> m_msgOnBuySomethingByOreInvoke;

	/// <summary>
	/// Work happens only on frames where m_updateTimer.Update() returns true; the timer is built
	/// with 1.0f.
	/// </summary>
	void Update()
	{
		if (m_updateTimer.Update())
		{
			// The shared ammo info panel is turned on in UpdateSelectAmmoItem, so nothing here
			// refreshes while that panel is hidden.
			if (!m_ammoInfoGO.activeSelf)
			{
				return;
			}

			for (int i = 0; i != m_guiBuyAmmoItemList.Length; i++)
			{
				KGuiBuyAmmoItem guiBuyAmmoItem = m_guiBuyAmmoItemList[i];
				KDBAmmo dbAmmo = m_dbUserInfo.GetAmmo(guiBuyAmmoItem.m_ammoName);
				// The owned quantity is read again from user data, so each row shows counts
				// changed elsewhere, such as by combat use.
				guiBuyAmmoItem.m_labelQuantity.text = dbAmmo.m_quantity.EncryptVar.ToString();
			}

			// Re-applies the selected ammo's details so that they follow the user data.
			UpdateSelectAmmoItem();
		}
	}

	//--------------------------------------------------------------------------
	public void UpdateVIPBtn()
	{
		// VIP level 0 shows only the enable button. Any other level shows the sprite named "vip"
		// plus the level, so level 3 gives "vip3". The upgrade button is hidden at level 5. This
		// also runs on the "VipExpires" message.
		if (m_dbUserInfo.m_vipLevel == 0)
		{
			m_vipSprite.gameObject.SetActive(false);
			m_upgradeVIPGO.SetActive(false);
			m_enableVIPGO.SetActive(true);
		}
		else
		{
			m_vipSprite.gameObject.SetActive(true);
			m_vipSprite.spriteName = "vip" + m_dbUserInfo.m_vipLevel;

			if (m_dbUserInfo.m_vipLevel == 5)
			{
				m_upgradeVIPGO.SetActive(false);
			}
			else
			{
				m_upgradeVIPGO.SetActive(true);
			}

			m_enableVIPGO.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the store page: it initialises the purchase manager, refreshes the in-app purchase
	/// rows, and hides the VIP page. It then fills every ammo row and the ore, special card and
	/// exp2 counters.
	/// </summary>
	public void InitGuiStore()
	{
		GameClient.PurchasedManager.instance.Init();
		KGameManager.Get().m_platform.UpdateIAPUI();

		m_storeUI.SetActive(true);
		m_vipUI.SetActive(false);

		//	Ammo price
		for (int i = 0; i != m_guiBuyAmmoItemList.Length; i++)
		{
			KGuiBuyAmmoItem guiBuyAmmoItem = m_guiBuyAmmoItemList[i];
			KDBAmmo dbAmmo = m_dbUserInfo.GetAmmo(guiBuyAmmoItem.m_ammoName);
			guiBuyAmmoItem.m_labelQuantity.text = dbAmmo.m_quantity.EncryptVar.ToString();
			
			// Ore per round is computed in float so fractions show. For example, costOre 2,
			// buyRatio 3 and productRatio 4 give 1.5. This matches OnSliderChange, where one batch
			// costs costOre*buyRatio ore for productRatio rounds. A productRatio of 0 shows
			// Infinity or NaN.
			float price = (float)dbAmmo.m_costOre * (float)m_dbUserInfo.m_buyRatio / dbAmmo.m_productRatio;
			guiBuyAmmoItem.m_labelUnitPrice.text = price.ToString();
		}

		m_oreCntLabel.text = m_dbUserInfo.m_ore.EncryptVar.ToString();

		m_spCardCntLabel.text = m_dbUserInfo.m_spCardNum.ToString();
		m_exp2CntLabel.text = m_dbUserInfo.m_exp2Num.ToString();
		
		UpdateVIPBtn();
	}
	
	/// <summary>
	/// Runs the full store setup, then reverses the visibility InitGuiStore set, so the VIP page
	/// shows instead.
	/// </summary>
	public void InitGuiStoreWithVIPPage()
	{
		InitGuiStore();
		
		m_storeUI.SetActive(false);
		m_vipUI.SetActive(true);
	}
	
	/// <summary>
	/// Head tab 0 is the tab ResetStoreTab also returns to.
	/// </summary>
	public void InitGuiStoreWithGoldPage()
	{
		InitGuiStore();

		m_headTabMgr.ActiveTab(m_headBtnList[0]);
	}
	
	public GameObject m_miscFrameGO;
	
	/// <summary>
	/// Opens head tab 1 with the ore sub-tab. OnSelectOreItem then shows the ore panel and resets
	/// its slider to one batch.
	/// </summary>
	public void InitGuiStoreWithOre()
	{
		InitGuiStore();
		m_headTabMgr.ActiveTab(m_headBtnList[1]);

		m_ammoTabMgr.ActiveTab(m_oreTab);

		OnSelectOreItem();
	}

	/// <summary>
	/// Same path as the ore variant, but it opens the special card sub-tab and panel.
	/// </summary>
	public void InitGuiStoreWithSpCard()
	{
		InitGuiStore();
		m_headTabMgr.ActiveTab(m_headBtnList[1]);
		
		m_ammoTabMgr.ActiveTab(m_spCardTab);

		OnSelectSpCardItem();
	}

	/// <summary>
	/// Opens the store at one ammo type. The name must be a key of m_mapAmmoItem, or the indexer
	/// throws KeyNotFoundException. The row's m_tabIdx selects the head tab, and its m_ammoTabBtn
	/// selects the sub-tab.
	/// </summary>
	public void InitGuiStore(string _ammoName)
	{
		InitGuiStore();
		KGuiBuyAmmoItem guiBuyAmmoItem = m_mapAmmoItem[_ammoName];
		
		m_headTabMgr.ActiveTab(m_headBtnList[guiBuyAmmoItem.m_tabIdx]);
		m_ammoTabMgr.ActiveTab(guiBuyAmmoItem.m_ammoTabBtn);
		
		if (guiBuyAmmoItem.m_tabIdx != -1)
		{
			// Head tabs 3 and 4 hold several armory pages. Every page but the row's m_pageIdx is
			// hidden, and that page is shown.
			if (guiBuyAmmoItem.m_tabIdx == 3)
			{
				for (int i = 0; i != m_heArmoryPageList.Length; i++)
				{
					if (i != guiBuyAmmoItem.m_pageIdx)
					{
						m_heArmoryPageList[i].SetActive(false);
					}
				}

				m_heArmoryPageList[guiBuyAmmoItem.m_pageIdx].SetActive(true);
			}
			
			if (guiBuyAmmoItem.m_tabIdx == 4)
			{
				for (int i = 0; i != m_missileArmoryPageList.Length; i++)
				{
					if (i != guiBuyAmmoItem.m_pageIdx)
					{
						m_missileArmoryPageList[i].SetActive(false);
					}
				}
				
				m_missileArmoryPageList[guiBuyAmmoItem.m_pageIdx].SetActive(true);
			}
		}
		
		// Selecting last resets the slider and fills the details for the tabs just opened.
		OnSelectAmmoItem(_ammoName);
	}

	/// <summary>
	/// An empty m_curSelectAmmo means nothing is selected, so no details are shown. Otherwise the
	/// sprite name is "ammo_" plus the ammo name.
	/// </summary>
	void UpdateSelectAmmoItem()
	{
		if (m_curSelectAmmo.Length == 0)
		{
			return;
		}

		KDBAmmo dbAmmo = m_dbUserInfo.GetAmmo(m_curSelectAmmo);
		
		m_damageLabel.text = dbAmmo.m_damage.ToString();
		m_ammoSprite.spriteName = "ammo_" + m_curSelectAmmo;
		
		m_frameLineGO.SetActive(true);
		m_ammoInfoGO.SetActive(true);
		
		KGuiBuyAmmoItem guiBuyAmmoItem = m_mapAmmoItem[m_curSelectAmmo];
		// Only the selected row's own info object is turned on here; OnSelectAmmoItem turns off
		// the previous one.
		guiBuyAmmoItem.m_ammoInfo.SetActive(true);
		m_antiAirDesc.SetActive(guiBuyAmmoItem.m_antiAir);
		m_antiArmorDesc.SetActive(guiBuyAmmoItem.m_antiArmor);
		m_buyBtnGO.SetActive(true);
	}
	
	void OnSelectAmmoItem(string _ammoName)
	{
		// Hides the previous selection's info object, so at most one row's info shows at a time.
		if (m_curSelectAmmo.Length != 0)
		{
			KGuiBuyAmmoItem guiBuyAmmoItem = m_mapAmmoItem[m_curSelectAmmo];
			guiBuyAmmoItem.m_ammoInfo.SetActive(false);
		}
		
		m_curSelectAmmo = _ammoName;
		
		// OnSliderChange is called directly with 0, so the pending counts are recomputed for the
		// new ammo at one batch.
		m_ammoCountSlider.sliderValue = 0.0f;
		OnSliderChange(0);
		
		UpdateSelectAmmoItem();
	}
	
	/// <summary>
	/// Scales the slider value by 10 and truncates it, with a minimum of one batch. For example,
	/// 0.37 gives 3 batches. With productRatio 50, costOre 2 and buyRatio 3, that is +150 rounds
	/// and -18 ore. The stored batch, round count and ore cost feed OnBuyAmmoItem and its reply.
	/// </summary>
	void OnSliderChange(float _val)
	{
		int batch = (int)(_val * 10);
		if (batch == 0)
		{
			batch = 1;
		}

		KDBAmmo ammo = m_dbUserInfo.GetAmmo(m_curSelectAmmo);
		
		m_curBuyAmmoBatch = batch;
		m_curBuyAmmoCnt = ammo.m_productRatio * batch;
		m_buyAmmoCntLabel.text = "+" + m_curBuyAmmoCnt;
		
		m_curConsumeCnt = ammo.m_costOre * m_dbUserInfo.m_buyRatio * batch;
		m_oreConsumeCntLabel.text = "-" + m_curConsumeCnt;
	}
	
	//--------------------------------------------------------------------------
	void OnBuyAmmoItem()
	{
		// Ignored while any store request is waiting, since the flag is static and shared by every
		// purchase flow. Ore is checked only against local data here and is deducted in the reply
		// handler.
		if (KDBUserInfo.m_isSendingRequest)
		{
			return;
		}

		if (m_dbUserInfo.m_ore.EncryptVar >= m_curConsumeCnt)
		{
			KDBUserInfo.m_isSendingRequest = true;
			
			// Only the batch count and ammo ID are sent. The client keeps the round count and ore
			// cost to apply when the reply arrives.
			GameClient.NetworkHelper.BuySomethingByOre(m_curBuyAmmoBatch, m_dbUserInfo.GetAmmo(m_curSelectAmmo).m_ammoID);
			
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
		else
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eNotEnoughOre);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
	}

	public HUDText m_hudText;
	void OnBuySomethingByOreInvoke(bool _isOK)
	{
		KGameManager gameMgr = KGameManager.Get();
		gameMgr.m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
		
		KDBUserInfo.m_isSendingRequest = false;
		if( _isOK)
		{
			KDBAmmo ammo = m_dbUserInfo.GetAmmo(m_curSelectAmmo);
			ammo.m_quantity.EncryptVar += m_curBuyAmmoCnt;
			
			KGuiBuyAmmoItem guiBuyAmmoItem = m_mapAmmoItem[m_curSelectAmmo];
			guiBuyAmmoItem.m_labelQuantity.text = ammo.m_quantity.EncryptVar.ToString();

			string hintText = ammo.GetLocalizeText() + ":    +" + m_curBuyAmmoCnt + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Round);
			m_hudText.Add(hintText, Color.yellow, 1.0f);

			// In the ammo flow m_curConsumeCnt holds a positive ore cost, so it is negated here.
			// The gold flows store a negative value instead.
			m_dbUserInfo.ModifyOre(-m_curConsumeCnt);

			// Bought rounds are also pushed into whichever live state is active. In combat with no
			// local unit, the method returns after updating the store data.
			if (gameMgr.m_actGameState == KGameManager.Get().m_entryState)
			{
				gameMgr.m_entryState.m_guiAmmoList.RefreshUnitAmmoListUI();
			}
			else if (gameMgr.m_actGameState == KGameManager.Get().m_combatState)
			{
				if (gameMgr.m_combatState.m_localPI.m_unit == null)
				{
					return;
				}

				gameMgr.m_combatState.m_localPI.m_unit.m_fireCtlSysCpt.AddAmmo(m_curSelectAmmo, m_curBuyAmmoCnt);
				KGameManager.GetGuiCombatUser().UpdateAmmoCount();
			}
		}
		else
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseAmmoFailure);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
	}

	
	//	eOrePurchase
	//--------------------------------------------------------------------------
	public UILabel m_oreCntLabel;
	public UILabel m_spCardCntLabel;
	public UILabel m_exp2CntLabel;
	
	public UILabel m_itemCntLabel;
	public UILabel m_costGoldLabel;
	
	public UISlider m_buyOreSlider;
	public UISlider m_buySpCardSlider;
	public UISlider m_buyExp2Slider;

	public KGuiTab m_oreTab;
	public GameObject m_oreItemGO;
	
	KMsgHandler0 m_msgOnSelectOreItem;
	KMsgHandler0 m_msgOnRequestBuyOreItem;
	KMsgHandler1<bool> m_msgOnBuyOreByGoldInvoke;
	
	int m_curBuyOreCnt = 0;

	/// <summary>
	/// The ore, special card and exp2 panels share m_itemCntLabel and m_costGoldLabel. The panel
	/// selected last decides what the request handlers parse, so each select method resets its
	/// slider and rewrites both labels.
	/// </summary>
	void OnSelectOreItem()
	{
		m_miscFrameGO.SetActive(true);
		m_oreItemGO.SetActive(true);
		m_spCardItemGO.SetActive(false);
		
		m_exp2ItemGO.SetActive(false);
		
		//////////////////////////////////
		m_buyOreSlider.sliderValue = 0.0f;
		OnOreSliderChange(0);
	}
	
	void OnOreSliderChange(float _val)
	{
		// The slider value is scaled by 1000, with a minimum of one batch, and each gold buys 300
		// ore. For example, 0.25 gives 250 batches, so the labels read +75000 and -250.
		int batch = (int)(_val * 1000);
		if (batch == 0)
		{
			batch = 1;
		}
		
		int itemCnt = batch * 300;
		int costGoldCnt = batch;
		
		m_itemCntLabel.text = "+" + itemCnt;
		m_costGoldLabel.text = "-" + costGoldCnt;
	}
	
	//--------------------------------------------------------------------------
	void OnRequestBuyOreItem()
	{
		// Amounts are parsed back from the label text, where int.Parse accepts the leading sign.
		// So "+75000" gives 75000 and "-250" gives -250, and the gold check compares against the
		// negated cost.
		if (KDBUserInfo.m_isSendingRequest)
		{
			return;
		}
		
		int itemCnt = int.Parse(m_itemCntLabel.text);
		int costGoldCnt = int.Parse(m_costGoldLabel.text);
		
		if (m_dbUserInfo.m_gold.EncryptVar < -costGoldCnt)
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eNotEnoughGold);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
		else
		{
			KDBUserInfo.m_isSendingRequest = true;
			
			m_curBuyOreCnt = itemCnt;
			// A negative gold count is stored, so ModifyGold in the reply subtracts it. The server
			// is sent the positive amount.
			m_curConsumeCnt = costGoldCnt;
			
			GameClient.NetworkHelper.BuyOreByCoins(-costGoldCnt);
			
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}
	
	//--------------------------------------------------------------------------
	void OnBuyOreByGoldInvoke(bool _isOK)
	{
		// Clears the pending state first. On success the stored negative gold and positive ore are
		// applied together, and on failure nothing in user data changes.
		KDBUserInfo.m_isSendingRequest = false;
		m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
		
		//---
		if( _isOK)
		{
			m_dbUserInfo.ModifyGold(m_curConsumeCnt);
			m_dbUserInfo.ModifyOre(m_curBuyOreCnt);

			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseOreOK);
			m_hudText.Add(hintText, Color.yellow, 1.0f);
		}
		else
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseOreFailure);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
	}

	
	//	eSpCardPurchase
	//--------------------------------------------------------------------------
	public KGuiTab m_spCardTab;
	public GameObject m_spCardItemGO;
	
	KMsgHandler0 m_msgOnSelectSpCardItem;
	KMsgHandler0 m_msgOnRequestBuySpCardItem;

	int m_curBuySpCardCnt = 0;

	void OnSelectSpCardItem()
	{
		m_miscFrameGO.SetActive(true);
		
		m_exp2ItemGO.SetActive(false);
		m_oreItemGO.SetActive(false);
		m_spCardItemGO.SetActive(true);

		//----------------------------
		m_buySpCardSlider.sliderValue = 0.0f;
		OnSpCardSliderChange(0);
	}
	
	void OnSpCardSliderChange(float _val)
	{
		// One to 100 cards at 10 gold each. For example, 0.5 gives +50 and -500.
		int batch = (int)(_val * 100);
		if (batch == 0)
		{
			batch = 1;
		}
		
		int itemCnt = batch;
		int costGoldCnt = itemCnt * 10;
		
		m_itemCntLabel.text = "+" + itemCnt;
		m_costGoldLabel.text = "-" + costGoldCnt;
	}
	
	//--------------------------------------------------------------------------
	void OnRequestBuySpCardItem()
	{
		// Same parse and gold check as the ore request. m_eBuyStuff is set before sending, so the
		// shared reply handler credits special cards.
		if (KDBUserInfo.m_isSendingRequest)
		{
			return;
		}
		
		int itemCnt = int.Parse(m_itemCntLabel.text);
		int costGoldCnt = int.Parse(m_costGoldLabel.text);
		
		if (m_dbUserInfo.m_gold.EncryptVar < -costGoldCnt)
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eNotEnoughGold);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
		else
		{
			KDBUserInfo.m_isSendingRequest = true;
			
			m_curBuySpCardCnt = itemCnt;
			m_curConsumeCnt = costGoldCnt;

			m_eBuyStuff = EBuyStuff.eSpCard;

			GameClient.NetworkHelper.BuyUnlimitsByCoins(-costGoldCnt, m_curBuySpCardCnt);
			
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}

	//	eExp2CardPurchase
	//--------------------------------------------------------------------------
	public GameObject m_exp2ItemGO;

	KMsgHandler0 m_msgOnSelectExp2Item;
	KMsgHandler0 m_msgOnRequestBuyExp2Item;

	int m_curBuyExp2Cnt = 0;
	
	void OnSelectExp2Item()
	{
		// Shows the exp2 panel, hides the others, and resets its slider to one item.
		m_miscFrameGO.SetActive(true);
		m_exp2ItemGO.SetActive(true);
		m_oreItemGO.SetActive(false);
		m_spCardItemGO.SetActive(false);
		
		//----------------------------
		m_buyExp2Slider.sliderValue = 0.0f;
		OnExp2SliderChange(0);
	}
	
	void OnExp2SliderChange(float _val)
	{
		// Same pricing as special cards: one to 100 items at 10 gold each.
		int batch = (int)(_val * 100);
		if (batch == 0)
		{
			batch = 1;
		}
		
		int itemCnt = batch;
		int costGoldCnt = itemCnt * 10;
		
		m_itemCntLabel.text = "+" + itemCnt;
		m_costGoldLabel.text = "-" + costGoldCnt;
	}
	
	//--------------------------------------------------------------------------
	void OnRequestBuyExp2Item()
	{
		// Same flow as the special card request, but it tags the purchase eExp2Card and sends it
		// with BuyRenameByCoins.
		if (KDBUserInfo.m_isSendingRequest)
		{
			return;
		}
		
		int itemCnt = int.Parse(m_itemCntLabel.text);
		int costGoldCnt = int.Parse(m_costGoldLabel.text);
		
		if (m_dbUserInfo.m_gold.EncryptVar < -costGoldCnt)
		{
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eNotEnoughGold);
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
		else
		{
			KDBUserInfo.m_isSendingRequest = true;
			
			m_curBuyExp2Cnt = itemCnt;
			m_curConsumeCnt = costGoldCnt;

			m_eBuyStuff = EBuyStuff.eExp2Card;

			GameClient.NetworkHelper.BuyRenameByCoins(-costGoldCnt, m_curBuyExp2Cnt);
			
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}

	/// <summary>
	/// Marks which gold purchase is waiting for BuyUnlimitsOrRenameByCoinsInvoke.
	/// </summary>
	public enum EBuyStuff
	{
		eNothing = 0,
		eSpCard,
		eExp2Card
	}
	/// <summary>
	/// Set just before a request and never reset, so it keeps the last purchase type.
	/// </summary>
	public EBuyStuff m_eBuyStuff = EBuyStuff.eNothing;
	
	KMsgHandler1<bool> m_msgBuyUnlimitsOrRenameByCoinsInvoke;
	/// <summary>
	/// On eNothing, neither case runs, and only the pending flag and busy hint are cleared. On
	/// success the count in user data and its label rise by the stored amount, and the negative
	/// m_curConsumeCnt is applied as gold.
	/// </summary>
	void BuyUnlimitsOrRenameByCoinsInvoke(bool _isOK)
	{
		KDBUserInfo.m_isSendingRequest = false;
		m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

		switch (m_eBuyStuff)
		{
			case EBuyStuff.eSpCard:

				if (_isOK)
				{
					m_dbUserInfo.m_spCardNum += m_curBuySpCardCnt;
					m_spCardCntLabel.text = m_dbUserInfo.m_spCardNum.ToString();

					m_dbUserInfo.ModifyGold(m_curConsumeCnt);

					string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseSpCardOK);
					m_hudText.Add(hintText, Color.yellow, 1.0f);
				}
				else
				{
					string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseSpCardFailure);
					m_hudText.Add(hintText, Color.red, 1.0f);
				}

				break;

			case EBuyStuff.eExp2Card:
				if (_isOK)
				{
					m_dbUserInfo.m_exp2Num += m_curBuyExp2Cnt;
					m_exp2CntLabel.text = m_dbUserInfo.m_exp2Num.ToString();

					m_dbUserInfo.ModifyGold(m_curConsumeCnt);
					
					string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseExp2OK);
					m_hudText.Add(hintText, Color.yellow, 1.0f);
				}
				else
				{
					string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.ePurchaseExp2Failure);
					m_hudText.Add(hintText, Color.red, 1.0f);
				}

				break;
		}
	}

	//--------------------------------------------------------------------------
	public void OnReceivePriceList(List<StoreKitProduct> _productList)
	{
		// Matches each gold row to a store product through the ID at the same index in GetIapIDs.
		// Rows with no matching product keep their old price text, and a found price is shown
		// before its currency symbol.
		for (int i = 0; i != m_guiBuyGoldItemList.Length; i++)
		{
			KGuiBuyGoldItem guiBuyGoldItem = m_guiBuyGoldItemList[i];
			
			string productId = GameClient.PurchasedManager.instance.GetIapIDs[i];
			StoreKitProduct prod = GetStoreKitProduct(_productList, productId);
			if (prod != null)
			{
				guiBuyGoldItem.m_priceLabel.text = prod.price + prod.currencySymbol;
			}
		}
	}
	
	//--------------------------------------------------------------------------
	StoreKitProduct GetStoreKitProduct(List<StoreKitProduct> _productList, string _id)
	{
		// Linear search that returns the first product with the given identifier, or null if none
		// matches.
		for (int i = 0; i != _productList.Count; i++)
		{
			if (_productList[i].productIdentifier == _id)
			{
				return _productList[i];
			}
		}
		
		return null;
	}

	//--------------------------------------------------------------------------
	//
	//--------------------------------------------------------------------------
	public void PurchaseGoldFailed(string _error)
	{
	}

	public void PurchaseGoldCancelled(string _error)
	{
	}

	/// <summary>
	/// iPhone and macOS players buy through the purchase manager, and Android goes through the
	/// platform's OnSubmitPay. Other platforms do nothing apart from recording the index.
	/// </summary>
	void OnPurchaseGold(int _buyIdx)
	{
		m_curBuyGoldIdx = _buyIdx;
		
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.OSXPlayer:
 				GameClient.PurchasedManager.instance.PurchaseOre(m_curBuyGoldIdx);
				break;
			
			case RuntimePlatform.Android:
				{
 					KGameManager platform = KGameManager.Get();
  					platform.m_platform.OnSubmitPay(_buyIdx);
				}
				break;
		}
	}
	
	/// <summary>
	/// Maps the product ID to a row and returns before showing the busy hint if it is unknown (-1).
	/// On Apple platforms the gold count is parsed from the row label, so "+500" gives 500.
	/// BuyGoldInvoke later clears the busy hint.
	/// </summary>
	public void checkReceipt(string _productID, string _receipt)
	{
		int idx = GameClient.PurchasedManager.instance.FindPosition(_productID);
		if (idx == -1)
		{
			return;
		}

		//---
		m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);

		KGuiBuyGoldItem guiBuyGoldItem = m_guiBuyGoldItemList[idx];
		
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.OSXPlayer:
				GameClient.NetworkHelper.CheckReceipt(_receipt, guiBuyGoldItem.m_dollar, idx, int.Parse(guiBuyGoldItem.m_goldCountLabel.text));
				break;
			
			case RuntimePlatform.Android: // If is android
				GameClient.NetworkHelper.CheckPay(0, idx);
				break;
		}
	}

	/// <summary>
	/// Same as the two-argument form, but on Android it also forwards the purchase data and
	/// receipt.
	/// </summary>
	public void checkReceipt(string _productID, string data, string _receipt)
	{
		int idx = GameClient.PurchasedManager.instance.FindPosition(_productID);
		if (idx == -1)
		{
			return;
		}
		
		//---
		m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		
		KGuiBuyGoldItem guiBuyGoldItem = m_guiBuyGoldItemList[idx];
		
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.OSXPlayer:
			GameClient.NetworkHelper.CheckReceipt(_receipt, guiBuyGoldItem.m_dollar, idx, int.Parse(guiBuyGoldItem.m_goldCountLabel.text));
			break;
			
		case RuntimePlatform.Android: // If is android
			GameClient.NetworkHelper.CheckPay(0, idx, data, _receipt);
			break;
		}
	}
	
	KMsgHandler4<bool, int, int, int> m_msgBuyGoldInvoke;

	/// <summary>
	/// A _typeID of 0 credits gold, and any other value credits diamonds. Both credit the sum of
	/// bought and bonus amounts, so 100 plus 20 gives +120. The m_isSendingRequest flag is not
	/// involved in this flow.
	/// </summary>
	public void BuyGoldInvoke(bool _isOK, int _typeID, int _buyGold, int _bonusGold)
	{
		m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
		
		if (_isOK)
		{
			if (_typeID == 0)
			{
				m_dbUserInfo.ModifyGold(_buyGold + _bonusGold);
			}
			else
			{
				m_dbUserInfo.ModifyDiamond(_buyGold + _bonusGold);
			}

			KGameManager.Get().m_platform.OnPurchaseHint(_typeID, _buyGold, _bonusGold);
		}
		else
		{
			string hintText = "BuyGoldInvoke() - failed";
			m_hudText.Add(hintText, Color.red, 1.0f);
		}
	}
	
	//  Head buttons
	public KGuiTabManager m_headTabMgr;
	public KGuiTab[] m_headBtnList;
	
	//  armory page
	public GameObject[] m_heArmoryPageList;
	public GameObject[] m_missileArmoryPageList;

	public KGuiTabManager m_ammoTabMgr;

	KMsgHandler0 m_msgResetStoreTab;
	
	/// <summary>
	/// Returns to the first head tab, the same tab InitGuiStoreWithGoldPage opens.
	/// </summary>
	public void ResetStoreTab()
	{
		m_headTabMgr.ActiveTab(m_headBtnList[0]);
	}
	
	KMsgHandler0 m_msgVipExpires;
	
	//	TacticalCard
	//--------------------------------------------------------------------------
	public KGuiTabManager m_tacBtnTabMgr;
	public KGuiTab[] m_tacBtnTabGrp;
	
	public UILabel m_tacCardFragCntLabel;
	public UISprite m_synthesisStarIcon;

	public UILabel m_cardDescLabel;
	public KGuiTacCardItem[] m_guiTacCardList;
	
	//
	public int m_curTacCardLevel;

	//	eTacFrag
	void OnClickTacCardFrag()
	{
		// Level 0 stands for fragments. The synthesis checks treat any other value of
		// m_curTacCardLevel as a card star level from 1 to 4.
		m_curTacCardLevel = 0;
		m_tacCardFragCntLabel.text = m_dbUserInfo.m_tacticalCardFragCnt.ToString();
	}

	//	1star
	//--------------------------------------------------------------------------
	void OnClickTacCardStar1()
	{
		// Each star tab sets its own sprite name and level, then lists the owned cards of that
		// level that still have unselected copies.
		m_synthesisStarIcon.spriteName = "rank18_BG";
		
		m_curTacCardLevel = 1;
		UpdateTacCard(m_curTacCardLevel, m_guiTacCardList);
	}
	
	//	2star
	//--------------------------------------------------------------------------
	void OnClickTacCardStar2()
	{
		m_synthesisStarIcon.spriteName = "rank19_MG";
		
		m_curTacCardLevel = 2;
		UpdateTacCard(m_curTacCardLevel, m_guiTacCardList);
	}
	
	//	3star
	//--------------------------------------------------------------------------
	void OnClickTacCardStar3()
	{
		m_synthesisStarIcon.spriteName = "rank20_LTG";
		
		m_curTacCardLevel = 3;
		UpdateTacCard(m_curTacCardLevel, m_guiTacCardList);
	}
	
	//	4star
	//--------------------------------------------------------------------------
	void OnClickTacCardStar4()
	{
		m_synthesisStarIcon.spriteName = "rank21_GEN";
		
		m_curTacCardLevel = 4;
		UpdateTacCard(m_curTacCardLevel, m_guiTacCardList);
	}
	
	//--------------------------------------------------------------------------
	void UpdateTacCard(int _cardLevel, KGuiTacCardItem[] _guiTacCardList )
	{
		// Fills slots in the dictionary's iteration order with cards of the given level where
		// amount minus m_selCnt is above 0, then hides the rest. A card with amount 2 and m_selCnt
		// 2 is left out. There must be at least as many slots as listed cards, or indexing throws.
		int i = 0;
		foreach (KeyValuePair<string, KDBTacticalCard> keyValue in m_dbUserInfo.m_mapDBTacCards)
		{
			KDBTacticalCard dbTacCard = keyValue.Value;
			if (dbTacCard.m_cardLevel == _cardLevel)
			{
				int restCnt = dbTacCard.m_amount - dbTacCard.m_selCnt;
				if(restCnt > 0)
				{
					_guiTacCardList[i].BindTacCard(dbTacCard);
					_guiTacCardList[i].gameObject.SetActive(true);
					++i;
				}
			}
		}
		
		for (; i < _guiTacCardList.Length; ++i)
		{
			_guiTacCardList[i].gameObject.SetActive(false);
		}
	}
	
	//--------------------------------------------------------------------------
	//
	//--------------------------------------------------------------------------
	public GameObject m_tacticalCardUI;
	public GameObject m_tacticalCardScrollUI;

	public GameObject m_selectCardUI;
	public GameObject m_synthesisUI;

	public UILabel m_synthesisDescLabel;
	public KGuiSynthesisItem[] m_synthesisCards;

	public int m_curSelCardSlotIdx;
	public int m_curSelCardIdx;
	
	public UILabel m_curSelCardDescLabel;
	//--------------------------------------------------------------------------
	void OnOpenSynthesisPanel()
	{
		// Level-n synthesis needs three inputs of level n-1, and level 1 uses three fragments. If
		// the inputs are short, it switches to the tab of the missing input, shows a hint and
		// returns before any view changes.
		if (m_curTacCardLevel == 1)
		{
			if (m_dbUserInfo.m_tacticalCardFragCnt < 3)
			{
				m_tacBtnTabMgr.ActiveTab(m_tacBtnTabGrp[0]);
				OnClickTacCardFrag();

				m_hintService.ShowHUDHint("eNotEnoughTacCardFrag", Color.red, 1.0f, true);
				return;
			}
		}
		else if (m_curTacCardLevel == 2)
		{
			if (m_dbUserInfo.GetTacticalCardNum(1) < 3)
			{
				m_tacBtnTabMgr.ActiveTab(m_tacBtnTabGrp[1]);
				OnClickTacCardStar1();

				m_hintService.ShowHUDHint("eNotEnoughTacCard1", Color.red, 1.0f, true);
				return;
			}
		}
		else if (m_curTacCardLevel == 3)
		{
			if (m_dbUserInfo.GetTacticalCardNum(2) < 3)
			{
				m_tacBtnTabMgr.ActiveTab(m_tacBtnTabGrp[2]);
				OnClickTacCardStar2();

				m_hintService.ShowHUDHint("eNotEnoughTacCard2", Color.red, 1.0f, true);
				return;
			}
		}
		else if (m_curTacCardLevel == 4)
		{
			if (m_dbUserInfo.GetTacticalCardNum(3) < 3)
			{
				m_tacBtnTabMgr.ActiveTab(m_tacBtnTabGrp[3]);
				OnClickTacCardStar3();

				m_hintService.ShowHUDHint("eNotEnoughTacCard3", Color.red, 1.0f, true);
				return;
			}
		}


		m_storeUI.SetActive(false);
		m_tacticalCardUI.SetActive(false);
		m_tacticalCardScrollUI.SetActive(false);
		m_synthesisUI.SetActive(true);
		
		// The text key is built from the level, so level 2 reads "eSynthsis2StarCardDesc".
		m_synthesisDescLabel.text = KLocalizeManager.GetLocalizeText("eSynthsis" + m_curTacCardLevel + "StarCardDesc");
		
		Color disableColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		// Slots 0 to 2 are inputs one level down. Fragment inputs show white right away, while
		// card inputs stay grey until OnSelectCard fills them. Slot 3 is the synthesis button and
		// slot 4 the result.
		if (m_curTacCardLevel == 1)
		{
			m_synthesisCards[0].OnInitSynthesisCard(m_curTacCardLevel - 1, "eTacticalCardFrag", Color.white);
			m_synthesisCards[1].OnInitSynthesisCard(m_curTacCardLevel - 1, "eTacticalCardFrag", Color.white);
			m_synthesisCards[2].OnInitSynthesisCard(m_curTacCardLevel - 1, "eTacticalCardFrag", Color.white);
		}
		else
		{
			m_synthesisCards[0].OnInitSynthesisCard(m_curTacCardLevel - 1, "eSelectCard", disableColor);
			m_synthesisCards[1].OnInitSynthesisCard(m_curTacCardLevel - 1, "eSelectCard", disableColor);
			m_synthesisCards[2].OnInitSynthesisCard(m_curTacCardLevel - 1, "eSelectCard", disableColor);
		}

		m_synthesisCards[3].OnInitSynthesisCard(m_curTacCardLevel, "eClickSynthesis", disableColor);
		m_synthesisCards[4].OnInitSynthesisCard(m_curTacCardLevel, "eTxt_TacticalCard", Color.white);

		// Playing the clip backward from its end returns it to its first pose. OnSynthesisCard
		// plays it forward from 0.
		AnimationState state = m_synthesisAnim[m_synthesisAnim.clip.name];
		state.time = state.clip.length;
		state.speed = -1;
		m_synthesisAnim.Play();
	}

	/// <summary>
	/// Releases input slots 0 to 2 by setting each card's m_selCnt to 0 and emptying the slot, so
	/// those cards show in the lists again. Then the store views are restored.
	/// </summary>
	void OnCloseSynthesisUI()
	{
		for (int i = 0; i != 3; i++)
		{
			if (m_synthesisCards[i].m_dbTacCard != null)
			{
				m_synthesisCards[i].m_dbTacCard.m_selCnt = 0;
				m_synthesisCards[i].m_dbTacCard = null;
			}
		}
		
		m_synthesisUI.SetActive(false);
		m_storeUI.SetActive(true);
		m_tacticalCardUI.SetActive(true);
		m_tacticalCardScrollUI.SetActive(true);
	}


	KMsgHandler1<int> m_msgOnOpenSelectCardPanel;

	void OnOpenSelectCardPanel(int _idx)
	{
		// Level 1 inputs are fragments, so there is no card to choose.
		if (m_curTacCardLevel == 1)
		{
			return;
		}

		m_curSelCardSlotIdx = _idx;
		
		m_selectCardUI.SetActive(true);
		m_synthesisUI.SetActive(false);

		if (m_curTacCardLevel == 1)
		{
			m_selTacCardGrp[0].SetActive(true);
			m_selTacCardGrp[1].SetActive(false);
		}
		else
		{
			m_selTacCardGrp[0].SetActive(false);
			m_selTacCardGrp[1].SetActive(true);
		}

		// Lists cards one level below the target that still have free copies.
		UpdateTacCard(m_curTacCardLevel - 1, m_guiSelTacCardList);
	}

	public UILabel m_selTacCardFragCntLabel;
	public GameObject[] m_selTacCardGrp;
	public KGuiTacCardItem[] m_guiSelTacCardList;
	
	KMsgHandler1<int> m_msgOnClickCard;
	/// <summary>
	/// The index refers to m_guiSelTacCardList as last filled by OnOpenSelectCardPanel.
	/// </summary>
	void OnClickCard(int _cardIdx)
	{
		m_curSelCardIdx = _cardIdx;
		ShowCardProperty(m_curSelCardDescLabel, m_guiSelTacCardList[_cardIdx].m_dbTacCard);
	}
	
	/// <summary>
	/// Replacing a slot's card lowers the old card's m_selCnt and raises the new one's. With amount
	/// 3 and the card in two slots, m_selCnt is 2, and UpdateTacCard lists it with one copy left.
	/// </summary>
	void OnSelectCard()
	{
		KDBTacticalCard dbTacCard = m_guiSelTacCardList[m_curSelCardIdx].m_dbTacCard;
		
		//--------
		KGuiSynthesisItem synthesisCard = m_synthesisCards[m_curSelCardSlotIdx];
		if (synthesisCard.m_dbTacCard != null)
		{
			synthesisCard.m_dbTacCard.m_selCnt--;
		}
		synthesisCard.m_dbTacCard = dbTacCard;
		synthesisCard.m_dbTacCard.m_selCnt++;
		
		synthesisCard.m_cardNameLabel.text = KLocalizeManager.GetLocalizeText(dbTacCard.m_eCardType.ToString());
		synthesisCard.m_cardBK.color = Color.white;
		
		OnCloseSelectCardPanel();
	}
	
	void OnCloseSelectCardPanel()
	{
		m_selectCardUI.SetActive(false);
		m_synthesisUI.SetActive(true);
	}
	
	public Animation m_synthesisAnim;
	
	/// <summary>
	/// Above level 1, all three input slots must be filled. At level 1, at least three fragments
	/// are needed.
	/// </summary>
	void OnSynthesisCard()
	{
		if (m_curTacCardLevel > 1)
		{
			bool canSynthesis = true;
			for (int i = 0; i != 3; i++)
			{
				if (m_synthesisCards[i].m_dbTacCard == null)
				{
					canSynthesis = false;
					break;
				}
			}

			if (canSynthesis == false)
			{
				m_hintService.ShowHUDHint("eChooseTacCardFirst", Color.red, 1.0f, true);
				return;
			}
		}
		else if (m_dbUserInfo.m_tacticalCardFragCnt < 3)
		{
			m_hintService.ShowHUDHint("eNotEnoughTacCardFrag", Color.red, 1.0f, true);
			return;
		}


		AnimationState state = m_synthesisAnim[m_synthesisAnim.clip.name];
		state.time = 0;
		state.speed = 1;
		m_synthesisAnim.Play();

		// The result is obtained before the inputs are consumed. Each input slot gives back its
		// selection and is emptied once its card is consumed.
		KDBTacticalCard newTacCard = m_dbUserInfo.SynthesisTacCard(m_curTacCardLevel);
		m_synthesisCards[4].m_dbTacCard = newTacCard;
		m_synthesisCards[4].m_cardNameLabel.text = KLocalizeManager.GetLocalizeText(newTacCard.m_eCardType.ToString());
		
		if (m_curTacCardLevel > 1)
		{
			for (int i = 0; i != 3; i++)
			{
				// Each slot uses up one copy and its selection. A card picked in two slots loses
				// two copies, and its m_selCnt drops by two.
				m_synthesisCards[i].m_dbTacCard.m_amount--;
				m_synthesisCards[i].m_dbTacCard.m_selCnt--;
				m_synthesisCards[i].m_dbTacCard = null;
			}
		}
		else
		{
			// Level 1 uses three fragments instead of cards.
			m_dbUserInfo.m_tacticalCardFragCnt -= 3;
		}

		// Refreshes the card list for the current level, so it shows counts after synthesis.
		UpdateTacCard(m_curTacCardLevel, m_guiTacCardList);
	}
	
	KMsgHandler1<int> m_msgOnViewCardProperty;
	/// <summary>
	/// The index refers to m_guiTacCardList as last filled by UpdateTacCard.
	/// </summary>
	void OnViewCardProperty(int _idx)
	{
		KDBTacticalCard dbTacCard = m_guiTacCardList[_idx].m_dbTacCard;
		ShowCardProperty(m_cardDescLabel, dbTacCard);
	}
	
	/// <summary>
	/// Fills a localized template. For most types, %1 is m_coef times 100 and %2 is m_validity.
	/// Stealth and intercept cards put m_validity in %1, and teleport and artillery cards use the
	/// template unchanged. A type not listed leaves the label as it was.
	/// </summary>
	void ShowCardProperty(UILabel _descLabel, KDBTacticalCard _dbTacCard)
	{
		switch (_dbTacCard.m_eCardType)
		{
			case KDBTacticalCard.ECardType.eReloadingCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eReloadingCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
			break;
			
			case KDBTacticalCard.ECardType.eAccuracyCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eAccuracyCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
			break;
			
			case KDBTacticalCard.ECardType.eSpeedCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eSpeedCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eDetectCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eDetectCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
				break;

			case KDBTacticalCard.ECardType.eRepairCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eRepairCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eStealthCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eStealthCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_validity).ToString());
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eInterceptCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eInterceptCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_validity).ToString());
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eCriticalStrikeCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eCriticalStrikeCardDesc");
					rawDesc = rawDesc.Replace("%1", (_dbTacCard.m_coef * 100).ToString());
					rawDesc = rawDesc.Replace("%2", _dbTacCard.m_validity.ToString());
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eTelesportCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eTelesportCardDesc");
					_descLabel.text = rawDesc;
			}
				break;
				
			case KDBTacticalCard.ECardType.eArtillerySupportCard:
			{
					string rawDesc = KLocalizeManager.GetLocalizeText("eArtillerySupportCardDesc");
					_descLabel.text = rawDesc;
			}
				break;
		}
	}
}
