// The tutorials' inspector data, built with the game's own classes: each tutorial panel
// (KGuiTutorialPanel) holds its steps (KGuiTutorialStep, one object per step, named as the step) with
// the step's hint; a step moves on when the player clicks what it asks (KGuiHintNode watching that
// button) or when the tutorial checks (KTutorial*) see the player do it. The tutorial battle's scene
// (3sceneTutorial) adds the battle's tutorial logic and the checks that watch the map.
using UnityEngine;

public static partial class Scenes
{
	// The channels the panels listen on for "ShowTutorial"; KGameManager.QueryGuiTutorialPanel
	// knows the panels by these ids.
	const string c_combatTutorial = "CombatTutorial";
	const string c_firstBattleTutorial = "FirstBattleTutorial";
	const string c_constructTutorial = "ConstructTutorial";
	const string c_entryTutorial = "EntryTutorial";
	// The message the tutorial battle's scene object list (KGuiDynamicPanel) shows and hides its
	// checks by, and the one the combat tutorial calls the combat state by.
	const string c_combatTutorialGO = "CombatTutorialGO";
	const string c_combatTutorialInvoke = "CombatTutorialInvoke";

	static partial void BuildTutorial(KGameManager _mgr)
	{
		s_panelSetUps["CombatTutorialPanel"] = _go => BuildCombatTutorial(_go, _mgr);
		s_panelSetUps["FirstBattleTutorialPanel"] = _go => {
			KGuiTutorialPanel _gtp = TutorialPanel(_go, c_firstBattleTutorial, "Battle", KDBUserInfo.EUserState.eFinishFirstBattle);
			KGuiTutorialStep _battle = TutorialStep(_gtp, "Battle", "Your training is over, commander. Click Battle to choose your first real battle.");
			NextOnClick(_battle, c_firstBattleTutorial, Find(_mgr.m_entryState.gameObject, "Battle"), "-1");
		};
		s_panelSetUps["ConstructTutorialPanel"] = _go => {
			KGuiTutorialPanel _gtp = TutorialPanel(_go, c_constructTutorial, "EnterBase", KDBUserInfo.EUserState.eFinishConstructTutorial);
			KGuiTutorialStep _enter = TutorialStep(_gtp, "EnterBase", "Your base needs you. Click Base to enter it.");
			NextOnClick(_enter, c_constructTutorial, Find(_mgr.m_entryState.gameObject, "Base"), "Build");
			KGuiTutorialStep _build = TutorialStep(_gtp, "Build", "Click Build to open the list of buildings.");
			NextOnClick(_build, c_constructTutorial, Find(_mgr.m_constructState.gameObject, "Build"), "Place");
			KGuiTutorialStep _place = TutorialStep(_gtp, "Place", "Choose a building, put it where you want it and click Confirm.");
			NextOnClick(_place, c_constructTutorial, Find(_mgr.m_constructState.gameObject, "Confirm"), "-1");
		};
		s_panelSetUps["EntryTutorialPanel"] = _go => {
			KGuiTutorialPanel _gtp = TutorialPanel(_go, c_entryTutorial, "Lobby", KDBUserInfo.EUserState.eFinishEntryTutorial);
			KGuiTutorialStep _lobby = TutorialStep(_gtp, "Lobby", "This is your lobby: your rank, ore and gold are at the top. Click Next.");
			NextOnClick(_lobby, c_entryTutorial, NextButton(_lobby), "Store");
			KGuiTutorialStep _store = TutorialStep(_gtp, "Store", "Units, ammunition and more are sold in the store. Click Store to open it.");
			NextOnClick(_store, c_entryTutorial, Find(_mgr.m_entryState.gameObject, "OpenStore"), "-1");
		};

		// The battle maps' ground and faction layers are the world, not the interface: a tap there goes
		// to the state (fall-through), which orders the player's unit.
		_mgr.GetComponentInChildren<UICamera>().eventReceiverMask &= ~((1 << c_groundLayer) | (1 << c_fac0Layer) | (1 << c_fac1Layer));

		Engine.RegisterScene("3sceneTutorial", () => {
			BuildMap("3sceneTutorial", false);
			BuildTutorialMap();
		});
	}

	/// <summary>
	/// The tutorial battle: the player's commander is greeted in the lobby, the map loads, then the
	/// player buys a unit, takes the capture point in the middle, destroys an enemy unit and the
	/// enemy headquarters, and quits from the report; the finish is written to the server.
	/// </summary>
	static void BuildCombatTutorial(GameObject _go, KGameManager _mgr)
	{
		KGuiTutorialPanel _gtp = TutorialPanel(_go, c_combatTutorial, "Welcome", KDBUserInfo.EUserState.eFinishCombatTutorial);
		// The combat state's methods the steps call by name.
		KGuiDynamicPanel _invoke = _go.AddComponent<KGuiDynamicPanel>();
		_invoke.m_invokeMsg = c_combatTutorialInvoke;
		_invoke.m_invokeGOList = new KInvokeGO[] { new KInvokeGO { m_id = "CombatState", m_go = _mgr.m_combatState.gameObject } };

		KGuiTutorialStep _welcome = TutorialStep(_gtp, "Welcome", "Welcome, commander! Your training battle is ready. Click Next to go to the battlefield.");
		NextOnClick(_welcome, c_combatTutorial, NextButton(_welcome), "Loading");
		_welcome.m_endSendMsg = new string[] { "OnLoadCombatTutorialScene" };

		// The map's tutorial logic announces itself; a second later the headquarters stand.
		KGuiTutorialStep _loading = TutorialStep(_gtp, "Loading", "Moving to the battlefield...");
		KTutorialWaitForMsg _wait = Child(_loading.gameObject, "WaitForMap").AddComponent<KTutorialWaitForMsg>();
		_wait.m_listenMsg = "CombatTutorialStart";
		_wait.m_tutorialChannel = c_combatTutorial;
		_wait.m_enterStepName = "BuyUnit";

		KGuiTutorialStep _buy = TutorialStep(_gtp, "BuyUnit", "This is the factory. Choose the BadBoy and click Buy.");
		_buy.m_beginSendMsg = new string[] { "InitTutorialCombatLogic" };
		_buy.m_beginMsgGOInvokeList = new KMsgGOInvoke[] { new KMsgGOInvoke { m_msg = c_combatTutorialInvoke, m_id = "CombatState", m_func = "OnOpenFactoryPanel" } };
		KTutorialCheckProductUnit _product = Child(_buy.gameObject, "CheckProduct").AddComponent<KTutorialCheckProductUnit>();
		_product.m_unitTypeName = "BadBoy";
		_product.m_tutorialChannel = c_combatTutorial;
		_product.m_nextStepName = "Capture";

		KGuiTutorialStep _capture = TutorialStep(_gtp, "Capture", "Your BadBoy is ready. Tap the ground to drive it to the capture point in the middle and stay there until it is yours.");
		_capture.m_beginMsgGOList = new KMsgGO_UI[] { ShowMapObject("CheckCapture", true) };
		_capture.m_endMsgGOList = new KMsgGO_UI[] { ShowMapObject("CheckCapture", false) };

		KGuiTutorialStep _enemy = TutorialStep(_gtp, "Enemy", "The point is yours. An enemy unit comes from the north: drive towards it, your unit fires by itself.");
		_enemy.m_beginMsgGOList = new KMsgGO_UI[] { ShowMapObject("CreateEnemy", true) };
		_enemy.m_endMsgGOList = new KMsgGO_UI[] { ShowMapObject("CreateEnemy", false) };

		KGuiTutorialStep _hq = TutorialStep(_gtp, "AttackHQ", "Well done! Now drive north and destroy the enemy headquarters.");
		_hq.m_beginSendMsg = new string[] { "TurnOnEnemyHQLockFlag" };
		KTutorialWaitForMsg _fall = Child(_hq.gameObject, "WaitForHQ").AddComponent<KTutorialWaitForMsg>();
		_fall.m_listenMsg = "DetornateBase1";
		_fall.m_tutorialChannel = c_combatTutorial;
		_fall.m_enterStepName = "Report";

		KGuiTutorialStep _report = TutorialStep(_gtp, "Report", "Victory! Your training is complete. Click Quit to return to the lobby.");
		NextOnClick(_report, c_combatTutorial, Find(_mgr.m_combatState.gameObject, "Quit"), "-1");
	}

	/// <summary>
	/// The tutorial battle's own objects: its logic (enemy health, target locks), the player's unit
	/// kept whole, and the checks the steps show: the capture of the middle point and the enemy
	/// unit to destroy.
	/// </summary>
	static void BuildTutorialMap()
	{
		GameObject _root = new GameObject("Tutorial");
		_root.AddComponent<KTutorialCombatLogic>();
		_root.AddComponent<KTutorialModifyHealth>().m_health = 300;
		_root.AddComponent<KTutorialModifyDetectRange>().m_detectRange = 80;

		KResourceBuilding _middle = null;
		foreach (KResourceBuilding _rb in Object.FindObjectsOfType(typeof(KResourceBuilding)) as KResourceBuilding[])
			if (_rb.m_name == "eResBuilding_Mine")
				_middle = _rb;
		GameObject _checkCapture = Child(_root, "CheckCapture");
		KTutorialCheckCapture _capture = _checkCapture.AddComponent<KTutorialCheckCapture>();
		_capture.m_tutorialChannel = c_combatTutorial;
		_capture.m_captureStepName = "Enemy";
		_capture.m_watchRB = _middle;
		_capture.m_markerGO = Child(_middle.gameObject, "Marker");
		_checkCapture.SetActive(false);

		GameObject _createEnemy = Child(_root, "CreateEnemy");
		KTutorialCreateEnemy _enemy = _createEnemy.AddComponent<KTutorialCreateEnemy>();
		_enemy.m_unitName = "BadBoy";
		_enemy.m_maxHealth = 20;
		_enemy.m_detectRange = 50;
		_enemy.m_tutorialChannel = c_combatTutorial;
		_enemy.m_nextStepName = "AttackHQ";
		_createEnemy.SetActive(false);

		KGuiDynamicPanel _objects = _root.AddComponent<KGuiDynamicPanel>();
		_objects.m_msg = c_combatTutorialGO;
		_objects.m_guiGOList = new KGuiGO[] { new KGuiGO { m_id = "CheckCapture", m_go = _checkCapture }, new KGuiGO { m_id = "CreateEnemy", m_go = _createEnemy } };
	}

	static KMsgGO_UI ShowMapObject(string _id, bool _show)
	{
		return new KMsgGO_UI { m_msg = c_combatTutorialGO, m_goName = _id, m_isEnable = _show };
	}

	/// <summary>
	/// A tutorial panel: its steps under StepPC (the mobile list is the same one), the first step,
	/// and the flag written when the last step ends ("-1"). The prefab is kept inactive, so the
	/// game's SetActive(true) after InitPanel starts the first step.
	/// </summary>
	static KGuiTutorialPanel TutorialPanel(GameObject _go, string _channel, string _first, KDBUserInfo.EUserState _finish)
	{
		KGuiTutorialPanel _gtp = _go.GetComponent<KGuiTutorialPanel>();
		_gtp.m_tutorialChannel = _channel;
		_gtp.m_firstStepName = _first;
		_gtp.m_lastStepName = "";
		_gtp.m_eFinishTutorial = _finish;
		_gtp.m_stepPC = Child(_go, "StepPC");
		_gtp.m_stepMobile = _gtp.m_stepPC;
		_go.SetActive(false);
		return _gtp;
	}

	/// <summary>A step (inactive until the panel shows it) and its hint.</summary>
	static KGuiTutorialStep TutorialStep(KGuiTutorialPanel _gtp, string _name, string _hint)
	{
		GameObject _go = Child(_gtp.m_stepPC, _name);
		KGuiTutorialStep _step = _go.AddComponent<KGuiTutorialStep>();
		_step.m_gtp = _gtp;
		Label(_go, "Hint", _hint);
		_go.SetActive(false);
		return _step;
	}

	/// <summary>
	/// The step moves on to _next when the player clicks _button (the hint node adds its own click
	/// message to that button while the step shows).
	/// </summary>
	static void NextOnClick(KGuiTutorialStep _step, string _tutorialID, GameObject _button, string _next)
	{
		KGuiHintNode _node = _step.gameObject.AddComponent<KGuiHintNode>();
		_node.m_tutorialID = _tutorialID;
		_node.m_eStyle = KGuiHintNode.EStyle.eBaseOnClick;
		_node.m_watchBtn = _button.GetComponent<UIButton>();
		_node.m_msg = _tutorialID + "_" + _step.name;
		_node.m_nextStepName = _next;
	}

	/// <summary>A step's own Next button: a collider and UIButton, its click message is the hint node's.</summary>
	static GameObject NextButton(KGuiTutorialStep _step)
	{
		GameObject _go = Child(_step.gameObject, "Next");
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		return _go;
	}

	/// <summary>The one object called _name under _root (inactive ones too).</summary>
	static GameObject Find(GameObject _root, string _name)
	{
		foreach (Transform _t in _root.GetComponentsInChildren<Transform>(true))
			if (_t.name == _name)
				return _t.gameObject;
		throw new System.ArgumentException(_name + " not found under " + _root.name);
	}
}
