// The single-player campaign of the lobby: the button of the combat-mode panel that opens it, and
// the campaign panel (KGuiSinglePlayerPanel): five map groups of three missions each (a mission is a
// button sending "OnSelectMap" with its map and slot), the briefing with the player's and the
// computer players' rows and the begin button ("OnStartSinglePlayerBattle"), and the close button.
// The five groups play the five maps of the lobby's map list; the maps beyond the two of the start
// program are registered here as battle maps.
using UnityEngine;

public static partial class Scenes
{
	// The maps of the groups after Map01 and Map02 (their names are the local text table's "eMap_" ids).
	static readonly string[] s_singleExtraMaps = { "RocketIsland", "OilIsland", "OverlordIsland" };
	static readonly string[] s_difficultyNames = { "Easy", "Normal", "Hard" };
	const int SingleMapGroups = 5, SingleMissions = 3, SingleRows = 6;

	static void BuildSingle(KGameManager _mgr)
	{
		KEntryState _entry = _mgr.m_entryState;

		// KGuiSinglePlayerPanel counts five map groups, each playing the map of its index.
		if (_entry.m_mapList.Length < SingleMapGroups)
		{
			KMapItem[] _maps = new KMapItem[SingleMapGroups];
			for (int i = 0; i != SingleMapGroups; ++i)
			{
				if (i < _entry.m_mapList.Length)
				{
					_maps[i] = _entry.m_mapList[i];
					continue;
				}
				string _id = s_singleExtraMaps[i - _entry.m_mapList.Length];
				_maps[i] = new KMapItem { m_mapID = _id, m_mapName = _id };
				Engine.RegisterScene(_id, () => BuildMap(_id, false));
			}
			_entry.m_mapList = _maps;
		}

		Button(_entry.m_combatModePanel, "SinglePlayer", "OnOpenSinglePlayerPanel");

		// The map tab the panel opens on.
		_entry.m_mapListTabMgr.m_curTab = null;
		_entry.m_defaultMapTab.m_tabMgr = _entry.m_mapListTabMgr;

		KGuiSinglePlayerPanel _panel = _entry.m_guiSinglePlayerPanel;
		GameObject _go = _panel.gameObject;
		Button(_panel.m_ui, "Close", "OnCloseSinglePlayerPanel");

		// The missions: easy, normal, hard on each map; the computer players' ranks grow with the map
		// and the difficulty (rank levels 1-22, the end excluded).
		_panel.m_mapItemGrp = new KMapItemGrp[SingleMapGroups];
		for (int _map = 0; _map != SingleMapGroups; ++_map)
		{
			GameObject _grpGO = Child(_panel.m_uiScroll, "Map" + _map);
			Label(_grpGO, "Name", _entry.m_mapList[_map].m_mapName);
			KMapItemGrp _grp = new KMapItemGrp();
			_grp.m_guiMapItemList = new KGuiMapItem[SingleMissions];
			for (int _slot = 0; _slot != SingleMissions; ++_slot)
			{
				GameObject _itemGO = Child(_grpGO, "Mission" + _slot);
				_itemGO.AddComponent<BoxCollider>();
				_itemGO.AddComponent<UIButton>();
				KGuiInt2 _param = _itemGO.AddComponent<KGuiInt2>();
				_param.m_param1 = _map;
				_param.m_param2 = _slot;
				_itemGO.AddComponent<KGuiEvent2>().m_msgOnClick = "OnSelectMap";
				KGuiMapItem _item = _itemGO.AddComponent<KGuiMapItem>();
				_item.m_mapID = _map;
				_item.m_difficulty = _slot;
				_item.m_lockGO = Label(_itemGO, "Locked", "locked").gameObject;
				_item.m_frameGrp = new UISprite[0];
				_item.m_signSprite = Child(_itemGO, "Sign").AddComponent<UISprite>();
				_item.m_mapSprite = Child(_itemGO, "Picture").AddComponent<UISprite>();
				_item.m_mapNameLabel = Label(_itemGO, "Mission", "Mission " + (_slot + 1));
				_item.m_difficultyLabel = Label(_itemGO, "Difficulty", s_difficultyNames[_slot]);
				int _low = 1 + 4 * _map + 2 * _slot;
				_item.m_friendAIInfoList = new KAIInfo[] { new KAIInfo { m_num = 2, m_startRankIdx = _low, m_endRankIdx = _low + 2 } };
				_item.m_enemyAIInfoList = new KAIInfo[] { new KAIInfo { m_num = 3 + _slot, m_startRankIdx = _low, m_endRankIdx = _low + 3 } };
				_grp.m_guiMapItemList[_slot] = _item;
			}
			_panel.m_mapItemGrp[_map] = _grp;
		}

		// The briefing: the player and the computer players of both sides, begin and back.
		GameObject _intro = _panel.m_uiIntroMap;
		_panel.m_friendList = RoomInfoRows(Child(_intro, "Friends"), "Friend");
		_panel.m_enemyList = RoomInfoRows(Child(_intro, "Enemies"), "Enemy");
		Reparent(_panel.m_mapTex.gameObject, _intro);
		Reparent(_panel.m_modeLabel.gameObject, _intro);
		Reparent(_panel.m_missionLabel.gameObject, _intro);
		Reparent(_panel.m_mapNameLabel.gameObject, _intro);
		Reparent(_panel.m_lockGO, _intro);
		Label(_panel.m_lockGO, "Text", "locked");
		GameObject _begin = _panel.m_beginCombatBtn;
		_begin.name = "Begin";
		Reparent(_begin, _intro);
		_begin.AddComponent<BoxCollider>();
		_begin.AddComponent<UIButton>();
		_begin.AddComponent<KGuiEvent>().m_msgOnClick = "OnStartSinglePlayerBattle";
		Call(_intro, "Back", _go, "OnEnable");
		// What the engine made up for the selected mission is not one of the missions.
		Object.DestroyImmediate(_panel.m_curSelMapItem.gameObject);
		_panel.m_curSelMapItem = _panel.m_mapItemGrp[0].m_guiMapItemList[0];
	}

	static KGuiPlayerRoomInfo[] RoomInfoRows(GameObject _parent, string _name)
	{
		KGuiPlayerRoomInfo[] _rows = new KGuiPlayerRoomInfo[SingleRows];
		for (int i = 0; i != SingleRows; ++i)
		{
			GameObject _row = Child(_parent, _name + i);
			KGuiPlayerRoomInfo _info = _row.AddComponent<KGuiPlayerRoomInfo>();
			_info.m_headIcon = Child(_row, "Head").AddComponent<UISprite>();
			_info.m_rankIcon = Child(_row, "RankIcon").AddComponent<UISprite>();
			_info.m_vipIcon = Child(_row, "Vip").AddComponent<UISprite>();
			_info.m_name = Label(_row, "Name", "");
			_info.m_rank = Label(_row, "Rank", "");
			_info.m_aiDesc = Label(_row, "AI", "");
			_rows[i] = _info;
		}
		return _rows;
	}

	static void Reparent(GameObject _go, GameObject _parent)
	{
		_go.transform.parent = _parent.transform;
	}
}

public static partial class Scenes
{
	const int RecordRows = 12;
	// The quick statements of the battle chat.
	static readonly string[] s_statements = { "Attack!", "Defend the base!", "Capture the points!", "Need help!" };

	/// <summary>
	/// The battle's panels: the chat (lines, input, to team, to all, the statements, close), the
	/// statements (a row each, sending its index) and the record (a row per player, with the friend
	/// request of the row, and close).
	/// </summary>
	static void BuildBattlePanels(KCombatState _combat)
	{
		KGuiChatPanel _chat = _combat.m_guiChatPanel;
		_chat.m_chatLabelList = ChatRows(_chat.gameObject);
		UILabel _input;
		Input(_chat.gameObject, "ChatInput", out _input);
		_chat.m_inputLabel = _input;
		Button(_chat.gameObject, "ToTeam", "OnChatToTeam");
		Button(_chat.gameObject, "ToAll", "OnChatToAll");
		Button(_chat.gameObject, "Statements", "OnOpenStatementPanel");
		Button(_chat.gameObject, "Close", "OnCloseCombatChatPanel");
		CallFrom(_combat.m_guiChatBtn, _combat.gameObject, "OnOpenChatPanel");

		s_panelSetUps["UI_StatementPanel"] = _go => {
			KGuiStatementPanel _panel = _go.GetComponent<KGuiStatementPanel>();
			_panel.m_guiStatementItemList = new KGuiStatementItem[s_statements.Length];
			for (int i = 0; i != s_statements.Length; ++i)
			{
				KGuiStatementItem _item = Button1(_go, "Statement" + i, "OnClickStatement", i).AddComponent<KGuiStatementItem>();
				_item.m_statementLabel = Label(_item.gameObject, "Text", s_statements[i]);
				_item.m_chooseIcon = Child(_item.gameObject, "Chosen").AddComponent<UISprite>();
				_item.m_chooseIcon.spriteName = "chosen";
				_panel.m_guiStatementItemList[i] = _item;
			}
			Button(_go, "Close", "OnCloseStatementPanel");
		};

		s_panelSetUps["UI_Record"] = _go => {
			KGuiRecordManager _record = _go.GetComponent<KGuiRecordManager>();
			_record.m_records = new KGuiPlayerRecord[RecordRows];
			for (int i = 0; i != RecordRows; ++i)
			{
				KGuiPlayerRecord _row = Child(_go, "Row" + i).AddComponent<KGuiPlayerRecord>();
				GameObject _rowGO = _row.gameObject;
				_row.m_rank = Label(_rowGO, "Rank", "");
				_row.m_rankIcon = Child(_rowGO, "RankIcon").AddComponent<UISprite>();
				_row.m_vipIcon = Child(_rowGO, "Vip").AddComponent<UISprite>();
				_row.m_headIcon = Child(_rowGO, "Head").AddComponent<UISprite>();
				_row.m_highLightBK = Child(_rowGO, "Me").AddComponent<UISprite>();
				_row.m_name = Label(_rowGO, "Name", "");
				_row.m_score = Label(_rowGO, "Score", "");
				_row.m_killCnt = Label(_rowGO, "Kills", "");
				_row.m_deadCnt = Label(_rowGO, "Deaths", "");
				_row.m_friendDesc = Label(_rowGO, "Friend", "");
				_row.m_addFriendBtn = Button1(_rowGO, "AddFriend", "CombatRequestFriend", i);
				_row.m_guiInt = _row.m_addFriendBtn.GetComponent<KGuiInt>();
				_record.m_records[i] = _row;
			}
			_record.m_close = Button(_go, "Close", "OnCloseRecord");
		};
	}
}
