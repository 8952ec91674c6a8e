// The rooms of the lobby: the combat-mode buttons that open quick match and friend battles, the
// multiplayer panel (players of both teams, countdown, chat) and the friend-combat panel (room list,
// map and mode choice, the room itself), and the networked objects they need: fixed view ids for the
// scene objects that receive RPCs, and the player-info object every peer creates for each player.
using UnityEngine;
using NetworkView = GameClient.NetworkView;
using NetworkViewID = GameClient.NetworkViewID;

public static partial class Scenes
{
	// Inspector view ids of the scene objects that send and receive RPCs; the same on every peer, and
	// below the blocks Network allocates from (10000 and up).
	public const int CombatStateViewID = 9001;
	public const int MultiPlayerPanelViewID = 9002;
	public const int FriendCombatPanelViewID = 9003;

	// Player rows per team in the room panels (friend rooms hold up to KDBUserInfo.m_maxTeamSize).
	const int RoomSlots = 8;
	const int ChatLines = 5;

	static partial void BuildRooms(KGameManager _mgr)
	{
		BuildRoomNetworking(_mgr);

		KEntryState _entry = _mgr.m_entryState;
		if (_entry.m_gameModeList.Length == 0)
			_entry.m_gameModeList = new string[] { "AgainstMode", "CooperationMode", "ChallengeMode" };

		// The lobby's battle button opens the combat-mode panel with the match kinds.
		if (!Sends(_entry.gameObject, "OnOpenCombatModePanel"))
			Button(_entry.m_topPanel, "Battle", "OnOpenCombatModePanel");
		Button(_entry.m_combatModePanel, "QuickMatch", "OnOpenMultiPlayerPanel");
		Button(_entry.m_combatModePanel, "FriendBattle", "OnOpenFriendCombatPanel");
		if (!Sends(_entry.m_combatModePanel, "OnCloseCombatModePanel"))
			Button(_entry.m_combatModePanel, "Back", "OnCloseCombatModePanel");

		// The room panels are the lobby's: they go when the battle's state takes over (the lobby's
		// state hides its UI), and the lobby closes them when it comes back.
		s_panelParents["MultiPlayerPanel"] = _entry.m_ui.transform;
		s_panelParents["FriendCombatPanel"] = _entry.m_ui.transform;
		// Likewise the battle screen is the combat state's: it goes when a player leaves the battle.
		s_panelParents["UI_Combat_User"] = _mgr.m_combatState.m_ui.transform;

		// A player leaves a battle from its top bar (the combat state goes back to the lobby and
		// leaves the room; the others see the player go).
		if (!Sends(_mgr.m_combatState.m_uiTopPanel, "QuitCombatScene"))
			Button(_mgr.m_combatState.m_uiTopPanel, "Quit", "QuitCombatScene");

		s_panelSetUps["MultiPlayerPanel"] = _go => {
			KGuiMultiPlayerPanel _panel = _go.GetComponent<KGuiMultiPlayerPanel>();
			_go.AddComponent<NetworkView>().tid = MultiPlayerPanelViewID;
			_panel.m_friendList = RoomSlotRows(Child(_go, "Friends"), "Friend");
			_panel.m_enemyList = RoomSlotRows(Child(_go, "Enemies"), "Enemy");
			_panel.m_mapNameLabel = Label(_go, "Map", "");
			_panel.m_gameModeLabel = Label(_go, "Mode", "");
			_panel.m_cutdownLabel = Label(_go, "Countdown", "");
			_panel.m_switchFacBtn = Button(_go, "SwitchFaction", "SwitchFaction");
			_panel.m_closeRoomBtn = Button1(_go, "Leave", "OnCloseMultiPlayerPanel", 1);
			_panel.m_chatLabelList = ChatRows(_go);
			UILabel _label;
			_panel.m_inputText = Input(_go, "ChatInput", out _label);
			Button(_go, "Send", "SendText");
		};

		s_panelSetUps["FriendCombatPanel"] = _go => {
			KGuiFriendCombatPanel _panel = _go.GetComponent<KGuiFriendCombatPanel>();
			_go.AddComponent<NetworkView>().tid = FriendCombatPanelViewID;

			// The list of friend rooms, with map and mode choice and the create button.
			_panel.m_lobbyUI = Child(_go, "Lobby");
			_panel.m_mapNameLabel = Label(_panel.m_lobbyUI, "Map", "");
			_panel.m_gameModeLabel = Label(_panel.m_lobbyUI, "Mode", "");
			Call(_panel.m_lobbyUI, "PrevMap", _go, "SelectPreMap");
			Call(_panel.m_lobbyUI, "NextMap", _go, "SelectNextMap");
			Call(_panel.m_lobbyUI, "PrevMode", _go, "SelectPreGameMode");
			Call(_panel.m_lobbyUI, "NextMode", _go, "SelectNextGameMode");
			_panel.m_gameModeDescList = new GameObject[_entry.m_gameModeList.Length];
			for (int i = 0; i != _panel.m_gameModeDescList.Length; ++i)
				_panel.m_gameModeDescList[i] = Label(_panel.m_lobbyUI, "ModeDesc" + i, _entry.m_gameModeList[i]).gameObject;
			Call(_panel.m_lobbyUI, "CreateRoom", _go, "CreateRoom");
			Button(_panel.m_lobbyUI, "Close", "OnCloseFriendCombatPanel");
			_panel.m_lobbyScrollUI = Child(_go, "Rooms");
			_panel.m_parentTrans = Child(_panel.m_lobbyScrollUI, "List").transform;
			_panel.m_prefabRIGO = Engine.Prefab(() => {
				GameObject _item = new GameObject("RoomItem");
				_item.AddComponent<BoxCollider>();
				_item.AddComponent<UIButton>();
				KGuiRoomItem _row = _item.AddComponent<KGuiRoomItem>();
				_row.m_param = _item.AddComponent<KGuiString>();
				_item.AddComponent<KGuiEvent1>().m_msgOnClick = "OnJoinFriendRoom";
				_row.m_hostNameLabel = Label(_item, "Host", "");
				return _item;
			});

			// The room: both teams, start (host), faction switch, leave, chat.
			_panel.m_roomUI = Child(_go, "Room");
			_panel.m_friendList = RoomSlotRows(Child(_panel.m_roomUI, "Friends"), "Friend");
			_panel.m_enemyList = RoomSlotRows(Child(_panel.m_roomUI, "Enemies"), "Enemy");
			_panel.m_roomMapNameLabel = Label(_panel.m_roomUI, "Map", "");
			_panel.m_roomGameModeLabel = Label(_panel.m_roomUI, "Mode", "");
			_panel.m_startGameBtn = Call(_panel.m_roomUI, "Start", _go, "LaunchGame");
			_panel.m_switchFacBtn = Button(_panel.m_roomUI, "SwitchFaction", "SwitchFaction");
			_panel.m_closeRoomBtn = Button1(_panel.m_roomUI, "Leave", "OnCloseFriendCombatPanelFromRoom", 1);
			_panel.m_chatLabelList = ChatRows(_panel.m_roomUI);
			UILabel _label;
			_panel.m_inputText = Input(_panel.m_roomUI, "ChatInput", out _label);
			Button(_panel.m_roomUI, "Send", "SendText");
			_panel.m_roomUI.SetActive(false);
		};
	}

	/// <summary>
	/// What the combat state needs to take part in a room, where the battle's part of the scenes has
	/// not given it: its network view, the parent of the player infos and the player-info object.
	/// </summary>
	static void BuildRoomNetworking(KGameManager _mgr)
	{
		KCombatState _combat = _mgr.m_combatState;
		// The combat state's RPCs (SyncCreatePlayerInfo, SyncPlayerInfo...) find it by this id on every
		// peer; a view left at tid 0 would share the id of every view not yet given one.
		NetworkView _view = _combat.GetComponent<NetworkView>();
		if (_view == null)
			_view = _combat.gameObject.AddComponent<NetworkView>();
		if (_view.tid == 0)
			_view.tid = CombatStateViewID;
		if (_mgr.m_playerListTrans == null)
			_mgr.m_playerListTrans = Child(_mgr.gameObject, "PlayerList").transform;
		if (_combat.m_playerInfoPrefab == null || _combat.m_playerInfoPrefab.GetComponent<KPlayerInfo>() == null)
		{
			KPlayerInfo _pi = null;
			_combat.m_playerInfoPrefab = Engine.Prefab(() => {
				GameObject _go = new GameObject("PlayerInfo");
				_go.AddComponent<NetworkView>();
				_pi = _go.AddComponent<KPlayerInfo>();
				return _go;
			});
			// A player has no unit and no preordered unit until the battle gives them.
			_pi.m_unit = null;
			_pi.m_lastPreorderUnit = null;
		}
	}

	/// <summary>True when a button under _root already sends _msg.</summary>
	static bool Sends(GameObject _root, string _msg)
	{
		foreach (KGuiEvent _event in _root.GetComponentsInChildren<KGuiEvent>(true))
			if (_event.m_msgOnClick == _msg)
				return true;
		return false;
	}

	static KGuiPlayerRoomInfo[] RoomSlotRows(GameObject _parent, string _name)
	{
		KGuiPlayerRoomInfo[] _rows = new KGuiPlayerRoomInfo[RoomSlots];
		for (int i = 0; i != _rows.Length; ++i)
		{
			GameObject _go = Child(_parent, _name + i);
			_rows[i] = _go.AddComponent<KGuiPlayerRoomInfo>();
			_rows[i].m_name = Label(_go, "Name", "");
			_rows[i].m_rank = Label(_go, "Rank", "");
			_rows[i].m_aiDesc = Label(_go, "Open", "(open)");
		}
		return _rows;
	}

	static UILabel[] ChatRows(GameObject _parent)
	{
		GameObject _chat = Child(_parent, "Chat");
		UILabel[] _lines = new UILabel[ChatLines];
		for (int i = 0; i != _lines.Length; ++i)
			_lines[i] = Label(_chat, "Line" + i, "");
		return _lines;
	}
}
