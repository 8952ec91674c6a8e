// The base (KConstructState): the construction scene (2construction: camera, ground, one placeholder of
// each building kind), the building prefab library the game places new buildings from, the state's
// screen (resources, build, store, help, back, the camera's building tabs, the placing controls, the
// building menu and the construction bars) and the building panels' rows and buttons. Placeholders
// carry no art: a base renderer, the animated parts as empty objects, and a trigger collider on the
// Building layer so that clicks and ray casts find them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Building kinds and where the scene holds each (the game server's data file uses the same names).
	static readonly string[] s_buildingNames = { "HQ", "Refinery", "PowerPlant", "BattleLab", "APFactory" };
	/// <summary>
	/// Parallel to s_buildingNames: entry i is the kind of the building named at i, so Refinery and
	/// PowerPlant share the resource kind. The loops below read this array and s_buildingSpots by
	/// the index of s_buildingNames, so all three must keep the same length and order, or a shorter
	/// one throws IndexOutOfRangeException.
	/// </summary>
	static readonly KBuilding.EBuildingType[] s_buildingTypes = {
		KBuilding.EBuildingType.eCoreType, KBuilding.EBuildingType.eResourceType, KBuilding.EBuildingType.eResourceType,
		KBuilding.EBuildingType.eResearchType, KBuilding.EBuildingType.eProductionType };
	/// <summary>
	/// World positions of the placeholders, in s_buildingNames order: HQ at (500, 0, 540) with the
	/// other four 60 units to either side in x and at z 520 or 580. All of them lie well inside the
	/// ground box built around BaseCentre.
	/// </summary>
	static readonly Vector3[] s_buildingSpots = {
		new Vector3(500, 0, 540), new Vector3(440, 0, 520), new Vector3(560, 0, 520), new Vector3(440, 0, 580), new Vector3(560, 0, 580) };

	// The base lies away from the world origin, where the screens' made-up button colliders sit.
	public static readonly Vector3 BaseCameraPosition = new Vector3(500, 120, 380);
	/// <summary>
	/// Both the camera's aim and the ground's centre. From BaseCameraPosition (500, 120, 380) the
	/// look direction is (0, -120, 120), so the camera faces +z and points 45 degrees down.
	/// </summary>
	public static readonly Vector3 BaseCentre = new Vector3(500, 0, 500);

	// Ammunition the factory makes, with the technology each needs first.
	static readonly string[,] s_products = { { "AP30", "" }, { "HEAT120", "AL" }, { "HEG155", "AR" } };

	/// <summary>
	/// Looked up by name on every read, so the project's layer settings must define "Terrain" and
	/// "Building".
	/// </summary>
	static int GroundLayer { get { return LayerMask.NameToLayer("Terrain"); } }
	static int BuildingLayer { get { return LayerMask.NameToLayer("Building"); } }

	/// <summary>
	/// Wires the base into the game manager. It sets the ray-cast masks first, then fills the
	/// prefab library, ties the scene builder to its name, and adds the lobby's entry button. The
	/// state's screen and the panel set-ups come last.
	/// </summary>
	static partial void BuildConstruction(KGameManager _mgr)
	{
		KConstructState _state = _mgr.m_constructState;
		// OR keeps any layers already in the hit mask and adds the ground; for example, a Terrain
		// layer of 8 adds bit 256.
		_mgr.m_hitLayerMask = _mgr.m_hitLayerMask | (1 << GroundLayer);
		// Assignment, not OR: the trigger mask holds the building layer alone.
		_state.m_buildingTriggerLayerMask = 1 << BuildingLayer;
		// The buildings stand on the ground, which does not block a placement.
		Physics.IgnoreLayerCollision(GroundLayer, BuildingLayer);
		// NGUI's camera sees the screens only: taps on the ground and the buildings fall through to the state.
		_mgr.GetComponentInChildren<UICamera>().eventReceiverMask &= ~((1 << GroundLayer) | (1 << BuildingLayer));

		// The prefabs new buildings are placed from (KGameManager indexes its KPrefabLibrary children).
		KPrefabLibrary _library = Child(_mgr.gameObject, "BuildingLibrary").AddComponent<KPrefabLibrary>();
		// The library is found under this name; its prefab array is sized to the building count,
		// five entries.
		_library.m_prefabLibraryName = "Buildings";
		_library.m_prefabs = new GameObject[s_buildingNames.Length];
		for (int i = 0; i != s_buildingNames.Length; ++i)
		{
			// A C# for loop has a single variable i shared by every pass. A lambda that read i
			// after the loop ended would see 5 and index past the arrays. The per-pass copy keeps
			// each prefab bound to its own building, whenever the factory runs.
			int _idx = i;
			_library.m_prefabs[i] = Engine.Prefab(() => BuildingPlaceholder(s_buildingNames[_idx], s_buildingTypes[_idx]));
		}

		// BuildBaseScene builds this scene's content and is tied to the scene name
		// "2construction".
		Engine.RegisterScene("2construction", BuildBaseScene);

		// The lobby's way in.
		Button(_mgr.m_entryState.m_bottomPanel, "Base", "OnEnterConstruction");

		// The screen comes before the panel set-ups; the two work on separate objects.
		BuildConstructScreen(_state);
		BuildBuildingPanels();
	}

	/// <summary>
	/// The construction scene: the camera the state looks through, the ground and the placeholders of
	/// the base; the notice tells the lobby the scene is there.
	/// </summary>
	static void BuildBaseScene()
	{
		// Unity's Camera.main finds a camera by the MainCamera tag, so the tag matters as well as
		// the name.
		GameObject _camGO = new GameObject("Main Camera");
		_camGO.tag = "MainCamera";
		_camGO.transform.position = BaseCameraPosition;
		_camGO.transform.LookAt(BaseCentre);
		KStrategyCam _strategyCam = _camGO.AddComponent<KStrategyCam>();
		// KStrategyCam is given the Camera on the same object rather than finding one itself.
		_strategyCam.m_cam = _camGO.AddComponent<Camera>();

		GameObject _ground = new GameObject("Ground");
		_ground.layer = GroundLayer;
		// The box is 1 unit tall and centred at y = -0.5, so its top face is at y = 0, the height
		// of every building spot. At 600 by 600 it covers x and z from 200 to 800.
		_ground.transform.position = new Vector3(BaseCentre.x, -0.5f, BaseCentre.z);
		_ground.AddComponent<BoxCollider>().size = new Vector3(600, 1, 600);

		GameObject _base = new GameObject("Base");
		// One placeholder per building name, each parented under "Base" and moved to its spot.
		for (int i = 0; i != s_buildingNames.Length; ++i)
		{
			GameObject _building = BuildingPlaceholder(s_buildingNames[i], s_buildingTypes[i]);
			_building.transform.parent = _base.transform;
			// Set after parenting; "Base" sits at the origin, so world and local positions agree.
			_building.transform.position = s_buildingSpots[i];
		}
		// Sent last, once the camera, ground and buildings all exist.
		Notice(ConstructionSceneLoaded);
	}

	/// <summary>
	/// One building without art. Until the state gives it the player's record it holds an initial one,
	/// which clicks ignore.
	/// </summary>
	static GameObject BuildingPlaceholder(string _name, KBuilding.EBuildingType _type)
	{
		// Builds a building object from empty children. The same builder serves the scene's
		// placeholders and the library's prefabs.
		GameObject _go = new GameObject(_name);
		KBuilding _building = _go.AddComponent<KBuilding>();
		_building.m_eBuildingType = _type;
		// Starts empty; nothing in this builder adds to it.
		_building.m_colliders = new List<Collider>();
		MeshRenderer _baseRdr = Child(_go, "BasePlate").AddComponent<MeshRenderer>();
		_baseRdr.material = new Material((Shader)null);
		_building.m_baseRdr = _baseRdr;
		_building.m_buildGrpTrans = Child(_go, "Model").transform;
		_building.m_wallTrans = Child(_go, "Wall").transform;
		_building.m_frameTrans = Child(_go, "Frame").transform;
		// Wall and frame start hidden, so only the base plate and model group are active.
		_building.m_wallTrans.gameObject.SetActive(false);
		_building.m_frameTrans.gameObject.SetActive(false);
		// All three heights are -10, below the ground's top face at y = 0.
		_building.m_wallStartY = -10;
		_building.m_constructionStartY = -10;
		_building.m_frameEndY = -10;
		_building.m_flagTrans = Child(_go, "Flag").transform;
		// The flag point sits 15 units above the building's origin.
		_building.m_flagTrans.localPosition = new Vector3(0, 15, 0);
		_building.m_observeTrans = Child(_go, "Observe").transform;
		// The observe point is 40 up and 60 toward -z. Its rotation looks along (0, -40, 60), the
		// exact vector from that point back to the building's origin.
		_building.m_observeTrans.localPosition = new Vector3(0, 40, -60);
		_building.m_observeTrans.localRotation = Quaternion.LookRotation(new Vector3(0, -40, 60));
		GameObject _trigger = Child(_go, "Trigger");
		_trigger.layer = BuildingLayer;
		BoxCollider _box = _trigger.AddComponent<BoxCollider>();
		_box.isTrigger = true;
		// Centre y 5 with height 10 puts the box from y = 0 to 10, over a 20 by 20 footprint from
		// -10 to 10 in x and z.
		_box.center = new Vector3(0, 5, 0);
		_box.size = new Vector3(20, 10, 20);
		// The trigger tells the building what it overlaps (the placing check); a kinematic body raises its events.
		_trigger.AddComponent<Rigidbody>().isKinematic = true;
		// Overlap events from the trigger child go to the building's root object.
		_trigger.AddComponent<KTrigger>().m_notifyGO = _go;
		// The placeholder record lives on its own child object and starts in the initial state.
		KDBBuilding _none = Child(_go, "NoRecord").AddComponent<KDBBuilding>();
		_none.m_eState = KDBBuilding.EState.eInitial;
		_building.m_dbBuilding = _none;
		return _go;
	}

	/// <summary>
	/// Reshapes the state's existing screen objects. Components the scene or placing supplies are
	/// removed, widgets are moved and renamed, and buttons are added that name the state's handler
	/// methods.
	/// </summary>
	static void BuildConstructScreen(KConstructState _state)
	{
		// Nothing is being placed or selected, and the camera comes with the scene.
		foreach (Component _madeUp in new Component[] { _state.m_curPlaceBuilding, _state.m_curSelectBuilding, _state.m_strategyCam })
			if (_madeUp != null)
				Object.DestroyImmediate(_madeUp.gameObject);
		// The fields are cleared explicitly so the state starts with nothing placed, nothing
		// selected and no camera until the scene provides one.
		_state.m_curPlaceBuilding = null;
		_state.m_curSelectBuilding = null;
		_state.m_strategyCam = null;

		// No null check: each of these four widgets and the top-left panel must already be
		// assigned.
		foreach (Component _widget in new Component[] { _state.m_rankIcon, _state.m_rankLabel, _state.m_oreLabel, _state.m_goldLabel })
			_widget.transform.parent = _state.m_topLeftPanel.transform;
		_state.m_rankLabel.name = "Rank";
		_state.m_oreLabel.name = "Ore";
		_state.m_goldLabel.name = "Gold";

		// Each button carries the name of the handler it calls on a tap.
		Button(_state.m_bottomLeftPanel, "Back", "OnEnterEntry");
		Button(_state.m_bottomPanel, "Build", "OnOpenBuildingPanel");
		Button(_state.m_bottomPanel, "Store", "OnOpenStorePanel");
		Button(_state.m_bottomPanel, "Help", "OnOpenHelpPanel");

		// The placing controls (a building being placed: rotate, cancel, confirm).
		GameObject _placing = Child(_state.m_centerPanel, "Placing");
		// All four placing buttons sit under one "Placing" child of the centre panel, so they can
		// be shown or hidden together.
		Button(_placing, "Confirm", "OnConfirmBuild");
		Button(_placing, "Cancel", "OnCancelBuild");
		Button(_placing, "RotateLeft", "OnCCWBuild");
		Button(_placing, "RotateRight", "OnCWBuild");

		// The camera's tabs, one per building kind.
		GameObject _tabs = _state.m_factoryTabMgr.gameObject;
		// The tab manager's object is renamed, moved to the left panel and made active.
		_tabs.name = "BuildingTabs";
		_tabs.transform.parent = _state.m_leftPanel.transform;
		_tabs.SetActive(true);
		// The old HQ tab is destroyed, and the loop assigns a new m_hqTab when it reaches "HQ".
		// Without that name in s_buildingNames, the field would keep the destroyed tab.
		Object.DestroyImmediate(_state.m_hqTab.gameObject);
		foreach (string _name in s_buildingNames)
		{
			// The tab passes its building name, for example "Refinery", to MoveToBuilding. Every
			// tab shares the state's one tab manager.
			GameObject _tab = Button1(_tabs, _name, "MoveToBuilding", _name);
			KGuiTab _guiTab = _tab.AddComponent<KGuiTab>();
			_guiTab.m_tabMgr = _state.m_factoryTabMgr;
			if (_name == "HQ")
				_state.m_hqTab = _guiTab;
		}

		// The building menu: info, upgrade, research, production (and destroy, which nothing answers).
		KGuiBuildingMenu _menu = _state.m_buildingMenu;
		_menu.name = "BuildingMenu";
		// The menu is kept alive even when it follows no building.
		_menu.m_destroyWhenFollowTargetIsNull = false;
		_menu.m_btnInfoTrans = Button(_menu.gameObject, "Info", "OnOpenBuildingInfoPanel").transform;
		_menu.m_btnUpgradeTrans = Button(_menu.gameObject, "Upgrade", "OnOpenBuildingUpgradePanel").transform;
		_menu.m_btnResearchTrans = Button(_menu.gameObject, "Research", "OnOpenBuildingResearchPanel").transform;
		_menu.m_btnProductTrans = Button(_menu.gameObject, "Produce", "OnOpenBuildingProductionPanel").transform;
		// Destroy is a bare child with no handler, unlike the four buttons above.
		_menu.m_btnDestroyTrans = Child(_menu.gameObject, "Destroy").transform;
		// All five menu buttons start hidden.
		foreach (Transform _btn in new Transform[] { _menu.m_btnInfoTrans, _menu.m_btnUpgradeTrans, _menu.m_btnResearchTrans, _menu.m_btnProductTrans, _menu.m_btnDestroyTrans })
			_btn.gameObject.SetActive(false);

		_state.m_constructionBarParentTrans.name = "ConstructionBars";
		// Each bar holds a name label and a progress group (time label plus slider). The group
		// starts hidden and the name stays visible.
		_state.m_constructionBarPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("ConstructionBar");
			KGuiConstructionBar _bar = _go.AddComponent<KGuiConstructionBar>();
			_bar.m_buildingNameLabel = Label(_go, "Name", "");
			_bar.m_progressGO = Child(_go, "Progress");
			_bar.m_progressBarLabel = Label(_bar.m_progressGO, "Time", "");
			_bar.m_progressSlider = Child(_bar.m_progressGO, "Bar").AddComponent<UISlider>();
			_bar.m_progressGO.SetActive(false);
			return _go;
		});
	}

	/// <summary>
	/// The rows and buttons of the building, info, upgrade, research and production panels.
	/// </summary>
	static void BuildBuildingPanels()
	{
		// Each set-up is stored by panel name and receives the panel's object. GetComponent
		// expects the panel component to be on that object already. Assigning through the indexer
		// replaces any earlier set-up under the same key.
		s_panelSetUps["BuildingPanel"] = _go => {
			KGuiBuildingPanel _panel = _go.GetComponent<KGuiBuildingPanel>();
			GameObject _list = Child(_go, "Buildings");
			foreach (string _name in s_buildingNames)
				Button1(_list, _name, "OnSelectBuildingItem", _name);
			_panel.m_frameLineGO = Child(_go, "Frame");
			_panel.m_buildingInfoListGO = Child(_go, "Info");
			_panel.m_buildingDescLabel = Label(_panel.m_buildingInfoListGO, "Desc", "");
			_panel.m_oreConsumeLabel = Label(_panel.m_buildingInfoListGO, "Ore", "");
			_panel.m_timeConsumeLabel = Label(_panel.m_buildingInfoListGO, "Time", "");
			_panel.m_alreadyBuildHQGO = Label(_go, "AlreadyBuiltHQ", "HQ already built").gameObject;
			_panel.m_notEnoughOreGO = Label(_go, "NotEnoughOre", "Not enough ore").gameObject;
			_panel.m_notEnoughPowerGO = Label(_go, "NotEnoughPower", "Not enough power").gameObject;
			_panel.m_requireBuildHQGO = Label(_go, "RequireHQ", "Build the HQ first").gameObject;
			_panel.m_prepareForBuildBtnGO = Button(_go, "Build", "OnPrepareForBuild");
			// The four refusal messages and the Build button all start hidden.
			Hide(_panel.m_alreadyBuildHQGO, _panel.m_notEnoughOreGO, _panel.m_notEnoughPowerGO, _panel.m_requireBuildHQGO, _panel.m_prepareForBuildBtnGO);
		};

		s_panelSetUps["BuildingInfoPanel"] = _go => {
			KGuiBuildingInfoPanel _panel = _go.GetComponent<KGuiBuildingInfoPanel>();
			// One info entry per building, in s_buildingNames order. Text keys are built from the
			// name, so "HQ" gives "eID_HQ" and "eDesc_HQInfo".
			_panel.m_gbi = new KGuiBuildingInfo[s_buildingNames.Length];
			for (int i = 0; i != s_buildingNames.Length; ++i)
			{
				_panel.m_gbi[i] = new KGuiBuildingInfo();
				_panel.m_gbi[i].m_buildingTypeName = s_buildingNames[i];
				_panel.m_gbi[i].m_buildingName = "eID_" + s_buildingNames[i];
				_panel.m_gbi[i].m_buildingIconName = s_buildingNames[i];
				_panel.m_gbi[i].m_buildingDesc = "eDesc_" + s_buildingNames[i] + "Info";
			}
			_panel.m_buildingName = Label(_go, "Name", "");
			_panel.m_curGrade = Label(_go, "Level", "");
			_panel.m_totalGrade = Label(_go, "Levels", "");
			_panel.m_taskStatus = Label(_go, "Task", "");
			_panel.m_remainingTime = Label(_go, "TimeLeft", "");
			Button(_go, "Close", "OnCloseBuildingInfoPanel");
		};

		s_panelSetUps["BuildingUpgradePanel"] = _go => {
			KGuiBuildingUpgradePanel _panel = _go.GetComponent<KGuiBuildingUpgradePanel>();
			// The same per-building pattern as the info panel, without a description key.
			_panel.m_gbu = new KGuiBuildingUpgrade[s_buildingNames.Length];
			for (int i = 0; i != s_buildingNames.Length; ++i)
			{
				_panel.m_gbu[i] = new KGuiBuildingUpgrade();
				_panel.m_gbu[i].m_buildingTypeName = s_buildingNames[i];
				_panel.m_gbu[i].m_buildingName = "eID_" + s_buildingNames[i];
				_panel.m_gbu[i].m_buildingIconName = s_buildingNames[i];
			}
			_panel.m_buildingName = Label(_go, "Name", "");
			_panel.m_curGrade = Label(_go, "Level", "");
			_panel.m_nextGrade = Label(_go, "NextLevel", "");
			_panel.m_costOre = Label(_go, "Ore", "");
			_panel.m_costTime = Label(_go, "Time", "");
			_panel.m_btnUpgradeGO = Button(_go, "Upgrade", "OnUpgradeBuilding");
			_panel.m_finishUpgradingBtn = Button(_go, "SpeedUp", "FinishUpgrade");
			// The gold cost label is a child of the speed-up button, so it shows and hides with
			// it.
			_panel.m_speedupUpgradeCostGoldLabel = Label(_panel.m_finishUpgradingBtn, "Label", "");
			_panel.m_topLevelGO = Label(_go, "TopLevel", "Top level").gameObject;
			_panel.m_notEnoughOre = Label(_go, "NotEnoughOre", "Not enough ore").gameObject;
			_panel.m_notEnoughPower = Label(_go, "NotEnoughPower", "Not enough power").gameObject;
			_panel.m_requireRankGO = Label(_go, "RequireRank", "Rank too low").gameObject;
			// A bare child holding a label, hidden as one group with its label inside.
			_panel.m_requireHQLevel = Child(_go, "RequireHQLevel");
			_panel.m_requireHQLevelLabel = Label(_panel.m_requireHQLevel, "Label", "");
			_panel.m_producingOreGO = Label(_go, "ProducingOre", "Producing ore").gameObject;
			_panel.m_producingPowerGO = Label(_go, "ProducingPower", "Producing power").gameObject;
			_panel.m_producingAmmoGO = Label(_go, "ProducingAmmo", "Producing ammunition").gameObject;
			_panel.m_researchingGO = Label(_go, "Researching", "Researching").gameObject;
			Hide(_panel.m_btnUpgradeGO, _panel.m_finishUpgradingBtn, _panel.m_topLevelGO, _panel.m_notEnoughOre, _panel.m_notEnoughPower,
				_panel.m_requireRankGO, _panel.m_requireHQLevel, _panel.m_producingOreGO, _panel.m_producingPowerGO, _panel.m_producingAmmoGO,
				_panel.m_researchingGO);
			// The close button is the one control on this panel that is not hidden.
			Refreshing(Button(_go, "Close", "OnCloseBuildingUpgradePanel"));
		};

		s_panelSetUps["BuildingResearchPanel"] = _go => {
			KGuiBuildingResearchPanel _panel = _go.GetComponent<KGuiBuildingResearchPanel>();
			GameObject _techs = Child(_go, "Techs");
			// The tech buttons live under "Techs", which starts hidden. It is the research object
			// of the panel's single entry, the BattleLab.
			_techs.SetActive(false);
			_panel.m_gbr = new KGuiBuildingResearch[] { new KGuiBuildingResearch() };
			_panel.m_gbr[0].m_buildingTypeName = "BattleLab";
			_panel.m_gbr[0].m_buildingName = "eID_BattleLab";
			_panel.m_gbr[0].m_researchGO = _techs;
			// One info per tech name in s_techNames, filled in the same order.
			_panel.m_techInfoList = new KGuiTechInfo[s_techNames.Length];
			for (int i = 0; i != s_techNames.Length; ++i)
			{
				GameObject _btn = Button1(_techs, s_techNames[i], "OnSelectTech", s_techNames[i]);
				KGuiTechInfo _info = new KGuiTechInfo();
				_info.m_techName = s_techNames[i];
				// Each tech's "Selected" child starts hidden.
				_info.m_techInfoGO = Child(_btn, "Selected");
				_info.m_techInfoGO.SetActive(false);
				_info.m_techNameLabel = Label(_btn, "Label", s_techNames[i]);
				_info.m_techIconSprite = Child(_btn, "Icon").AddComponent<UISprite>();
				_info.m_techOKGO = Label(_btn, "Done", "Researched").gameObject;
				_info.m_InProgressGO = Label(_btn, "InProgress", "In progress").gameObject;
				_panel.m_techInfoList[i] = _info;
			}
			_panel.m_curTaskLabel = Label(_go, "Task", "");
			_panel.m_remainingTimeLabel = Label(_go, "TimeLeft", "");
			_panel.m_guiTechInfoGO = Child(_go, "TechInfo");
			_panel.m_oreConsumeLabel = Label(_panel.m_guiTechInfoGO, "Ore", "");
			_panel.m_timeConsumeLabel = Label(_panel.m_guiTechInfoGO, "Time", "");
			_panel.m_rankLabel = Label(_panel.m_guiTechInfoGO, "Rank", "");
			_panel.m_researchBtn = Button(_go, "Research", "OnResearchTech");
			_panel.m_finishResearchBtn = Button(_go, "SpeedUp", "FinishResearch");
			_panel.m_speedupResearchCostGoldLabel = Label(_panel.m_finishResearchBtn, "Label", "");
			_panel.m_notEnoughOreLabel = Label(_go, "NotEnoughOre", "Not enough ore").gameObject;
			_panel.m_notEnoughPowerLabel = Label(_go, "NotEnoughPower", "Not enough power").gameObject;
			_panel.m_notMeetTheRequirementsOfRankLabel = Label(_go, "RequireRank", "Rank too low").gameObject;
			_panel.m_onlyOneTechCanSimultaneouslyResearchLabel = Label(_go, "Busy", "One research at a time").gameObject;
			_panel.m_alreadyResearchLabel = Label(_go, "AlreadyResearched", "Already researched").gameObject;
			_panel.m_upgradingGO = Label(_go, "Upgrading", "Upgrading").gameObject;
			Hide(_panel.m_researchBtn, _panel.m_finishResearchBtn, _panel.m_notEnoughOreLabel, _panel.m_notEnoughPowerLabel,
				_panel.m_notMeetTheRequirementsOfRankLabel, _panel.m_onlyOneTechCanSimultaneouslyResearchLabel, _panel.m_alreadyResearchLabel,
				_panel.m_upgradingGO, _panel.m_guiTechInfoGO);
			// The per-tech done and in-progress marks are hidden here, after the list is built.
			foreach (KGuiTechInfo _info in _panel.m_techInfoList)
				Hide(_info.m_techOKGO, _info.m_InProgressGO);
			Refreshing(Button(_go, "Close", "OnCloseBuildingResearchPanel"));
		};

		s_panelSetUps["BuildingProductionPanel"] = _go => {
			KGuiBuildingProductionPanel _panel = _go.GetComponent<KGuiBuildingProductionPanel>();
			GameObject _refinery = Child(_go, "RefineryPage");
			KGuiRefineryPanel _ore = _refinery.AddComponent<KGuiRefineryPanel>();
			_ore.m_oreCntLabel = Label(_refinery, "Ore", "");
			_ore.m_timeConsumeLabel = Label(_refinery, "Time", "");
			_ore.m_oreBonusLabel = Label(_refinery, "Yield", "");
			_ore.m_btnProduce = Button(_refinery, "Produce", "OnProduceOreOrPower");
			// The refinery's producing object is a speed-up button, but its gold cost label is
			// stored on the production panel, not on the refinery page.
			_ore.m_producingGO = Button(_refinery, "SpeedUp", "FinishProduce");
			_panel.m_speedupOreCostGoldLabel = Label(_ore.m_producingGO, "Label", "");
			_ore.m_upgradingGO = Label(_refinery, "Upgrading", "Upgrading").gameObject;
			_panel.m_guiRefineryPanel = _ore;

			GameObject _plant = Child(_go, "PowerPlantPage");
			KGuiPowerPlantPanel _power = _plant.AddComponent<KGuiPowerPlantPanel>();
			_power.m_powerCntLabel = Label(_plant, "Power", "");
			_power.m_timeConsumeLabel = Label(_plant, "Time", "");
			_power.m_powerBonusLabel = Label(_plant, "Yield", "");
			_power.m_btnProduce = Button(_plant, "Produce", "OnProduceOreOrPower");
			// The power plant's producing object is a plain label, so this page has no speed-up
			// button.
			_power.m_producingGO = Label(_plant, "Producing", "Producing power").gameObject;
			_power.m_upgradingGO = Label(_plant, "Upgrading", "Upgrading").gameObject;
			_panel.m_guiPowerPlantPanel = _power;

			GameObject _factory = Child(_go, "FactoryPage");
			// One item per row of s_products (GetLength(0) is 3). Column 0 is the product and
			// column 1 its required tech; AP30's empty string names no tech.
			_panel.m_guiProductItemInfoList = new KGuiProductItem[s_products.GetLength(0)];
			for (int i = 0; i != s_products.GetLength(0); ++i)
			{
				GameObject _btn = Button1(_factory, s_products[i, 0], "OnSelectProduct", s_products[i, 0]);
				KGuiProductItem _item = _btn.AddComponent<KGuiProductItem>();
				_item.m_productName = s_products[i, 0];
				_item.m_requireTech = s_products[i, 1];
				_item.m_productInfoGO = Child(_btn, "Selected");
				_item.m_productInfoGO.SetActive(false);
				_item.m_countLabel = Label(_btn, "Count", "");
				_item.m_oreConsumeLabel = Label(_btn, "Ore", "");
				_item.m_ammoSprite = Child(_btn, "Icon").AddComponent<UISprite>();
				_item.m_InProgressGO = Label(_btn, "InProgress", "In progress").gameObject;
				_item.m_InProgressGO.SetActive(false);
				_panel.m_guiProductItemInfoList[i] = _item;
			}
			// Three entries, matching _pages and _owners: refinery, power plant and factory pages,
			// in that order. Other building kinds get no production page.
			_panel.m_gbp = new KGuiBuildingProduction[3];
			GameObject[] _pages = { _refinery, _plant, _factory };
			string[] _owners = { "Refinery", "PowerPlant", "APFactory" };
			for (int i = 0; i != _pages.Length; ++i)
			{
				// Every page starts hidden.
				_pages[i].SetActive(false);
				_panel.m_gbp[i] = new KGuiBuildingProduction();
				_panel.m_gbp[i].m_buildingTypeName = _owners[i];
				_panel.m_gbp[i].m_buildingName = "eID_" + _owners[i];
				_panel.m_gbp[i].m_productionGO = _pages[i];
			}
			_panel.m_curTaskLabel = Label(_go, "Task", "");
			_panel.m_remainingTimeLabel = Label(_go, "TimeLeft", "");
			_panel.m_ammoInfoListGO = Child(_go, "AmmoInfo");
			_panel.m_damageLabel = Label(_panel.m_ammoInfoListGO, "Damage", "");
			_panel.m_produceCountLabel = Label(_panel.m_ammoInfoListGO, "Yield", "");
			_panel.m_consumeTimeLabel = Label(_panel.m_ammoInfoListGO, "Time", "");
			_panel.m_requireTechLabel = Label(_panel.m_ammoInfoListGO, "RequiredTech", "");
			// The ammunition Produce and SpeedUp buttons belong to the factory page, though their
			// fields are on the production panel.
			_panel.m_produceBtnGO = Button(_factory, "Produce", "OnProduceAmmo");
			_panel.m_producingGO = Button(_factory, "SpeedUp", "FinishProduce");
			_panel.m_speedupAmmoCostGoldLabel = Label(_panel.m_producingGO, "Label", "");
			_panel.m_mustResearchGO = Label(_factory, "RequireTech", "Research the technology first").gameObject;
			_panel.m_notEnoughOreGO = Label(_factory, "NotEnoughOre", "Not enough ore").gameObject;
			_panel.m_notEnoughPowerGO = Label(_factory, "NotEnoughPower", "Not enough power").gameObject;
			_panel.m_OnlyOneAmmoCanSimultaneouslyProduceGO = Label(_factory, "Busy", "One product at a time").gameObject;
			_panel.m_upgradingGO = Label(_factory, "Upgrading", "Upgrading").gameObject;
			// All three pages' action buttons and messages start hidden; only the Close button
			// remains visible.
			Hide(_panel.m_produceBtnGO, _panel.m_producingGO, _panel.m_mustResearchGO, _panel.m_notEnoughOreGO, _panel.m_notEnoughPowerGO,
				_panel.m_OnlyOneAmmoCanSimultaneouslyProduceGO, _panel.m_upgradingGO, _ore.m_btnProduce, _ore.m_producingGO, _ore.m_upgradingGO,
				_power.m_btnProduce, _power.m_producingGO, _power.m_upgradingGO);
			Refreshing(Button(_go, "Close", "OnCloseBuildingProductionPanel"));
		};
	}

	/// <summary>
	/// Deactivates each object given; with no arguments it does nothing. A null element throws
	/// NullReferenceException partway through, leaving the earlier objects hidden.
	/// </summary>
	static void Hide(params GameObject[] _gos)
	{
		foreach (GameObject _go in _gos)
			_go.SetActive(false);
	}
}
