// What the game's absent scenes would hold, built with the game's own classes. Only the values that
// matter are set here (which states, which panels, which buttons send which message, the settings);
// the engine stand-in fills every other serialized field the way a saved scene holds it, and makes up
// the interface's views that the scenes wire (Wires).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string Boot = "boot";

	// Notices the scenes emit through KInitScene when they start; the game states listen for them.
	public const string MainSceneLoaded = "OnMainSceneLoaded";
	public const string ConstructionSceneLoaded = "OnConstructionSceneLoaded";

	// The unit table (inspector data of KDBUserInfo.m_initUnitList); the game server stand-in's
	// data file uses the same ids.
	static readonly string[,] s_units = {
		// id, name, cost in gold, rank required, unit type
		{ "1", "BadBoy", "0", "0", "eAssultUnit" },
		{ "2", "Cannon", "0", "0", "eArtilleryUnit" },
		{ "3", "FieldHQ", "0", "0", "eUnsortUnit" },
		{ "4", "Hornet", "300", "2", "eAircraftUnit" },
	};

	// The technologies (their names are the server's tech names), as the research and equipment
	// panels list them.
	static readonly string[] s_techNames = { "ESA", "CA", "DUA", "EMRA", "AL", "AR", "AF", "AS", "AE", "MS" };

	static readonly string[] s_maps = { "Map01", "Map02" };

	// The settings of the game being built (the link buttons' addresses).
	static PlayerSettings s_settings;

	public static void Register(PlayerSettings _settings)
	{
		Engine.SceneWires = Wires;
		Engine.RegisterScene(Boot, () => {
			new GameObject("Loading").AddComponent<KLoadLoginScene>();
		});
		Engine.RegisterScene("0loginScene", () => BuildLogin(_settings));
		Engine.RegisterScene("1mainScene", () => Notice(MainSceneLoaded));
		Engine.RegisterScene("2construction", () => Notice(ConstructionSceneLoaded));
		Engine.RegisterScene("3sceneTutorial", () => { Notice("InitCombatScene"); Notice("InitTutorialCombatLogic"); });
		Engine.RegisterScene("Empty", () => { });
		foreach (string _map in s_maps)
			Engine.RegisterScene(_map, () => Notice("InitCombatScene"));
	}

	/// <summary>The scenes wire their interface: a state's, view's or widget's references to objects,
	/// engine parts, widgets and KGui views. The world's references (units, buildings, players, cameras,
	/// services) are empty unless set here or by the game.</summary>
	static bool Wires(Component _owner, System.Type _type)
	{
		return IsInterface(_owner.GetType()) && (Engine.IsStub(_type) || _type.Name.StartsWith("KGui"));
	}

	static bool IsInterface(System.Type _type)
	{
		return Engine.IsStub(_type) || _type.Name.StartsWith("KGui") || typeof(KGameState).IsAssignableFrom(_type)
			|| _type == typeof(KHintService) || _type == typeof(KServerItem) || _type == typeof(KLoadLoginScene)
			|| _type == typeof(KLocalizeManager);
	}

	static void Notice(string _msg)
	{
		new GameObject("InitScene").AddComponent<KInitScene>().m_initMsg = _msg;
	}

	static void BuildLogin(PlayerSettings _settings)
	{
		s_settings = _settings;
		KLocalizeManager _localize = new GameObject("LocalizeManager").AddComponent<KLocalizeManager>();
		_localize.m_langID_CN = "CN";
		_localize.m_langID_EN = "EN";
		_localize.m_eLanguage = _settings.m_language == "CN" ? KLocalizeManager.ELanguage.eChinese : KLocalizeManager.ELanguage.eEnglish;

		// Kept with the game across scene loads; created first so its Awake runs before KGameManager's.
		GameObject _root = new GameObject("Game");
		_localize.transform.parent = _root.transform;
		new GameObject("UICamera").AddComponent<UICamera>().transform.parent = _root.transform;
		KGameManager _mgr = _root.AddComponent<KGameManager>();

		_mgr.m_platform = _root.AddComponent<KPlatform>();
		_mgr.m_platform.m_ePlatform = KPlatform.EPlatform.ePC;
		_mgr.m_platform.m_defaultIP = _settings.m_serverIP;
		_mgr.m_platform.m_defaultPort = _settings.m_serverPort;
		_mgr.m_platform.m_updateURL = _settings.m_infoURL;
		_mgr.m_platform.m_version = 1;

		_mgr.m_dbUserInfo = _root.AddComponent<KDBUserInfo>();
		_mgr.m_dbUserInfo.m_initUnitList = new List<KInitUnitParam>();
		GameObject _unitTable = Child(_root, "UnitTable");
		for (int i = 0; i != s_units.GetLength(0); ++i)
		{
			KInitUnitParam _unit = Child(_unitTable, s_units[i, 1]).AddComponent<KInitUnitParam>();
			_unit.m_unitID = s_units[i, 0];
			_unit.m_unitName = s_units[i, 1];
			_unit.m_costGold = int.Parse(s_units[i, 2]);
			_unit.m_requireRankLevel = int.Parse(s_units[i, 3]);
			_unit.m_eUnitType = (KInitUnitParam.EUnitType)System.Enum.Parse(typeof(KInitUnitParam.EUnitType), s_units[i, 4]);
			_unit.m_health = 100;
			_unit.m_speed = 5;
			_unit.m_detectRange = 30;
			_unit.m_unitDesc = "eUnitDesc_" + _unit.m_unitName;
			_unit.m_originCountry = "eCountry_Local";
			_unit.m_prefab = Engine.Prefab(() => new GameObject(_unit.m_unitName));
			_mgr.m_dbUserInfo.m_initUnitList.Add(_unit);
		}

		_mgr.m_dbUserInfo.m_dbBuildingPrefab = Engine.Prefab(() => new GameObject("DBBuilding").AddComponent<KDBBuilding>().gameObject);
		_mgr.m_dbUserInfo.m_dbBuildingGrp = Child(_root, "DBBuildings").transform;

		Child(_root, "NetworkService").AddComponent<KNetworkService>();
		_mgr.m_hintService = BuildHintService(_root);

		Engine.Build(() => {
			_mgr.m_loginState = BuildLoginState(State<KLoginState>(_root, "LoginState", KGameState.EGameState.eLoginState, MainSceneLoaded));
			_mgr.m_entryState = State<KEntryState>(_root, "EntryState", KGameState.EGameState.eEntryState, ConstructionSceneLoaded);
			_mgr.m_constructState = State<KConstructState>(_root, "ConstructState", KGameState.EGameState.eConstructState, MainSceneLoaded);
			_mgr.m_combatState = State<KCombatState>(_root, "CombatState", KGameState.EGameState.eCombatState, MainSceneLoaded);
		});
		foreach (KGameState _state in new KGameState[] { _mgr.m_loginState, _mgr.m_entryState, _mgr.m_constructState, _mgr.m_combatState })
			Tidy(_state.gameObject, _state.m_ui, false);

		_mgr.m_entryState.m_mapList = new KMapItem[s_maps.Length];
		for (int i = 0; i != s_maps.Length; ++i)
		{
			_mgr.m_entryState.m_mapList[i] = new KMapItem();
			_mgr.m_entryState.m_mapList[i].m_mapID = s_maps[i];
			_mgr.m_entryState.m_mapList[i].m_mapName = s_maps[i];
		}

		// The lobby's gift pack shows its attachments in four slots.
		KGuiGiftPanel _giftPanel = _mgr.m_entryState.m_guiGiftPanel;
		_giftPanel.m_guiGiftItemList = new KGuiGiftItem[4];
		for (int i = 0; i != _giftPanel.m_guiGiftItemList.Length; ++i)
			_giftPanel.m_guiGiftItemList[i] = Child(_giftPanel.gameObject, "Gift" + i).AddComponent<KGuiGiftItem>();
		// The friend list's rows.
		s_panelSetUps["RelationPanel"] = _go => {
			KGuiRelationPanel _relation = _go.GetComponent<KGuiRelationPanel>();
			_relation.m_personItemPrefab = Engine.Prefab(() => {
				GameObject _item = new GameObject("PersonItem");
				_item.AddComponent<KGuiPersonItem>();
				return _item;
			});
		};

		BuildLobby(_mgr);
		BuildLobbyTopBar(_mgr);
		BuildSocial(_mgr);
		BuildConstruction(_mgr);
		BuildCombat(_mgr);
		BuildRooms(_mgr);
		BuildTutorial(_mgr);

		GameObject _uiRoot = Child(_root, "UI");
		List<KGuiPrefab> _guiPrefabs = new List<KGuiPrefab>();
		foreach (KeyValuePair<string, System.Type> _panel in s_panels)
		{
			KGuiPrefab _row = new KGuiPrefab();
			string _name = _panel.Key;
			System.Type _type = _panel.Value;
			_row.m_prefab = Engine.Prefab(() => {
				GameObject _go = new GameObject(_name);
				Component _component = null;
				Engine.Build(() => {
					_component = _go.AddComponent(_type);
					System.Action<GameObject> _setUp;
					if (s_panelSetUps.TryGetValue(_name, out _setUp))
						_setUp(_go);
				});
				System.Reflection.FieldInfo _uiField = _type.GetField("m_uiGO");
				if (_uiField != null)
					Tidy(_go, (GameObject)_uiField.GetValue(_component), false);
				if (System.Array.IndexOf(s_hiddenPanels, _name) >= 0)
					_go.SetActive(false);
				return _go;
			});
			Transform _parent;
			_row.m_parentTrans = s_panelParents.TryGetValue(_name, out _parent) ? _parent : _uiRoot.transform;
			_guiPrefabs.Add(_row);
		}
		_mgr.m_guiPrefabList = _guiPrefabs.ToArray();

		_mgr.m_gameStateList = new KGameState[] { _mgr.m_loginState, _mgr.m_entryState, _mgr.m_constructState, _mgr.m_combatState };
		_mgr.m_actGameState = _mgr.m_loginState;
	}

	// The parts of the scenes that belong to each part of the game, in their own files
	// (Scenes.<Part>.cs): the state's screen objects and what their panels hold. Each may add a
	// set-up for a GUI prefab to s_panelSetUps; it runs on the new panel before the engine fills the
	// rest of its fields.
	static partial void BuildLobby(KGameManager _mgr);
	static partial void BuildLobbyTopBar(KGameManager _mgr);
	static partial void BuildSocial(KGameManager _mgr);
	static partial void BuildConstruction(KGameManager _mgr);
	static partial void BuildCombat(KGameManager _mgr);
	static partial void BuildRooms(KGameManager _mgr);
	static partial void BuildTutorial(KGameManager _mgr);
	static readonly Dictionary<string, System.Action<GameObject>> s_panelSetUps = new Dictionary<string, System.Action<GameObject>>();
	// A GUI prefab's parent other than the shared UI root (a state's UI: the panel goes with the state).
	static readonly Dictionary<string, Transform> s_panelParents = new Dictionary<string, Transform>();

	static readonly KeyValuePair<string, System.Type>[] s_panels = {
		Panel<KGuiTutorialPanel>("CombatTutorialPanel"), Panel<KGuiTutorialPanel>("FirstBattleTutorialPanel"),
		Panel<KGuiTutorialPanel>("ConstructTutorialPanel"), Panel<KGuiTutorialPanel>("EntryTutorialPanel"),
		Panel<KGuiStore>("1StorePanel"), Panel<KGuiCombatUser>("UI_Combat_User"), Panel<KGuiRecordManager>("UI_Record"),
		Panel<KGuiStatementPanel>("UI_StatementPanel"), Panel<KGuiLeaderboardPanel>("Leaderboard"), Panel<KGuiHelp>("HelpPanel"),
		Panel<KGuiMailPanel>("MailPanel"), Panel<KGuiUnitPurchasePanel>("UnitPurchasePanel"), Panel<KGuiPlayerSetting>("PlayerSetting"),
		Panel<KGuiBuildingInfoPanel>("BuildingInfoPanel"), Panel<KGuiBuildingUpgradePanel>("BuildingUpgradePanel"),
		Panel<KGuiBuildingResearchPanel>("BuildingResearchPanel"), Panel<KGuiBuildingProductionPanel>("BuildingProductionPanel"),
		Panel<KGuiBuildingPanel>("BuildingPanel"), Panel<KGuiEquipmentPanel>("EquipmentPanel"), Panel<KGuiRelationPanel>("RelationPanel"),
		Panel<KGuiWorldChatPanel>("WorldChatPanel"), Panel<KGuiTaskPanel>("TaskPanel"), Panel<KGuiLotteryPanel>("LotteryPanel"),
		Panel<KGuiMultiPlayerPanel>("MultiPlayerPanel"), Panel<KGuiFriendCombatPanel>("FriendCombatPanel"), Panel<KGuiLegionPanel>("LegionPanel"),
	};

	// Panels saved hidden: the game shows them itself (gameObject.SetActive(true)) when they are used.
	static readonly string[] s_hiddenPanels = { "UI_Combat_User", "1StorePanel", "BuildingResearchPanel", "BuildingProductionPanel" };

	static KeyValuePair<string, System.Type> Panel<T>(string _name)
	{
		return new KeyValuePair<string, System.Type>(_name, typeof(T));
	}

	static T State<T>(GameObject _root, string _name, KGameState.EGameState _eState, string _sceneMsg) where T : KGameState
	{
		T _state = Child(_root, _name).AddComponent<T>();
		_state.enabled = false;
		_state.m_eGameState = _eState;
		_state.m_onTargetSceneLoadedMsg = _sceneMsg;
		_state.m_ui = Child(_state.gameObject, "UI");
		return _state;
	}

	static KLoginState BuildLoginState(KLoginState _state)
	{
		GameObject _ui = _state.m_ui;

		_state.m_centerPanel = Child(_ui, "CenterPanel");
		_state.m_curLoginName = Label(_state.m_centerPanel, "Account", "");
		_state.m_loginBtn1 = Button(_state.m_centerPanel, "Login", "OnEnterEntry").GetComponent<UIButton>();
		Button(_state.m_centerPanel, "ChangeAccount", "OnOpenAccountPanel");

		_state.m_bottomLeftPanel = Child(_ui, "BottomLeftPanel");
		_state.m_serverListBtn = Button(_state.m_bottomLeftPanel, "ServerList", "OnOpenServerPanel");
		_state.m_serverListBtnLabels = new UILabel[] { Label(_state.m_serverListBtn, "Label", "") };
		_state.m_versionLabel = Label(_state.m_bottomLeftPanel, "Version", "");

		_state.m_bottomPanel = Child(_ui, "BottomPanel");
		Button(_state.m_bottomPanel, "Offline", "OnOpenOfflineGamePanel");
		Button(_state.m_bottomPanel, "Quit", "QuitGame");
		// The game's forum, the button of the current language.
		KLocalizeSelect _website = Child(_state.m_bottomPanel, "Website").AddComponent<KLocalizeSelect>();
		_state.m_officalWebsiteCN = _website.m_goCN = Button1(_website.gameObject, "CN", "OpenGameBBS", s_settings.m_bbsURL_CN);
		_state.m_officalWebsiteEN = _website.m_goEN = Button1(_website.gameObject, "EN", "OpenGameBBS", s_settings.m_bbsURL_EN);

		_state.m_changeAccountPanel = Child(_ui, "AccountPanel");
		_state.m_guiAccountPopupList = Child(_state.m_changeAccountPanel, "Accounts").AddComponent<KGuiEditPopupList>();
		_state.m_guiAccountPopupList.m_popupList = _state.m_guiAccountPopupList.gameObject.AddComponent<UIPopupList>();
		_state.m_guiAccountPopupList.m_popupList.eventReceiver = _state.m_guiAccountPopupList.gameObject;
		_state.m_guiAccountPopupList.m_popupList.functionName = "OnSelectItem";
		_state.m_guiAccountPopupList.m_input = Input(_state.m_changeAccountPanel, "Name", out _state.m_userName);
		Input(_state.m_changeAccountPanel, "Password", out _state.m_userPassword);
		_state.m_loginBtn2 = Button(_state.m_changeAccountPanel, "Submit", "OnSubmitAccount").GetComponent<UIButton>();
		Button(_state.m_changeAccountPanel, "Back", "OnCloseAccountPanel");

		_state.m_serverPanel = Child(_ui, "ServerPanel");
		_state.m_serverParentTrans = Child(_state.m_serverPanel, "Servers").transform;
		Button(_state.m_serverPanel, "Close", "OnCloseServerPanel");
		_state.m_serverItemPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("ServerItem");
			KServerItem _item = _go.AddComponent<KServerItem>();
			_item.m_idx = _go.AddComponent<KGuiInt>();
			_go.AddComponent<KGuiEvent1>().m_msgOnClick = "OnSelectServer";
			_item.m_serverNameLabel = Label(_go, "Name", "");
			_item.m_bk = Child(_go, "Background").AddComponent<UISprite>();
			return _go;
		});

		_state.m_startInfoPanel = Child(_ui, "StartInfoPanel");
		_state.m_startInfoLabel = Label(_state.m_startInfoPanel, "Text", "");
		_state.m_visitWebsiteBtn = Call(_state.m_startInfoPanel, "VisitWebsite", _state.gameObject, "OpenStartInfoURL");
		Call(_state.m_startInfoPanel, "Close", _state.gameObject, "OnCloseStartInfoPanel");

		_state.m_offlineGamePanel = Child(_ui, "OfflineGamePanel");
		_state.m_offlineExpLabel = Label(_state.m_offlineGamePanel, "Exp", "");
		_state.m_offlineGameDifficultyLabel = Label(_state.m_offlineGamePanel, "Difficulty", "");
		Button(_state.m_offlineGamePanel, "Start", "StartOfflineGame");
		Button(_state.m_offlineGamePanel, "Back", "OnCloseOfflineGamePanel");

		_state.m_upgradePanel = Child(_ui, "UpgradePanel");
		Call(_state.m_upgradePanel, "Download", _state.gameObject, "OpenUpdateURL");
		Call(_state.m_upgradePanel, "Close", _state.gameObject, "CloseUpgradePanel");
		_state.m_upgradePanel.SetActive(false);
		_state.m_serverPanel.SetActive(false);
		return _state;
	}

	static KHintService BuildHintService(GameObject _root)
	{
		KHintService _hint = Child(_root, "HintService").AddComponent<KHintService>();
		GameObject _go = _hint.gameObject;
		_hint.m_hint = Child(_go, "Hint");
		_hint.m_hintLabel = Label(_hint.m_hint, "Text", "");
		Button(_hint.m_hint, "Close", "OnCloseHint");
		_hint.m_hintBusy = Child(_go, "Busy");
		_hint.m_busyLabel = Label(_hint.m_hintBusy, "Text", "");
		_hint.m_hintError = Child(_go, "Error");
		_hint.m_errorLabel = Label(_hint.m_hintError, "Text", "");
		Button(_hint.m_hintError, "Close", "OnCloseHintError");
		_hint.m_hintQuestion = Child(_go, "Question");
		_hint.m_questDescLabel = Label(_hint.m_hintQuestion, "Text", "");
		Button(_hint.m_hintQuestion, "Yes", "YesCallBack");
		Button(_hint.m_hintQuestion, "No", "NoCallBack");
		_hint.m_hudText = Child(_go, "HUDText").AddComponent<HUDText>();
		foreach (GameObject _panel in new GameObject[] { _hint.m_hint, _hint.m_hintBusy, _hint.m_hintError, _hint.m_hintQuestion })
			_panel.SetActive(false);
		return _hint;
	}

	/// <summary>
	/// Moves what the engine made up for _owner's empty fields under its UI object, which the game
	/// shows and hides.
	/// </summary>
	static void Tidy(GameObject _owner, GameObject _ui, bool _active)
	{
		List<Transform> _children = new List<Transform>();
		foreach (Transform _child in _owner.transform)
			if (_child != _ui.transform)
				_children.Add(_child);
		foreach (Transform _child in _children)
			_child.parent = _ui.transform;
		_ui.SetActive(_active);
	}

	public static GameObject Child(GameObject _parent, string _name)
	{
		GameObject _go = new GameObject(_name);
		_go.transform.parent = _parent.transform;
		return _go;
	}

	public static UILabel Label(GameObject _parent, string _name, string _text)
	{
		UILabel _label = Child(_parent, _name).AddComponent<UILabel>();
		_label.text = _text;
		return _label;
	}

	/// <summary>
	/// A button as the screens have them: a collider for the click, NGUI's UIButton and the game's
	/// KGuiEvent sending _msg when clicked.
	/// </summary>
	public static GameObject Button(GameObject _parent, string _name, string _msg)
	{
		GameObject _go = Child(_parent, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		_go.AddComponent<KGuiEvent>().m_msgOnClick = _msg;
		return _go;
	}

	/// <summary>
	/// A button that calls a method of a game object (NGUI's UIButtonMessage), where the screens do not
	/// go through a message.
	/// </summary>
	public static GameObject Call(GameObject _parent, string _name, GameObject _target, string _method)
	{
		GameObject _go = Child(_parent, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		UIButtonMessage _msg = _go.AddComponent<UIButtonMessage>();
		_msg.target = _target;
		_msg.functionName = _method;
		return _go;
	}

	/// <summary>
	/// A button sending _msg with one integer (KGuiEvent1 with KGuiInt).
	/// </summary>
	public static GameObject Button1(GameObject _parent, string _name, string _msg, int _value)
	{
		GameObject _go = Child(_parent, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		_go.AddComponent<KGuiInt>().m_param1 = _value;
		_go.AddComponent<KGuiEvent1>().m_msgOnClick = _msg;
		return _go;
	}

	/// <summary>
	/// A button sending _msg with one string (KGuiEvent1 with KGuiString).
	/// </summary>
	public static GameObject Button1(GameObject _parent, string _name, string _msg, string _value)
	{
		GameObject _go = Child(_parent, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		_go.AddComponent<KGuiString>().m_param1 = _value;
		_go.AddComponent<KGuiEvent1>().m_msgOnClick = _msg;
		return _go;
	}

	static UIInput Input(GameObject _parent, string _name, out UILabel _label)
	{
		GameObject _go = Child(_parent, _name);
		UIInput _input = _go.AddComponent<UIInput>();
		_label = Label(_go, "Label", "");
		_input.label = _label;
		return _input;
	}
}
