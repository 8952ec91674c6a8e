// The battle scenes (the maps and the tutorial map) and the combat screen's inspector data, built
// with the game's own classes. A map holds what the combat code reads: the scene notice, the
// ground, the camera rig, spawn points, headquarters, the capture points and the two computer
// commanders; the unit table gets its battle values and a prefab per unit carrying the unit
// components (health, navigation, detection, fire control with one launcher, AI tasks) on
// placeholder colliders. Moving, physics queries and the outcome are the engine stand-in's and the
// game's own code's.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Faction layers: KGameManager.m_factionStartID (8) + faction id, as KResourceBuilding counts them.
	const int c_fac0Layer = 8, c_fac1Layer = 9;
	const int c_groundLayer = 0;

	// Battle values of the unit table (KInitUnitParam), by unit name:
	// factory slot, price, produce seconds, health, speed, detect range, repair speed, ammo name, damage, reload, strike range.
	static readonly Dictionary<string, object[]> s_unitBattle = new Dictionary<string, object[]> {
		{ "BadBoy", new object[] { 0, 300, 5f, 300, 8f, 40, 5, "AP30", 20, 1f, 45f } },
		{ "Cannon", new object[] { 1, 500, 8f, 400, 5f, 60, 5, "HEG155", 100, 3f, 60f } },
		{ "Hornet", new object[] { 2, 800, 8f, 250, 14f, 50, 5, "HEAT120", 60, 2f, 50f } },
		{ "FieldHQ", new object[] { 6, 0, 0f, 3000, 0f, 0, 0, "", 0, 0f, 0f } },
	};

	// The ammo the offline table (KDBOffline) knows: id, type, name, damage (same rows as the game server's data).
	static readonly string[,] s_ammo = {
		{ "A1", "AT1", "AP30", "20" }, { "A2", "AT2", "HEAT120", "60" }, { "A3", "AT3", "HEG155", "100" },
	};

	// The rank names of the 22 ranks the combat code counts with (GetRank(1..22)), as the local
	// text table names them ("eRank_" + name) and the game server's rank table has them.
	static readonly string[] s_rankNames = {
		"PVT", "PFC", "CPL", "SGT", "SSG", "SFC", "MSG", "1SG", "SGM", "CSM", "SMA",
		"2LT", "1LT", "CPT", "MAJ", "LTC", "COL", "BG", "MG", "LTG", "GEN", "GA",
	};

	static partial void BuildCombat(KGameManager _mgr)
	{
		KCombatState _combat = _mgr.m_combatState;

		// Factions: each one's object sits on its layer; allies and enemies are the layer masks.
		_mgr.m_factionStartID = c_fac0Layer;
		_mgr.m_diplomaticRelations = new KDiplomaticRelations[2];
		for (int i = 0; i != 2; ++i)
		{
			KDiplomaticRelations _rel = Child(_mgr.gameObject, "Faction" + i).AddComponent<KDiplomaticRelations>();
			_rel.gameObject.layer = c_fac0Layer + i;
			_rel.m_allyFaction = 1 << (c_fac0Layer + i);
			_rel.m_enemyFaction = 1 << (c_fac1Layer - i);
			_mgr.m_diplomaticRelations[i] = _rel;
		}
		_mgr.m_navLayerMask = (1 << c_groundLayer) | (1 << c_fac0Layer) | (1 << c_fac1Layer);
		_mgr.m_hitLayerMask = (1 << c_fac0Layer) | (1 << c_fac1Layer);
		_mgr.m_playerListTrans = Child(_mgr.gameObject, "PlayerList").transform;
		GameObject _marker = Child(_mgr.gameObject, "HitMarker");
		AnimationClip _markerClip = new AnimationClip();
		_markerClip.name = "HitMarker";
		_markerClip.length = 0.5f;
		_marker.AddComponent<Animation>().clip = _markerClip;
		_mgr.m_hitMarker = _marker.AddComponent<KHitMarker>();
		_mgr.m_hitMarker.m_animClip = _markerClip;

		// Offline tables (the skirmish from the login screen): ranks, techs, ammo.
		KDBOffline _offline = Child(_mgr.gameObject, "OfflineDB").AddComponent<KDBOffline>();
		_offline.m_dbRankList = new KDBRankOffline[s_rankNames.Length];
		for (int i = 0; i != s_rankNames.Length; ++i)
			_offline.m_dbRankList[i] = new KDBRankOffline { m_rankID = "R" + (i + 1), m_rankLevel = i + 1, m_rankName = s_rankNames[i],
				m_bonusHitRate = i, m_bonusReloadSpeed = i, m_bonusDetectRange = i / 2, m_bonusRepairSpd = i / 2 };
		string[] _techs = { "ESA", "CA", "DUA", "EMRA", "AL", "AR" };
		int[] _techRanks = { 4, 7, 12, 19, 17, 21 };
		_offline.m_dbTechList = new KDBTechOffline[_techs.Length];
		for (int i = 0; i != _techs.Length; ++i)
			_offline.m_dbTechList[i] = new KDBTechOffline { m_techID = "S0" + (i + 1), m_techName = _techs[i], m_requireLevel = _techRanks[i],
				m_bonusArmor = i < 4 ? 5 * (i + 1) : 0, m_bonusReloadSpeed = _techs[i] == "AL" ? 5 : 0, m_bonusDetectRange = _techs[i] == "AR" ? 10 : 0 };
		_offline.m_dbAmmoList = new KDBAmmoOffline[s_ammo.GetLength(0)];
		for (int i = 0; i != s_ammo.GetLength(0); ++i)
			_offline.m_dbAmmoList[i] = new KDBAmmoOffline { m_ammoID = s_ammo[i, 0], m_ammoTypeID = s_ammo[i, 1], m_ammoName = s_ammo[i, 2], m_damage = int.Parse(s_ammo[i, 3]) };
		_mgr.m_dbUserInfo.m_dbOffline = _offline;
		_mgr.m_dbUserInfo.m_ammoRequireList = new KAmmoRequire[s_ammo.GetLength(0)];
		for (int i = 0; i != s_ammo.GetLength(0); ++i)
			_mgr.m_dbUserInfo.m_ammoRequireList[i] = new KAmmoRequire { m_ammoName = s_ammo[i, 2], m_requireRankLevel = 1 };

		// The projectiles, and the ammo library the kill notices name them from (by EAmmoType).
		Dictionary<string, GameObject> _ammoPrefabs = new Dictionary<string, GameObject>();
		for (int i = 0; i != s_ammo.GetLength(0); ++i)
			_ammoPrefabs[s_ammo[i, 2]] = AmmoPrefab(s_ammo[i, 2]);
		KPrefabLibrary _ammoLib = Child(_mgr.gameObject, "AmmoLibrary").AddComponent<KPrefabLibrary>();
		_ammoLib.m_prefabLibraryName = "Ammo";
		string[] _ammoTypes = System.Enum.GetNames(typeof(EAmmoType));
		_ammoLib.m_prefabs = new GameObject[_ammoTypes.Length];
		for (int i = 0; i != _ammoTypes.Length; ++i)
		{
			string _iconName = "ammo_" + _ammoTypes[i].Substring(1);
			_ammoLib.m_prefabs[i] = Engine.Prefab(() => new GameObject(_iconName));
		}
		_mgr.m_ammoPrefabLibrary = _ammoLib;
		// The hit effect the bullets look up when the struck collider's tag names none.
		KPrefabLibrary _hitLib = Child(_mgr.gameObject, "HitEffects").AddComponent<KPrefabLibrary>();
		_hitLib.m_prefabLibraryName = "mtl_concrete";
		_hitLib.m_prefabs = new GameObject[] { EffectPrefab("HitEffect") };

		// The unit table's battle values and unit prefabs.
		foreach (KInitUnitParam _unit in _mgr.m_dbUserInfo.m_initUnitList)
		{
			object[] _v;
			if (!s_unitBattle.TryGetValue(_unit.m_unitName, out _v))
				continue;
			_unit.m_factorySlot = (int)_v[0];
			_unit.m_price = (int)_v[1];
			_unit.m_producePeroid = (float)_v[2];
			_unit.m_health = (int)_v[3];
			_unit.m_speed = (float)_v[4];
			_unit.m_detectRange = (int)_v[5];
			_unit.m_repairSpeed = (int)_v[6];
			_unit.m_ammoList = new List<KInitAmmoParam>();
			string _ammoName = (string)_v[7];
			if (_ammoName.Length != 0)
				_unit.m_ammoList.Add(new KInitAmmoParam { m_ammoName = _ammoName, m_minLoad = 50, m_damage = (int)_v[8], m_reloadTime = (float)_v[9] });
			_unit.m_prefab = UnitPrefab(_unit, _ammoName.Length != 0 ? _ammoPrefabs[_ammoName] : null, (float)_v[10]);
		}

		// The unit prefabs by name, for the peers that copy another's units (KGameManager.QueryPrefab).
		KPrefabLibrary _unitLib = Child(_mgr.gameObject, "UnitLibrary").AddComponent<KPrefabLibrary>();
		_unitLib.m_prefabLibraryName = "Units";
		List<GameObject> _unitPrefabs = new List<GameObject>();
		foreach (KInitUnitParam _unit in _mgr.m_dbUserInfo.m_initUnitList)
			_unitPrefabs.Add(_unit.m_prefab);
		_unitLib.m_prefabs = _unitPrefabs.ToArray();

		// The combat state's own inspector data.
		_combat.m_playerInfoPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("PlayerInfo");
			GameClient.NetworkView _view = _go.AddComponent<GameClient.NetworkView>();
			_go.AddComponent<KPlayerInfo>().m_nv = _view;
			return _go;
		});
		// A player has no unit until one is produced.
		_combat.m_playerInfoPrefab.GetComponent<KPlayerInfo>().m_unit = null;
		_combat.m_generateAI = true;
		_combat.m_reinfoceLevel1 = new string[] { "BadBoy" };
		_combat.m_reinfoceLevel2 = new string[] { "BadBoy", "Cannon" };
		_combat.m_reinfoceLevel3 = new string[] { "Cannon" };
		_combat.m_reinfoceLevel4 = new string[] { "Cannon", "Hornet" };
		// Scene views carry fixed ids (the same on every peer): the combat state CombatStateViewID, capture points 101...
		GameClient.NetworkView _combatNV = _combat.GetComponent<GameClient.NetworkView>();
		if (_combatNV == null)
			_combatNV = _combat.gameObject.AddComponent<GameClient.NetworkView>();
		_combatNV.tid = CombatStateViewID;

		BuildCombatHUD(_combat);
		// The kill notices: five rows, shown with the battle screen.
		KGuiKillInfoPanel _kills = _combat.m_guiKillInfoPanel;
		_kills.m_guiKillInfoItemList = new KGuiKillInfoItem[5];
		for (int i = 0; i != 5; ++i)
			_kills.m_guiKillInfoItemList[i] = Child(_kills.gameObject, "Kill" + i).AddComponent<KGuiKillInfoItem>();
		_kills.gameObject.SetActive(true);
		// The report's buttons: the last record, and back (to the lobby, or the login screen offline).
		Button(_combat.m_combatReport.gameObject, "LastRecord", "OnShowLastRecord");
		Button(_combat.m_combatReport.gameObject, "Quit", "QuitCombatScene");
		// The battle screen is made when the game first needs it (at login, for the auto-fire
		// setting) and shows only in battle (KCombatState.BeginState shows it).
		s_panelSetUps["UI_Combat_User"] = _go => {
			BuildCombatUser(_go.GetComponent<KGuiCombatUser>(), _mgr);
			_go.SetActive(false);
		};

		foreach (string _map in s_maps)
		{
			string _id = _map;
			Engine.RegisterScene(_id, () => BuildMap(_id, false));
		}
		Engine.RegisterScene("3sceneTutorial", () => BuildMap("3sceneTutorial", true));
		BuildSingle(_mgr);
		BuildBattlePanels(_combat);
	}

	/// <summary>
	/// The head-up objects the combat code instantiates: a head label per unit, capture-point labels,
	/// teleport marks, mini map marks.
	/// </summary>
	static void BuildCombatHUD(KCombatState _combat)
	{
		KGuiHUD _hud = _combat.m_uiHUD;
		_hud.m_headInfoPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("HeadInfo");
			_go.AddComponent<KGuiHeadInfo>();
			return _go;
		});
		_hud.m_resourceBuildingInfoPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("ResourceBuildingInfo");
			KGuiResourceBuilding _rb = _go.AddComponent<KGuiResourceBuilding>();
			GameObject _scale = Child(_go, "Scale");
			_rb.m_scaleTrans = _scale.transform;
			_rb.m_resBuildingName = Label(_scale, "Name", "");
			_rb.m_resProduction = Label(_scale, "Production", "");
			// A captured point's name and bonus: green for one's own side, red for the enemy's.
			_rb.m_friendClr = Color.green;
			_rb.m_enemyClr = Color.red;
			// The capture bar shows while a capture goes on.
			_rb.m_captureUI = Child(_scale, "Capture");
			_rb.m_captureProgress = Child(_rb.m_captureUI, "Progress").AddComponent<UISlider>();
			_rb.m_captureUI.SetActive(false);
			return _go;
		});
		_hud.m_teleportPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("Teleport");
			KGuiTeleport _teleport = _go.AddComponent<KGuiTeleport>();
			_teleport.m_teleportBtn = Call(_go, "Go", _go, "OnTeleport").AddComponent<UIImageButton>();
			_teleport.m_availableTeleportCntLabel = Label(_go, "Count", "");
			return _go;
		});
		// The hit-direction mark fades out over its second.
		_combat.m_guiHitDir.m_curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		// The mini map's buttons: the top view (where the teleport marks show), back, and the VIP offer.
		KGuiMiniMap _miniMap = _combat.m_guiMiniMap;
		CallFrom(_miniMap.m_miniMapBtn, _combat.gameObject, "OnShowTopView");
		CallFrom(_miniMap.m_returnBtn, _combat.gameObject, "OnTurnOffTopView");
		CallFrom(_miniMap.m_upgradeVIPBtn, _combat.gameObject, "OnClickUpgradeVIPBtnInMiniMap");
		_combat.m_guiMiniMap.m_unitMarkPrefab = Engine.Prefab(() => {
			GameObject _go = new GameObject("UnitMark");
			_go.AddComponent<KGuiMiniMapUnit>();
			return _go;
		});
	}

	/// <summary>
	/// The battle screen: the factory (a tab per unit and the buy button, which preorders the
	/// selected unit), the fire, target and weapon buttons, auto fire and the AI proxy, the respawn
	/// box, and the buttons of the chat, record, statement, mini map and faction.
	/// </summary>
	static void BuildCombatUser(KGuiCombatUser _user, KGameManager _mgr)
	{
		GameObject _go = _user.gameObject;
		_user.m_factoryPanel = Child(_go, "FactoryPanel");
		_user.m_unitStatus = new List<KGuiUnitBuyInfo>();
		foreach (KInitUnitParam _unit in _mgr.m_dbUserInfo.m_initUnitList)
		{
			if (_unit.m_factorySlot > 4)
				continue;
			GameObject _tab = Button1(_user.m_factoryPanel, _unit.m_unitName, "OnSelectUnit", _unit.m_unitName);
			KGuiUnitBuyInfo _info = _tab.AddComponent<KGuiUnitBuyInfo>();
			_info.m_labelUnitName = Label(_tab, "Name", _unit.m_unitName);
			_info.m_priceLabel = Label(_tab, "Price", "");
			_user.m_unitStatus.Add(_info);
		}
		_user.m_btnPurchase = Button1(_user.m_factoryPanel, "Buy", "PreorderUnitByUser", "");
		_user.m_msgParam = _user.m_btnPurchase.GetComponent<KGuiString>();
		_user.m_btnUnlockUnit = Button(_user.m_factoryPanel, "Unlock", "OpenPurchaseUnitPanel");
		_user.m_notEnoughMoney = Label(_user.m_factoryPanel, "NotEnoughMoney", "not enough money").gameObject;
		_user.m_notEnoughAmmo = Label(_user.m_factoryPanel, "NotEnoughAmmo", "not enough ammo").gameObject;
		_user.m_reuqireRankGO = Child(_user.m_factoryPanel, "RequireRank");
		_user.m_rankLabel = Label(_user.m_reuqireRankGO, "Rank", "");
		_user.m_curSelectUnit = "";

		_user.m_rightPanel = Child(_go, "RightPanel");
		_user.m_fireBtn = Button(_user.m_rightPanel, "Fire", "OnManualFire");
		Button(_user.m_rightPanel, "ChangeTarget", "OnChangeTarget");
		Button(_user.m_rightPanel, "ChangeWeapon", "OnChangeWeapon");
		Call(_user.m_rightPanel, "AutoFire", _go, "OnSwitchAutoFire");
		Call(_user.m_rightPanel, "AIProxy", _go, "OnSwitchAIProxy");
		_user.m_leftPanel = Child(_go, "LeftPanel");
		Button(_user.m_leftPanel, "Chat", "OnOpenCombatChatPanel");
		Button(_user.m_leftPanel, "Record", "OnOpenRecord");
		Button(_user.m_leftPanel, "Statement", "OnOpenStatementPanel");
		Button(_user.m_leftPanel, "SwitchFaction", "SwitchFaction");
		Button(_user.m_leftPanel, "Store", "OnOpenStorePanel");

		KGuiRespawnUnit _respawn = Child(_go, "Respawn").AddComponent<KGuiRespawnUnit>();
		_respawn.m_cutdownLabel = Label(_respawn.gameObject, "Countdown", "");
		_respawn.m_unitName = Label(_respawn.gameObject, "Unit", "");
		_respawn.m_immediateRespawnBtn = Button(_respawn.gameObject, "ImmediateRespawn", "ImmediateRespawn");
		_respawn.m_upgradeVIPBtn = Button(_respawn.gameObject, "UpgradeVIP", "OpenStoreWithVIPPage");
		_respawn.m_availableRespawnCntLabel = Label(_respawn.gameObject, "RespawnCount", "");
		_respawn.gameObject.SetActive(false);
		_user.m_guiRespawnUnit = _respawn;
		_user.m_factoryPanel.SetActive(false);
	}

	/// <summary>Makes an object of the screen a button calling _method of _target.</summary>
	static void CallFrom(GameObject _go, GameObject _target, string _method)
	{
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		UIButtonMessage _msg = _go.AddComponent<UIButtonMessage>();
		_msg.target = _target;
		_msg.functionName = _method;
	}

	static GameObject EffectPrefab(string _name)
	{
		return Engine.Prefab(() => {
			GameObject _go = new GameObject(_name);
			_go.AddComponent<KEffectLife>();
			return _go;
		});
	}

	/// <summary>
	/// A projectile named after its ammo (the launcher looks the unit's ammo up by that name): a
	/// small body flying straight at the eject speed, exploding on the first thing it strikes.
	/// </summary>
	static GameObject AmmoPrefab(string _name)
	{
		GameObject _effect = EffectPrefab("Explosion");
		return Engine.Prefab(() => {
			GameObject _go = new GameObject(_name);
			_go.layer = LayerMask.NameToLayer("Projectile");
			Rigidbody _rb = _go.AddComponent<Rigidbody>();
			_rb.useGravity = false;
			_go.AddComponent<SphereCollider>().radius = 0.3f;
			KOnExplosionHitInfo _hit = _go.AddComponent<KOnExplosionHitInfo>();
			_hit.m_expRadius = 3f;
			_hit.m_expEffect = _effect;
			_hit.m_eAmmoType = (EAmmoType)System.Enum.Parse(typeof(EAmmoType), "e" + _name);
			KProjectileExp _proj = _go.AddComponent<KProjectileExp>();
			_proj.m_hitInfo = _hit;
			_proj.m_maxFlyTimer = new KTimer(3f);
			_proj.m_destroyTimer = new KTimer(0.5f);
			return _go;
		});
	}

	/// <summary>
	/// A unit: the KUnit root with its network view and nav agent, a collider part the detectors
	/// aim at, health, navigation (fixed for the headquarters), and for armed units detection, fire
	/// control with one launcher and the AI task chain (aim and fire; avoid; guard or engage;
	/// capture or assault).
	/// </summary>
	static GameObject UnitPrefab(KInitUnitParam _param, GameObject _ammo, float _strikeRange)
	{
		bool _isHQ = _param.m_factorySlot == 6;
		GameObject _prefab = Engine.Prefab(() => {
			GameObject _go = new GameObject(_param.m_unitName);
			GameClient.NetworkView _view = _go.AddComponent<GameClient.NetworkView>();
			KUnit _unit = _go.AddComponent<KUnit>();
			_unit.m_nv = _view;
			_unit.m_eUnitType = _param.m_eUnitType == KInitUnitParam.EUnitType.eAircraftUnit ? EUnitType.eSkyUnit : EUnitType.eSurfaceUnit;
			_unit.m_isFixedUnit = _isHQ;
			// The point above the unit that its head label follows.
			_unit.m_lockTrans = Child(_go, "Lock").transform;
			_unit.m_lockTrans.localPosition = new Vector3(0f, 4f, 0f);

			GameObject _body = Child(_go, "Body");
			_body.transform.localPosition = new Vector3(0f, 1f, 0f);
			BoxCollider _box = _body.AddComponent<BoxCollider>();
			_box.size = _isHQ ? new Vector3(8f, 2f, 8f) : new Vector3(3f, 2f, 4f);
			KUnitCollider _uc = _body.AddComponent<KUnitCollider>();
			_uc.m_canAim = true;
			_uc.m_nv = _view;
			_uc.m_colliderR = _isHQ ? 4f : 0f;

			KHealthCpt _health = _go.AddComponent<KHealthCpt>();
			_health.m_damageEffects = new KDamageEffect[0];
			_unit.m_healthCpt = _health;
			_health.m_nv = _view;
			if (_isHQ)
			{
				_unit.m_navCpt = _go.AddComponent<KNavCptFix>();
				_unit.m_navCpt.m_nv = _view;
				return _go;
			}

			NavMeshAgent _agent = _go.AddComponent<NavMeshAgent>();
			_agent.speed = _param.m_speed;
			KNavCptLand _nav = _go.AddComponent<KNavCptLand>();
			_nav.m_velSpd = _param.m_speed;
			_nav.m_navAgent = _agent;
			KDetectCpt _detect = _go.AddComponent<KDetectCpt>();
			_detect.m_detectRange = _param.m_detectRange;

			GameObject _muzzle = Child(_go, "Muzzle");
			_muzzle.transform.localPosition = new Vector3(0f, 1.5f, 2.5f);
			_muzzle.AddComponent<GameClient.NetworkView>();
			KLauncherLOS _launcher = _muzzle.AddComponent<KLauncherLOS>();
			_launcher.m_mainLaunchTrans = _muzzle.transform;
			_launcher.m_strikeRange = _strikeRange;
			// A turret that turns all round: the placeholder has no aiming axes.
			_launcher.m_tolerateFireAngle = 180f;
			KAmmoInfo _ammoInfo = new KAmmoInfo();
			_ammoInfo.m_ammo.m_prefabGO = _ammo;
			_ammoInfo.m_ammo.m_transList = new Transform[] { _muzzle.transform };
			_ammoInfo.m_ammoCnt = new KEncryptInt(0);
			_ammoInfo.m_ejectSpd = 80f;
			_launcher.m_ammoList = new KAmmoInfo[] { _ammoInfo };
			_launcher.m_ignoreColliders = new Collider[] { _box };
			_launcher.m_rotAxisLOSList = new KRotAxisLOS[0];
			_launcher.m_rotAxisNLOSList = new KRotAxisNLOS[0];
			_launcher.m_muzzleFlashList = new KMuzzleFlash[0];
			KFireControlCpt _fire = _go.AddComponent<KFireControlCpt>();
			_fire.m_weaponList = new KWeapon[] { _launcher };

			KAITaskMgrCpt _tasks = _go.AddComponent<KAITaskMgrCpt>();
			GameObject _ai = Child(_go, "AI");
			KAITaskNodeParalle _fireNode = Child(_ai, "FireNode").AddComponent<KAITaskNodeParalle>();
			_fireNode.m_tasks = new KAITask[] { Task<KAITaskAiming>(_fireNode, "taskAiming"), Task<KAITaskFire>(_fireNode, "taskFire") };
			KAITaskNodeParalle _avoidNode = Child(_ai, "AvoidNode").AddComponent<KAITaskNodeParalle>();
			_avoidNode.m_tasks = new KAITask[] { Task<KAITaskAvoid>(_avoidNode, "taskAvoid") };
			KAITaskNodeSelector _combatNode = Child(_ai, "CombatNode").AddComponent<KAITaskNodeSelector>();
			_combatNode.m_defaultSelectTask = Task<KAITaskGuard>(_combatNode, "taskGuard");
			_combatNode.m_tasks = new KAITask[] { _combatNode.m_defaultSelectTask, Task<KAITaskEngage>(_combatNode, "taskEngage") };
			KAITaskNodeSelector _orderNode = Child(_ai, "OrderNode").AddComponent<KAITaskNodeSelector>();
			_orderNode.m_tasks = new KAITask[] { Task<KAITaskCapture>(_orderNode, "taskCapture"), Task<KAITaskAssult>(_orderNode, "taskAssult") };
			_fireNode.m_nextTN = _avoidNode;
			_avoidNode.m_nextTN = _combatNode;
			_combatNode.m_nextTN = _orderNode;
			_tasks.m_rootTN = _fireNode;
			_unit.m_detectCpt = _detect;
			_unit.m_navCpt = _nav;
			_unit.m_fireCtlSysCpt = _fire;
			_unit.m_taskMgrCpt = _tasks;
			foreach (KUnitComponent _part in new KUnitComponent[] { _nav, _detect, _fire, _tasks })
				_part.m_nv = _view;
			_launcher.m_nv = _muzzle.GetComponent<GameClient.NetworkView>();
			return _go;
		});
		// The placeholder units mount no stealth or interceptor (the mount flags find none).
		KUnit _placeholder = _prefab.GetComponent<KUnit>();
		_placeholder.m_plasmaStealthCpt = null;
		_placeholder.m_laserInterceptorCpt = null;
		return _prefab;
	}

	static T Task<T>(KAITaskNode _node, string _name) where T : KAITask
	{
		T _task = _node.gameObject.AddComponent<T>();
		_task.m_taskName = _name;
		return _task;
	}

	/// <summary>
	/// A battle map: faction 0's base to the south, faction 1's to the north, three capture points
	/// across the middle.
	/// </summary>
	static void BuildMap(string _name, bool _isTutorial)
	{
		GameObject _map = new GameObject(_name);

		GameObject _ground = Child(_map, "Ground");
		_ground.layer = c_groundLayer;
		_ground.transform.position = new Vector3(0f, -0.5f, 0f);
		_ground.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);

		// The camera rig the combat state binds the player's unit to.
		GameObject _rig = Child(_map, "RTSCamera");
		KRTSCamera _rts = _rig.AddComponent<KRTSCamera>();
		GameObject _camTrans = Child(_rig, "CamTrans");
		_rts.m_camTrans = _camTrans.transform;
		GameObject _cam = Child(_camTrans, "Main Camera");
		_cam.tag = "MainCamera";
		_cam.AddComponent<Camera>();
		GameObject _top = Child(_map, "TopView");
		_top.transform.position = new Vector3(0f, 250f, 0f);
		_top.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		_rts.m_topViewTans = _top.transform;

		// Bases: spawn points per factory slot, the headquarters.
		Transform[] _bases = new Transform[2];
		for (int _fac = 0; _fac != 2; ++_fac)
		{
			float _side = _fac == 0 ? -1f : 1f;
			GameObject _base = Child(_map, "Base" + _fac);
			_base.transform.position = new Vector3(0f, 0f, 110f * _side);
			_bases[_fac] = _base.transform;
			for (int _slot = 0; _slot != 5; ++_slot)
			{
				KRespawnPos _pos = Child(_base, "Respawn" + _slot).AddComponent<KRespawnPos>();
				_pos.m_facID = _fac;
				_pos.m_factorySlot = _slot;
				_pos.transform.position = new Vector3(-12f + 6f * _slot, 0f, 90f * _side);
				_pos.transform.rotation = Quaternion.Euler(0f, _fac == 0 ? 0f : 180f, 0f);
			}
			KHQPos _hq = Child(_base, "HQ").AddComponent<KHQPos>();
			_hq.transform.position = _base.transform.position;
			_hq.m_facID = _fac;
			_hq.m_factorySlot = 0;
			_hq.m_rdr = _hq.gameObject.AddComponent<MeshRenderer>();
		}

		// Capture points.
		GameObject _rbs = Child(_map, "ResourceBuildings");
		string[] _rbNames = { "eResBuilding_Oil", "eResBuilding_Mine", "eResBuilding_Factory" };
		for (int i = 0; i != 3; ++i)
		{
			GameObject _go = Child(_rbs, "ResourceBuilding" + i);
			_go.AddComponent<GameClient.NetworkView>().tid = 101 + i;
			KResourceBuilding _rb = _go.AddComponent<KResourceBuilding>();
			_rb.m_name = _rbNames[i];
			_rb.m_firstCaptureBonus = 500;
			_rb.m_captureTrans = _go.transform;
			_rb.m_uiTrans = Child(_go, "UI").transform;
			_rb.m_defensiveCannonTrans = Child(_go, "Cannon").transform;
			GameObject _zone = Child(_go, "CaptureZone");
			_zone.layer = LayerMask.NameToLayer("Ignore Raycast");
			SphereCollider _sphere = _zone.AddComponent<SphereCollider>();
			_sphere.isTrigger = true;
			_sphere.radius = 10f;
			_zone.AddComponent<Rigidbody>().isKinematic = true;
			_zone.AddComponent<KTrigger>().m_notifyGO = _go;
			if (i == 1)
				_rb.m_teleportTrans = Child(_go, "Teleport").transform;
			// Placed with its parts (a new child keeps its world position, the origin).
			_go.transform.position = new Vector3(-50f + 50f * i, 0f, 0f);
		}

		// The computer commanders, one per faction, on the faction's layer.
		GameObject _grp = Child(_map, "AICommanders");
		KAICommanderGroup _group = _grp.AddComponent<KAICommanderGroup>();
		_group.m_cmders = new KAICommander[2];
		for (int _fac = 0; _fac != 2; ++_fac)
		{
			KAICommander _cmd = Child(_grp, "Commander" + _fac).AddComponent<KAICommander>();
			_cmd.gameObject.layer = c_fac0Layer + _fac;
			_cmd.m_rbsGrp = _rbs;
			_cmd.m_ownBaseTrans = _bases[_fac];
			_cmd.m_enemyBaseTrans = _bases[1 - _fac];
			_group.m_cmders[_fac] = _cmd;
		}

		// A destroyed headquarters plays the base's detonation, then the battle ends.
		Child(_map, "BaseDetonation").AddComponent<KBaseDetonation>();

		new GameObject("InitScene").AddComponent<KInitScene>().m_initMsg = "InitCombatScene";
		if (_isTutorial)
			new GameObject("InitTutorial").AddComponent<KInitScene>().m_initMsg = "InitTutorialCombatLogic";
	}
}

/// <summary>
/// The map's base detonation: the headquarters' fall ("DetornateBase0"/"DetornateBase1", sent by
/// KPlayerInfo) plays for a few seconds, then the scene tells the combat state the battle is over
/// ("EndCombatScene").
/// </summary>
public class KBaseDetonation : MonoBehaviour
{
	public float m_delay = 3f;
	KMsgHandler0 m_msgBase0, m_msgBase1;
	float m_endTime = -1f;

	void Awake()
	{
		m_msgBase0 = new KMsgHandler0(OnDetonate);
		m_msgBase0.SubscribeMsg("DetornateBase0", -1);
		m_msgBase1 = new KMsgHandler0(OnDetonate);
		m_msgBase1.SubscribeMsg("DetornateBase1", -1);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgBase0);
		KMessageManager.UnSubscribeMsg(m_msgBase1);
	}

	void OnDetonate()
	{
		if (m_endTime < 0f)
			m_endTime = Time.time + m_delay;
	}

	void Update()
	{
		if (m_endTime >= 0f && Time.time >= m_endTime)
		{
			m_endTime = -1f;
			new KMsg("EndCombatScene").Emit(-1, true);
		}
	}
}

/// <summary>
/// An effect's life (what the particle system's own end would be): the object goes after a second.
/// </summary>
public class KEffectLife : MonoBehaviour
{
	void Start()
	{
		Destroy(gameObject, 1f);
	}
}
