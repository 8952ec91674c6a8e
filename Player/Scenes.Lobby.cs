// The lobby's screens (KEntryState) that the scenes would hold, first half: the profile panel, the
// garage (unit list, unit view with its mount slots and property tabs, the unit purchase panel), the
// promotion panel, the equipment panel, the store with its VIP page and its tactical-card page, and
// the inspector data they read (VIP table, permanent unit prices, the tactical-card catalogue).
// The button messages are the ones the game's code subscribes.
using UnityEngine;

public static partial class Scenes
{
	// Ammunition the store sells (server's ammo names) and the head tab each one is on.
	static readonly string[] s_storeAmmo = { "AP30", "HEAT120", "HEG155" };
	// Gold offers for real money: gold, price in dollars.
	static readonly int[] s_goldOffers = { 60, 300, 980 };
	static readonly float[] s_goldPrices = { 0.99f, 4.99f, 14.99f };
	// KDBUserInfo.m_dbVIPList: diamonds per level 0-5 (the server's data file has the same prices).
	static readonly int[] s_vipDiamonds = { 0, 30, 80, 150, 300, 500 };
	public const int HeadIconCount = 6;
	public const int PermanentUnitRatio = 10;

	static partial void BuildLobby(KGameManager _mgr)
	{
		KEntryState _entry = _mgr.m_entryState;

		// A unit bought for good costs ten times its price (the server asks the same).
		foreach (KInitUnitParam _unit in _mgr.m_dbUserInfo.m_initUnitList)
			_unit.m_costPermanent = _unit.m_costGold * PermanentUnitRatio;

		_mgr.m_dbUserInfo.m_dbVIPList = new KDBVip[s_vipDiamonds.Length];
		for (int i = 0; i != s_vipDiamonds.Length; ++i)
		{
			KDBVip _vip = new KDBVip();
			_vip.m_costDiamond = s_vipDiamonds[i];
			_vip.m_canSwitchFaction = i > 0;
			_vip.m_fastRespawnCnt = i >= 2 ? i * 2 : 0;
			_vip.m_teleportCnt = i >= 2 ? i - 1 : 0;
			_mgr.m_dbUserInfo.m_dbVIPList[i] = _vip;
		}

		Button(_entry.m_topPanel, "OpenProfiles", "OnOpenProfilesPanel");
		Button(_entry.m_topPanel, "OpenStore", "OnOpenStorePanel");
		BuildProfiles(_entry);
		BuildGarage(_mgr, _entry);
		BuildPromotion(_entry);

		s_panelSetUps["UnitPurchasePanel"] = SetUpUnitPurchase;
		s_panelSetUps["EquipmentPanel"] = SetUpEquipment;
		s_panelSetUps["1StorePanel"] = SetUpStore;
		BuildTacticalCards(_mgr);
	}

	/// <summary>
	/// The profile panel: head icons, the name and the passwords, hidden until opened.
	/// </summary>
	static void BuildProfiles(KEntryState _entry)
	{
		GameObject _panel = _entry.m_profilesPanel;
		foreach (Component _c in new Component[] { _entry.m_profileHeadIconSprite, _entry.m_selectHeadIcon, _entry.m_uiInput })
			_c.transform.parent = _panel.transform;
		foreach (GameObject _go in new GameObject[] { _entry.m_btnModifyAccount, _entry.m_modifyAccountFlag, _entry.m_renameGO, _entry.m_password1GO, _entry.m_password2GO })
			_go.transform.parent = _panel.transform;

		// The name is typed into m_uiInput, shown by m_renameLabel; the passwords likewise.
		_entry.m_renameLabel.transform.parent = _entry.m_uiInput.transform;
		_entry.m_uiInput.label = _entry.m_renameLabel;
		_entry.m_password1GO.AddComponent<UIInput>().label = _entry.m_password1Label;
		_entry.m_password1Label.transform.parent = _entry.m_password1GO.transform;
		_entry.m_password2GO.AddComponent<UIInput>().label = _entry.m_password2Label;
		_entry.m_password2Label.transform.parent = _entry.m_password2GO.transform;
		_entry.m_uiInput.gameObject.name = "NameInput";
		_entry.m_password1GO.name = "Password1";
		_entry.m_password2GO.name = "Password2";
		_entry.m_btnModifyAccount.name = "ModifyAccount";
		MakeButton(_entry.m_btnModifyAccount, "OnModifyAccount");

		_entry.m_guiIconItemGrp = new KGuiIconItem[HeadIconCount];
		GameObject _icons = Child(_panel, "HeadIcons");
		for (int i = 0; i != HeadIconCount; ++i)
		{
			GameObject _icon = Button1(_icons, "Icon" + (i + 1), "OnSelectHeadIcon", i + 1);
			_entry.m_guiIconItemGrp[i] = _icon.AddComponent<KGuiIconItem>();
			_entry.m_guiIconItemGrp[i].m_iconBK = _icon.AddComponent<UISprite>();
		}
		Button(_panel, "ChangeIcon", "OnChangeHeadIcon");
		Button(_panel, "Submit", "OnRenameUser");
		Refreshing(Button(_panel, "Close", "OnCloseProfilesPanel"));
		_panel.SetActive(false);
	}

	/// <summary>
	/// The unit list (factory page, one tab), the unit view with its twelve mount slots (six by rank,
	/// six to buy) over the property tabs (parameters, attributes, ammunition) and the way back.
	/// </summary>
	static void BuildGarage(KGameManager _mgr, KEntryState _entry)
	{
		// Both pages are on the bottom panel, which the other panels hide.
		_entry.m_uiFactoryTabMgr = Child(_entry.m_bottomPanel, "Factory").AddComponent<KGuiTabManager>();
		GameObject _units = Child(_entry.m_uiFactoryTabMgr.gameObject, "Units");
		foreach (KInitUnitParam _unit in _mgr.m_dbUserInfo.m_initUnitList)
		{
			// Each entry shows its lock: price, rank required or time left.
			GameObject _entryGO = Button1(_units, "Unit_" + _unit.m_unitName, "OnInspectVehicle", _unit.m_unitName);
			KGuiUnitLockItem _lock = _entryGO.AddComponent<KGuiUnitLockItem>();
			_lock.m_unitName = _unit.m_unitName;
			_lock.m_lockUIGO = Label(_entryGO, "Locked", "locked, gold:").gameObject;
			_lock.m_costGold = Label(_lock.m_lockUIGO, "Price", "");
			_lock.m_unlockByTimeGO = Label(_entryGO, "Rented", "rented, left:").gameObject;
			_lock.m_unlockTimerLabel = Label(_lock.m_unlockByTimeGO, "TimeLeft", "");
			_lock.m_requireGO = Label(_entryGO, "RankRequired", "rank required:").gameObject;
			_lock.m_rankLabel = Label(_lock.m_requireGO, "Rank", "");
			_lock.HideGuiLockItem();
		}
		_entry.m_defaultFactoryTab = Tab(_entry.m_uiFactoryTabMgr, "AllUnits", _units);

		_entry.m_uiUnitPropertyTabMgr = Child(_entry.m_bottomPanel, "UnitView").AddComponent<KGuiTabManager>();
		GameObject _view = _entry.m_uiUnitPropertyTabMgr.gameObject;
		Refreshing(Button(_view, "BackToUnits", "OnBackToUnitGrp"));
		KGuiCptSlotList _slotList = Child(_view, "Slots").AddComponent<KGuiCptSlotList>();
		_entry.m_guiCptSlotList = _slotList;
		_slotList.m_guiSlot = new KGuiSlot[12];
		for (int i = 0; i != _slotList.m_guiSlot.Length; ++i)
		{
			GameObject _go = Button1(_slotList.gameObject, "Slot" + (i + 1), "OnOpenEquipmentPanel", i);
			KGuiSlot _slot = _go.AddComponent<KGuiSlot>();
			_slot.m_eSlotType = i < 6 ? KGuiSlot.ESlotType.eRankSlot : KGuiSlot.ESlotType.ePaySlot;
			_slot.m_btnCollider = _go.GetComponent<BoxCollider>();
			_slot.m_spriteLock = "slotLocked";
			_slot.m_spriteUnlock = "slotOpen";
			_slot.m_slotSprite = _go.AddComponent<UISprite>();
			_slot.m_slotDescLabel = Label(_go, "Name", "");
			_slot.m_mountDescGO = Label(_go, "Mount", "mount").gameObject;
			_slot.m_rankDesc = Label(_go, "RankDesc", "requires");
			_slot.m_rankLabel = Label(_go, "Rank", "");
			_slot.m_rankSprite = Child(_go, "RankIcon").AddComponent<UISprite>();
			if (_slot.m_eSlotType == KGuiSlot.ESlotType.ePaySlot)
				_slot.m_buySlotBtn = Button1(_go, "BuySlot", "OnBuySlot", i + 1);
			_slotList.m_guiSlot[i] = _slot;
		}

		// The unit's values with their bonuses.
		KGuiUnitParamPanel _params = Child(_view, "Parameters").AddComponent<KGuiUnitParamPanel>();
		GameObject _p = _params.gameObject;
		_params.m_labelArmorRate = Label(_p, "ArmorBonus", "");
		_params.m_labelArmorValue = Label(_p, "Armor", "");
		_params.m_labelSpeedRate = Label(_p, "SpeedBonus", "");
		_params.m_labelSpeedValue = Label(_p, "Speed", "");
		_params.m_labelReloadRate = Label(_p, "ReloadBonus", "");
		_params.m_labelHitRate = Label(_p, "HitBonus", "");
		_params.m_labelDetectRate = Label(_p, "DetectBonus", "");
		_params.m_labelDetectValue = Label(_p, "Detect", "");
		_params.m_labelRepairRate = Label(_p, "RepairBonus", "");
		_params.m_labelRepairValue = Label(_p, "Repair", "");
		_params.m_labelLaserSightCpt = Label(_p, "LaserSight", "");
		_params.m_labelLaserInterceptorCpt = Label(_p, "LaserInterceptor", "");
		_params.m_labelPlasmaStealthCpt = Label(_p, "PlasmaStealth", "");
		_entry.m_guiUnitParamPanel = _params;

		// Its description, origin and star ratings.
		KGuiUnitAttrPanel _attrs = Child(_view, "Attributes").AddComponent<KGuiUnitAttrPanel>();
		GameObject _a = _attrs.gameObject;
		_attrs.m_unitDesc = Label(_a, "Description", "");
		_attrs.m_orignCountry = Label(_a, "Origin", "");
		_attrs.m_armorStar = Stars(_a, "Armor");
		_attrs.m_speedStar = Stars(_a, "Speed");
		_attrs.m_antiArmorStar = Stars(_a, "AntiArmor");
		_attrs.m_antiAir = Stars(_a, "AntiAir");
		_attrs.m_fireRangeStar = Stars(_a, "FireRange");
		_entry.m_guiUnitAttrPanel = _attrs;

		// The unit's ammunition, one row each, with a button to buy more in the store.
		_entry.m_guiAmmoList = Child(_view, "Ammunition").AddComponent<KGuiAmmoList>();
		_entry.m_guiAmmoList.m_guiUnitAmmoItemList = new KGuiUnitAmmoItem[3];
		for (int i = 0; i != _entry.m_guiAmmoList.m_guiUnitAmmoItemList.Length; ++i)
		{
			GameObject _row = Button1(_entry.m_guiAmmoList.gameObject, "Ammo" + i, "OnOpenStorePanelWithAmmoName", "");
			KGuiUnitAmmoItem _item = _row.AddComponent<KGuiUnitAmmoItem>();
			_item.m_btn = _row.GetComponent<UIButton>();
			_item.m_ammoNameParam = _row.GetComponent<KGuiString>();
			_item.m_bkIcon = _row.AddComponent<UISprite>();
			_item.m_ammoIcon = Child(_row, "Icon").AddComponent<UISprite>();
			_item.m_ammoNameLabel = Label(_row, "Name", "");
			_item.m_ammoCntLabel = Label(_row, "Count", "");
			_item.m_buyHintIcon = Child(_row, "BuyIcon").AddComponent<UISprite>();
			_item.m_buyHintText = Label(_row, "Buy", "buy more");
			_entry.m_guiAmmoList.m_guiUnitAmmoItemList[i] = _item;
		}

		// The parameters show first; the tab last chosen shows on the next unit.
		_entry.m_defaultUnitPropertyTab = Tab(_entry.m_uiUnitPropertyTabMgr, "ParametersTab", _p);
		_entry.m_uiUnitPropertyTabMgr.m_curTab = _entry.m_defaultUnitPropertyTab;
		Tab(_entry.m_uiUnitPropertyTabMgr, "AttributesTab", _a);
		Tab(_entry.m_uiUnitPropertyTabMgr, "AmmunitionTab", _entry.m_guiAmmoList.gameObject);
		_view.SetActive(false);
	}

	/// <summary>Five stars rating a unit's attribute (KGuiStarManager).</summary>
	static KGuiStarManager Stars(GameObject _parent, string _name)
	{
		KGuiStarManager _stars = Child(_parent, _name).AddComponent<KGuiStarManager>();
		_stars.m_fullStarSpriteName = "star_full";
		_stars.m_halfStarSpriteName = "star_half";
		_stars.m_emptyStarSpriteName = "star_empty";
		_stars.m_starSprites = new UISprite[5];
		for (int i = 0; i != _stars.m_starSprites.Length; ++i)
			_stars.m_starSprites[i] = Child(_stars.gameObject, "Star" + (i + 1)).AddComponent<UISprite>();
		return _stars;
	}

	/// <summary>
	/// The promotion panel the lobby shows after a rank-up in place of its other panels: what the new
	/// rank unlocks, the next rank's unlocks and back, and the button that brings the lobby back.
	/// </summary>
	static void BuildPromotion(KEntryState _entry)
	{
		GameObject _go = Child(_entry.m_ui, "PromotionPanel");
		KGuiPromotion _panel = _go.AddComponent<KGuiPromotion>();
		_panel.m_rankLabel = Label(_go, "Rank", "");
		_panel.m_rankIcon = Child(_go, "RankIcon").AddComponent<UISprite>();
		_panel.m_expLabel = Label(_go, "Exp", "");
		_panel.m_availableSlotsLabel = Label(_go, "Slots", "");
		_panel.m_unlockTechLabel = Label(_go, "Tech", "");
		_panel.m_researchDescLabel = Label(_go, "ResearchIn", "");
		_panel.m_unitLabel = Label(_go, "Unit", "");
		_panel.m_unitIcon = Child(_go, "UnitIcon").AddComponent<UISprite>();
		_panel.m_topLevelDesc = Label(_go, "TopRank", "highest rank").gameObject;
		_panel.m_viewNextBtn = Call(_go, "NextRank", _go, "ViewNextRankInfo");
		_panel.m_returnBtn = Call(_go, "Back", _go, "Return");
		Button(_go, "Close", "HideUpgradeRankUI");
		_entry.m_guiPromotion = _panel;
		_go.SetActive(false);
	}

	/// <summary>
	/// The rent/buy dialog: period tabs, buy (or recharge when the gold is short), close.
	/// </summary>
	static void SetUpUnitPurchase(GameObject _go)
	{
		KGuiUnitPurchasePanel _panel = _go.GetComponent<KGuiUnitPurchasePanel>();
		string[,] _periods = { { "7Days", "OnClick7Day" }, { "30Days", "OnClick30Day" }, { "90Days", "OnClick90Day" },
			{ "180Days", "OnClick180Day" }, { "360Days", "OnClick360Day" }, { "Forever", "OnClickPermanentBuy" } };
		for (int i = 0; i != _periods.GetLength(0); ++i)
			Button(_go, _periods[i, 0], _periods[i, 1]);
		_panel.m_btnPurchaseUnit = Button(_go, "Buy", "OnBuyUnit");
		_panel.m_btnRechargeGold = Button(_go, "Recharge", "OpenStoreWithGoldPage");
		Refreshing(Button(_go, "Close", "OnCloseUnitPurchasePanel"));
		_panel.m_guiUnitHandselAmmoList = new KGuiUnitHandselAmmoItem[3];
		for (int i = 0; i != _panel.m_guiUnitHandselAmmoList.Length; ++i)
		{
			KGuiUnitHandselAmmoItem _item = new KGuiUnitHandselAmmoItem();
			_item.m_ammoNameLabel = Label(_go, "BonusAmmo" + i, "");
			_item.m_handselCntLabel = Label(_go, "BonusCount" + i, "");
			_panel.m_guiUnitHandselAmmoList[i] = _item;
		}
	}

	/// <summary>
	/// One row per technology with its mount and unmount buttons and the state labels.
	/// </summary>
	static void SetUpEquipment(GameObject _go)
	{
		KGuiEquipmentPanel _panel = _go.GetComponent<KGuiEquipmentPanel>();
		// Hidden until a slot is clicked (the lobby opens it with SetGuiEquipmentPanel).
		_go.SetActive(false);
		_panel.m_guiEquipments = new KGuiEquipment[s_techNames.Length];
		for (int i = 0; i != s_techNames.Length; ++i)
		{
			string _name = s_techNames[i];
			KGuiEquipment _equip = Child(_go, "Tech_" + _name).AddComponent<KGuiEquipment>();
			GameObject _row = _equip.gameObject;
			_equip.m_equipName = _name;
			_equip.m_equipIcon = _row.AddComponent<UISprite>();
			_equip.m_equipIcon.spriteName = "tech_" + _name;
			_equip.m_equipLabel = Label(_row, "Name", _name);
			_equip.m_btnMount = Button1(_row, "Mount", "OnMountComponent", _name);
			_equip.m_btnUnmount = Button1(_row, "Unmount", "OnUnmountComponent", _name);
			_equip.m_requireLabel = Label(_row, "Require", "research required").gameObject;
			_equip.m_otherMountLabel = Label(_row, "OtherSlot", "mounted in another slot").gameObject;
			_equip.m_notMatchUnitLabel = Label(_row, "NotForUnit", "not for this unit").gameObject;
			_equip.m_okSprite = Label(_row, "On", "ON").gameObject;
			_equip.m_bonusLabel = Label(_row, "Bonus", "");
			foreach (GameObject _state in new GameObject[] { _equip.m_btnMount, _equip.m_btnUnmount, _equip.m_requireLabel, _equip.m_otherMountLabel, _equip.m_notMatchUnitLabel, _equip.m_okSprite })
				_state.SetActive(false);
			_panel.m_guiEquipments[i] = _equip;
		}
		Refreshing(Button(_go, "Close", "OnCloseEquipmentPanel"));
	}

	/// <summary>
	/// The store: head tabs (gold, misc, ammunition) over their pages, and the VIP page.
	/// </summary>
	static void SetUpStore(GameObject _go)
	{
		KGuiStore _store = _go.GetComponent<KGuiStore>();
		_store.m_storeUI = Child(_go, "Store");
		_store.m_vipUI = Child(_go, "Vip");
		GameObject _ui = _store.m_storeUI;
		Refreshing(Button(_ui, "Close", "OnCloseStorePanel"));
		_store.m_hudText = Child(_go, "StoreHint").AddComponent<HUDText>();
		_store.m_oreCntLabel = Label(_ui, "Ore", "");
		_store.m_vipSprite = Child(_ui, "VipLevel").AddComponent<UISprite>();
		_store.m_enableVIPGO = Call(_ui, "EnableVIP", _go, "InitGuiStoreWithVIPPage");
		_store.m_upgradeVIPGO = Call(_ui, "UpgradeVIP", _go, "InitGuiStoreWithVIPPage");

		// Head tabs; an ammunition entry names the tab it is on (m_tabIdx).
		_store.m_headTabMgr = Child(_ui, "HeadTabs").AddComponent<KGuiTabManager>();
		string[] _tabs = { "Gold", "Misc", "Ammo", "Cards" };
		_store.m_headBtnList = new KGuiTab[_tabs.Length];
		GameObject[] _pages = new GameObject[_tabs.Length];
		for (int i = 0; i != _tabs.Length; ++i)
		{
			_pages[i] = Child(_ui, _tabs[i] + "Page");
			GameObject _tabGO = Child(_store.m_headTabMgr.gameObject, "Tab_" + _tabs[i]);
			_tabGO.AddComponent<BoxCollider>();
			_tabGO.AddComponent<UIButton>();
			KGuiTab _tab = _tabGO.AddComponent<KGuiTab>();
			_tab.m_tabMgr = _store.m_headTabMgr;
			_tab.m_activeGOList = new GameObject[] { _pages[i] };
			_store.m_headBtnList[i] = _tab;
		}

		// Gold for real money.
		_store.m_guiBuyGoldItemList = new KGuiBuyGoldItem[s_goldOffers.Length];
		for (int i = 0; i != s_goldOffers.Length; ++i)
		{
			GameObject _offer = Button1(_pages[0], "Gold" + (i + 1), "OnPurchaseGold", i);
			KGuiBuyGoldItem _item = _offer.AddComponent<KGuiBuyGoldItem>();
			_item.m_goldCountLabel = Label(_offer, "Gold", "+" + s_goldOffers[i]);
			_item.m_priceLabel = Label(_offer, "Price", "$" + s_goldPrices[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
			_item.m_dollar = s_goldPrices[i];
			_item.m_btn = _offer.GetComponent<UIButton>();
			_store.m_guiBuyGoldItemList[i] = _item;
		}

		// Ore for gold, single-player tickets, double-exp cards: one frame with a slider each.
		GameObject _misc = _pages[1];
		Button(_misc, "SelectOre", "OnSelectOreItem");
		Button(_misc, "SelectSpCard", "OnSelectSpCardItem");
		Button(_misc, "SelectExp2", "OnSelectExp2Item");
		_store.m_spCardCntLabel = Label(_misc, "SpCards", "");
		_store.m_exp2CntLabel = Label(_misc, "Exp2Cards", "");
		_store.m_miscFrameGO = Child(_misc, "Frame");
		_store.m_itemCntLabel = Label(_store.m_miscFrameGO, "Get", "");
		_store.m_costGoldLabel = Label(_store.m_miscFrameGO, "Cost", "");
		_store.m_oreItemGO = Child(_store.m_miscFrameGO, "OreItem");
		_store.m_buyOreSlider = Slider(_store.m_oreItemGO, "Amount", _go, "OnOreSliderChange");
		Button(_store.m_oreItemGO, "BuyOre", "OnRequestBuyOreItem");
		_store.m_spCardItemGO = Child(_store.m_miscFrameGO, "SpCardItem");
		_store.m_buySpCardSlider = Slider(_store.m_spCardItemGO, "Amount", _go, "OnSpCardSliderChange");
		Button(_store.m_spCardItemGO, "BuySpCard", "OnRequestBuySpCardItem");
		_store.m_exp2ItemGO = Child(_store.m_miscFrameGO, "Exp2Item");
		_store.m_buyExp2Slider = Slider(_store.m_exp2ItemGO, "Amount", _go, "OnExp2SliderChange");
		Button(_store.m_exp2ItemGO, "BuyExp2", "OnRequestBuyExp2Item");
		_store.m_miscFrameGO.SetActive(false);

		// Ammunition for ore.
		GameObject _ammo = _pages[2];
		_store.m_guiBuyAmmoItemList = new KGuiBuyAmmoItem[s_storeAmmo.Length];
		for (int i = 0; i != s_storeAmmo.Length; ++i)
		{
			GameObject _row = Button1(_ammo, "Ammo_" + s_storeAmmo[i], "OnSelectAmmoItem", s_storeAmmo[i]);
			KGuiBuyAmmoItem _item = _row.AddComponent<KGuiBuyAmmoItem>();
			_item.m_ammoName = s_storeAmmo[i];
			_item.m_tabIdx = 2;
			_item.m_labelQuantity = Label(_row, "Have", "");
			_item.m_labelUnitPrice = Label(_row, "UnitPrice", "");
			_item.m_ammoInfo = Child(_row, "Selected");
			_item.m_ammoInfo.SetActive(false);
			_store.m_guiBuyAmmoItemList[i] = _item;
		}
		_store.m_ammoInfoGO = Child(_ammo, "AmmoInfo");
		_store.m_damageLabel = Label(_store.m_ammoInfoGO, "Damage", "");
		_store.m_buyAmmoCntLabel = Label(_store.m_ammoInfoGO, "Get", "");
		_store.m_oreConsumeCntLabel = Label(_store.m_ammoInfoGO, "Cost", "");
		_store.m_ammoCountSlider = Slider(_store.m_ammoInfoGO, "Amount", _go, "OnSliderChange");
		_store.m_buyBtnGO = Button(_store.m_ammoInfoGO, "BuyAmmo", "OnBuyAmmoItem");
		_store.m_ammoInfoGO.SetActive(false);
		SetUpTacticalCards(_store, _go, _pages[3]);
		foreach (GameObject _page in _pages)
			_page.SetActive(false);

		// The VIP page.
		GameObject _vipUI = _store.m_vipUI;
		KGuiVipPanel _vipPanel = _vipUI.AddComponent<KGuiVipPanel>();
		_vipPanel.m_vipSprite = Child(_vipUI, "VipLevel").AddComponent<UISprite>();
		_vipPanel.m_noVIPGO = Label(_vipUI, "NoVip", "no VIP").gameObject;
		_vipPanel.m_validClockLabel = Label(_vipUI, "ValidFor", "");
		_vipPanel.m_diamondLabel = Label(_vipUI, "Diamonds", "");
		_vipPanel.m_upgradeBtnList = new GameObject[s_vipDiamonds.Length - 1];
		for (int i = 0; i != _vipPanel.m_upgradeBtnList.Length; ++i)
			_vipPanel.m_upgradeBtnList[i] = Button1(_vipUI, "BuyVIP" + (i + 1), "OnBuyVIP", i + 1);
		Call(_vipUI, "Back", _go, "InitGuiStore");
		Refreshing(Button(_vipUI, "Close", "OnCloseStorePanel"));
		_vipUI.SetActive(false);
	}

	// The tactical-card catalogue (KDBTacticalCard children of the KDBUserInfo object, which its Awake
	// indexes by type and level): the card types of each level 1-4. A card's boost (m_coef) and its
	// duration in seconds (m_validity) grow with the level; only the card descriptions read them.
	static readonly KDBTacticalCard.ECardType[][] s_tacCards = {
		new KDBTacticalCard.ECardType[] { KDBTacticalCard.ECardType.eReloadingCard, KDBTacticalCard.ECardType.eAccuracyCard, KDBTacticalCard.ECardType.eSpeedCard, KDBTacticalCard.ECardType.eDetectCard },
		new KDBTacticalCard.ECardType[] { KDBTacticalCard.ECardType.eReloadingCard, KDBTacticalCard.ECardType.eAccuracyCard, KDBTacticalCard.ECardType.eRepairCard, KDBTacticalCard.ECardType.eStealthCard },
		new KDBTacticalCard.ECardType[] { KDBTacticalCard.ECardType.eRepairCard, KDBTacticalCard.ECardType.eInterceptCard, KDBTacticalCard.ECardType.eCriticalStrikeCard },
		new KDBTacticalCard.ECardType[] { KDBTacticalCard.ECardType.eCriticalStrikeCard, KDBTacticalCard.ECardType.eTelesportCard, KDBTacticalCard.ECardType.eArtillerySupportCard },
	};
	// KDBUserInfo.m_tacticalCardFragCnt: no reply or purchase sets it, so the fragments a player
	// starts with are the scene's value: enough for three one-star cards.
	public const int TacticalCardFragments = 10;
	// Rows of the card lists (the most card types of one level).
	const int TacCardRows = 4;

	/// <summary>The card catalogue under the game root, which carries KDBUserInfo.</summary>
	static void BuildTacticalCards(KGameManager _mgr)
	{
		_mgr.m_dbUserInfo.m_tacticalCardFragCnt = TacticalCardFragments;
		GameObject _cards = Child(_mgr.gameObject, "TacticalCards");
		for (int _level = 1; _level <= s_tacCards.Length; ++_level)
		{
			foreach (KDBTacticalCard.ECardType _type in s_tacCards[_level - 1])
			{
				KDBTacticalCard _card = Child(_cards, _type.ToString() + _level).AddComponent<KDBTacticalCard>();
				_card.m_eCardType = _type;
				_card.m_cardLevel = _level;
				_card.m_coef = 0.05f * _level;
				_card.m_validity = 30 * _level;
			}
		}
	}

	/// <summary>
	/// The store's tactical-card page: the fragment and star tabs over the fragment count and the
	/// card list with its description; the synthesis screen (three input slots, the combine slot,
	/// the result) and the card picker it opens for a slot, both beside the store page.
	/// </summary>
	static void SetUpTacticalCards(KGuiStore _store, GameObject _go, GameObject _page)
	{
		_store.m_tacticalCardUI = _page;
		_store.m_tacBtnTabMgr = Child(_page, "CardTabs").AddComponent<KGuiTabManager>();
		GameObject _fragPage = Child(_page, "Fragments");
		_store.m_tacCardFragCntLabel = Label(_fragPage, "Count", "");
		GameObject _list = Child(_page, "CardList");
		_store.m_tacticalCardScrollUI = _list;
		string[,] _tabs = { { "Fragments", "OnClickTacCardFrag" }, { "Star1", "OnClickTacCardStar1" }, { "Star2", "OnClickTacCardStar2" },
			{ "Star3", "OnClickTacCardStar3" }, { "Star4", "OnClickTacCardStar4" } };
		_store.m_tacBtnTabGrp = new KGuiTab[_tabs.GetLength(0)];
		for (int i = 0; i != _tabs.GetLength(0); ++i)
		{
			KGuiTab _tab = Call(_store.m_tacBtnTabMgr.gameObject, "Tab_" + _tabs[i, 0], _go, _tabs[i, 1]).AddComponent<KGuiTab>();
			_tab.m_tabMgr = _store.m_tacBtnTabMgr;
			_tab.m_activeGOList = new GameObject[] { i == 0 ? _fragPage : _list };
			_store.m_tacBtnTabGrp[i] = _tab;
		}
		_store.m_synthesisStarIcon = Child(_list, "Stars").AddComponent<UISprite>();
		_store.m_guiTacCardList = CardRows(_list, "OnViewCardProperty");
		_store.m_cardDescLabel = Label(_list, "Description", "");
		Call(_list, "Synthesise", _go, "OnOpenSynthesisPanel");
		_fragPage.SetActive(false);
		_list.SetActive(false);

		GameObject _synthesis = Child(_go, "Synthesis");
		_store.m_synthesisUI = _synthesis;
		_store.m_synthesisAnim = _synthesis.AddComponent<Animation>();
		_store.m_synthesisDescLabel = Label(_synthesis, "Description", "");
		_store.m_synthesisCards = new KGuiSynthesisItem[5];
		for (int i = 0; i != _store.m_synthesisCards.Length; ++i)
		{
			// Three inputs (a click picks a card), the combine slot, the result.
			GameObject _slot = i < 3 ? Button1(_synthesis, "Input" + (i + 1), "OnOpenSelectCardPanel", i)
				: i == 3 ? Call(_synthesis, "Combine", _go, "OnSynthesisCard") : Child(_synthesis, "Result");
			KGuiSynthesisItem _item = _slot.AddComponent<KGuiSynthesisItem>();
			_item.m_cardBK = _slot.AddComponent<UISprite>();
			_item.m_cardNameLabel = Label(_slot, "Name", "");
			_store.m_synthesisCards[i] = _item;
		}
		Call(_synthesis, "Close", _go, "OnCloseSynthesisUI");
		_synthesis.SetActive(false);

		GameObject _select = Child(_go, "SelectCard");
		_store.m_selectCardUI = _select;
		GameObject _selFrags = Child(_select, "Fragments");
		_store.m_selTacCardFragCntLabel = Label(_selFrags, "Count", "");
		GameObject _selCards = Child(_select, "Cards");
		_store.m_selTacCardGrp = new GameObject[] { _selFrags, _selCards };
		_store.m_guiSelTacCardList = CardRows(_selCards, "OnClickCard");
		_store.m_curSelCardDescLabel = Label(_selCards, "Description", "");
		Call(_select, "Select", _go, "OnSelectCard");
		Call(_select, "Close", _go, "OnCloseSelectCardPanel");
		_select.SetActive(false);
	}

	/// <summary>Card rows sending _msg with their index: name, count left, star background.</summary>
	static KGuiTacCardItem[] CardRows(GameObject _parent, string _msg)
	{
		KGuiTacCardItem[] _rows = new KGuiTacCardItem[TacCardRows];
		for (int i = 0; i != _rows.Length; ++i)
		{
			GameObject _row = Button1(_parent, "Card" + (i + 1), _msg, i);
			KGuiTacCardItem _item = _row.AddComponent<KGuiTacCardItem>();
			_item.m_bk = _row.AddComponent<UISprite>();
			_item.m_cardNameLabel = Label(_row, "Name", "");
			_item.m_amountLabel = Label(_row, "Count", "");
			_row.SetActive(false);
			_rows[i] = _item;
		}
		return _rows;
	}

	/// <summary>Makes an existing object a button sending _msg.</summary>
	static void MakeButton(GameObject _go, string _msg)
	{
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		_go.AddComponent<KGuiEvent>().m_msgOnClick = _msg;
	}

	/// <summary>A slider reporting its value to _receiver's _function (NGUI's UISlider event).</summary>
	static UISlider Slider(GameObject _parent, string _name, GameObject _receiver, string _function)
	{
		UISlider _slider = Child(_parent, _name).AddComponent<UISlider>();
		_slider.eventReceiver = _receiver;
		_slider.functionName = _function;
		return _slider;
	}
}
