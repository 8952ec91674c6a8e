// What the lobby's friend, world chat and legion screens would hold: the openers in the lobby's top
// panel, the friend panel's rows, views and buttons, the world chat's lines, and the legion panel's
// views and buttons, with the message names and method names the game's code subscribes or calls.
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildSocial(KGameManager _mgr)
	{
		KEntryState _entry = _mgr.m_entryState;
		// In the top panel, which stays on while a new player's gift pack hides the left one.
		GameObject _top = _entry.m_topPanel;
		// The friend and chat panels are reached only by name from the lobby (KEntryState's private
		// openers); the legion panel by KGameManager.MakeGuiLegionPanelAlive, as the relation panel's
		// MakeGetGuiRelationPanelAlive beside it.
		Call(_top, "Friends", _entry.gameObject, "OnOpenRelationPanel");
		Call(_top, "WorldChat", _entry.gameObject, "OnOpenWorldChatPanel");
		GameObject _legionBtn = Call(_top, "Legion", _mgr.gameObject, "MakeGuiLegionPanelAlive");
		// A second open finds the panel made and hidden: show it again.
		_legionBtn.AddComponent<LegionOpener>();

		s_panelSetUps["RelationPanel"] = _go => BuildRelationPanel(_go, _entry, _mgr.m_dbUserInfo.m_maxChatItem);
		s_panelSetUps["WorldChatPanel"] = _go => BuildWorldChatPanel(_go, _entry);
		s_panelSetUps["LegionPanel"] = BuildLegionPanel;
	}

	/// <summary>Shows the legion panel again after it was closed (the first click makes it).</summary>
	class LegionOpener : MonoBehaviour
	{
		void OnClick()
		{
			KGameManager.GetGuiLegionPanel().gameObject.SetActive(true);
		}
	}

	static GameObject Switch(GameObject _parent, string _name, GameObject _show, GameObject _hide)
	{
		GameObject _go = Child(_parent, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		_go.AddComponent<UIButtonActivate>().target = _show;
		UIButtonActivate _off = _go.AddComponent<UIButtonActivate>();
		_off.target = _hide;
		_off.state = false;
		return _go;
	}

	static void BuildRelationPanel(GameObject _go, KEntryState _entry, int _maxLines)
	{
		KGuiRelationPanel _relation = _go.GetComponent<KGuiRelationPanel>();
		_relation.m_offsetY = -40;
		_relation.m_uiRelationPanel = Child(_go, "FriendList");
		_relation.m_parentTrans = Child(_relation.m_uiRelationPanel, "Rows").transform;
		_relation.m_onlineDescLabel = Label(_relation.m_uiRelationPanel, "Online", "");
		_relation.m_personItemPrefab = Engine.Prefab(() => {
			GameObject _item = new GameObject("PersonItem");
			KGuiPersonItem _person = _item.AddComponent<KGuiPersonItem>();
			_person.m_nameLabel = Label(_item, "Name", "");
			_person.m_rankLabel = Label(_item, "Rank", "");
			_item.AddComponent<BoxCollider>();
			_item.AddComponent<UIButton>();
			_item.AddComponent<KGuiPersonItemParam>().m_param1 = _person;
			_item.AddComponent<KGuiEvent1>().m_msgOnClick = "OnSelectPersonItem";
			return _item;
		});

		// The add-friend view takes the friend list's place while it is open.
		_relation.m_uiAddFriendPanel = Child(_go, "AddFriend");
		KGuiAddFriendPanel _add = _relation.m_uiAddFriendPanel.AddComponent<KGuiAddFriendPanel>();
		Input(_add.gameObject, "Name", out _add.m_userNameLabel);
		Input(_add.gameObject, "Text", out _add.m_requestInfoLabel);
		Call(_add.gameObject, "Send", _add.gameObject, "SendAddFriendRequest");
		Switch(_add.gameObject, "Back", _relation.m_uiRelationPanel, _add.gameObject);
		Switch(_relation.m_uiRelationPanel, "AddFriend", _add.gameObject, _relation.m_uiRelationPanel);

		KGuiRequestFriendPanel _request = Child(_go, "FriendRequest").AddComponent<KGuiRequestFriendPanel>();
		_request.m_uiRelationPanel = _relation;
		_request.m_name = Label(_request.gameObject, "Name", "");
		_request.m_verifyLabel = Label(_request.gameObject, "Text", "");
		Call(_request.gameObject, "Agree", _request.gameObject, "AgreeFriend");
		Call(_request.gameObject, "Refuse", _request.gameObject, "RefuseFriend");
		_relation.m_guiRequestFriendPanel = _request;

		// The chat with the friend selected; one line slot for each line a friend's chat keeps.
		_relation.m_chatPanel = Child(_go, "Chat");
		_relation.m_friendChatInput = Input(_relation.m_chatPanel, "Input", out _);
		Button(_relation.m_chatPanel, "Send", "SendFriendChatContent");
		GameObject _lines = Child(_relation.m_chatPanel, "Lines");
		_relation.m_guiChatList = new KGuiChatItem[_maxLines];
		for (int i = 0; i != _relation.m_guiChatList.Length; ++i)
			_relation.m_guiChatList[i] = ChatItem(_lines, "Line" + i, false);
		_relation.m_myChatClr = new Color(0f, 1f, 0f);
		_relation.m_friendChatClr = new Color(1f, 0.96f, 0.5f);
		_relation.m_textClr = Color.white;
		_relation.m_delFriendBtn = Call(_go, "RemoveFriend", _go, "RequestRemoveFriend");
		Call(_go, "Close", _entry.gameObject, "OnCloseRelationPanel");
		// Hidden until the lobby opens it.
		_go.SetActive(false);
	}

	static KGuiChatItem ChatItem(GameObject _parent, string _name, bool _addFriend)
	{
		KGuiChatItem _item = Child(_parent, _name).AddComponent<KGuiChatItem>();
		_item.m_userName = Label(_item.gameObject, "Name", "");
		_item.m_text = Label(_item.gameObject, "Text", "");
		if (_addFriend)
		{
			// The line's sender is the button's parameter (KGuiWorldChatPanel.UpdateWorldChatContent).
			_item.m_addFriendBtn = Child(_item.gameObject, "AddFriend");
			_item.m_addFriendBtn.AddComponent<BoxCollider>();
			_item.m_addFriendBtn.AddComponent<UIButton>();
			_item.m_param = _item.m_addFriendBtn.AddComponent<KGuiString>();
			_item.m_addFriendBtn.AddComponent<KGuiEvent1>().m_msgOnClick = "WorldChatRequestFriend";
		}
		return _item;
	}

	static void BuildWorldChatPanel(GameObject _go, KEntryState _entry)
	{
		KGuiWorldChatPanel _chat = _go.GetComponent<KGuiWorldChatPanel>();
		GameObject _system = Child(_go, "System");
		_chat.m_guiSysMsgItemList = new KGuiChatItem[3];
		for (int i = 0; i != _chat.m_guiSysMsgItemList.Length; ++i)
			_chat.m_guiSysMsgItemList[i] = ChatItem(_system, "Notice" + i, false);
		GameObject _lines = Child(_go, "Lines");
		_chat.m_guiChatItemList = new KGuiChatItem[8];
		for (int i = 0; i != _chat.m_guiChatItemList.Length; ++i)
			_chat.m_guiChatItemList[i] = ChatItem(_lines, "Line" + i, true);
		_chat.m_uiInput = Input(_go, "Input", out _);
		_chat.m_sendBtn = Button(_go, "Send", "SendWorldChatContent");
		Call(_go, "Close", _entry.gameObject, "OnCloseWorldChatPanel");
		_go.SetActive(false);
	}

	static KGuiTab Tab(KGuiTabManager _mgr, string _name, GameObject _view)
	{
		GameObject _go = Child(_mgr.gameObject, _name);
		_go.AddComponent<BoxCollider>();
		_go.AddComponent<UIButton>();
		KGuiTab _tab = _go.AddComponent<KGuiTab>();
		_tab.m_tabMgr = _mgr;
		_tab.m_activeGOList = new GameObject[] { _view };
		_view.SetActive(false);
		return _tab;
	}

	static void BuildLegionPanel(GameObject _go)
	{
		KGuiLegionPanel _legion = _go.GetComponent<KGuiLegionPanel>();

		// Not in a legion: found one or join one.
		_legion.m_introPanel = Child(_go, "Intro");
		Button(_legion.m_introPanel, "Create", "OnOpenCreateLegionPanel");
		Button(_legion.m_introPanel, "Join", "OnOpenJoinLegionPanel");

		KGuiLegionCreatePanel _create = Child(_go, "CreateLegion").AddComponent<KGuiLegionCreatePanel>();
		_create.m_guiLegionPanel = _legion;
		_create.m_inputLegionName = Input(_create.gameObject, "Name", out _);
		_create.m_createLegionBtn = Call(_create.gameObject, "Create", _create.gameObject, "RequestCreateLegion");
		Button(_create.gameObject, "Back", "OnCloseCreateLegionPanel");
		_legion.m_guiLegionCreatePanel = _create;

		KGuiLegionJoinPanel _join = Child(_go, "JoinLegion").AddComponent<KGuiLegionJoinPanel>();
		_join.m_hireItemList = new KGuiLegionHireItem[4];
		for (int i = 0; i != _join.m_hireItemList.Length; ++i)
		{
			KGuiLegionHireItem _hire = Child(_join.gameObject, "Notice" + i).AddComponent<KGuiLegionHireItem>();
			_hire.m_legionNameLabel = Label(_hire.gameObject, "Legion", "");
			_hire.m_recruitBonusLabel = Label(_hire.gameObject, "Bonus", "");
			_hire.m_applyBtn = Button1(_hire.gameObject, "Apply", "RequestApplyJoinLegion", i);
			_hire.m_alreadyApplyFor = Label(_hire.gameObject, "Applied", "applied").gameObject;
			_hire.m_dissatisfyDesc = Label(_hire.gameObject, "RankTooLow", "rank too low").gameObject;
			_join.m_hireItemList[i] = _hire;
		}
		// Its Awake counts the slots only when the view first shows, after the first list has filled them.
		_join.m_pageItemCnt = _join.m_hireItemList.Length;
		_join.m_pageLabel = Label(_join.gameObject, "Page", "");
		_join.m_noRecruitInfo = Label(_join.gameObject, "NoNotice", "no legion is recruiting").gameObject;
		_join.m_searchInput = Input(_join.gameObject, "Search", out _);
		Call(_join.gameObject, "Previous", _join.gameObject, "OnPrePage");
		Call(_join.gameObject, "Next", _join.gameObject, "OnNextPage");
		Button(_join.gameObject, "Back", "OnCloseJoinLegionPanel");
		_legion.m_guiLegionJoinPanel = _join;

		// A member's view: the legion's figures and the member, recruit and territory tabs.
		_legion.m_mainUI = Child(_go, "Main");
		GameObject _main = _legion.m_mainUI;
		_legion.m_legionNameLabel = Label(_main, "Legion", "");
		_legion.m_commanderLabel = Label(_main, "Commander", "");
		_legion.m_memberCntLabel = Label(_main, "Members", "");
		_legion.m_goldCntLabel = Label(_main, "Gold", "");
		KGuiTabManager _tabs = Child(_main, "Tabs").AddComponent<KGuiTabManager>();
		_legion.m_mainUITabMgr = _tabs;

		KGuiLegionMemberPanel _members = Child(_main, "MemberList").AddComponent<KGuiLegionMemberPanel>();
		_members.m_guiLegionPanel = _legion;
		_members.m_guiMemberItemList = new KGuiLegionMemberItem[5];
		for (int i = 0; i != _members.m_guiMemberItemList.Length; ++i)
		{
			KGuiLegionMemberItem _item = Child(_members.gameObject, "Member" + i).AddComponent<KGuiLegionMemberItem>();
			_item.m_nameLabel = Label(_item.gameObject, "Name", "");
			_item.m_militaryPostLabel = Label(_item.gameObject, "Post", "");
			_item.m_managerBtn = Button1(_item.gameObject, "Manage", "OnManageMember", i).GetComponent<UIButton>();
			_members.m_guiMemberItemList[i] = _item;
		}
		_members.m_pageLabel = Label(_members.gameObject, "Page", "");
		_members.m_searchInput = Input(_members.gameObject, "Search", out _);
		_legion.m_guiLegionMemberPanel = _members;

		KGuiLegionRecruitPanel _recruit = Child(_main, "Recruit").AddComponent<KGuiLegionRecruitPanel>();
		_recruit.m_guiLegionPanel = _legion;
		// The panel stays on and its tab shows and hides its content: the withdraw question's answer
		// is sent to the panel after the legion panel has come back on its first tab.
		GameObject _recruitView = Child(_recruit.gameObject, "View");
		GameObject _issue = Child(_recruitView, "Issue");
		_recruit.m_issueHintGO = _issue;
		_recruit.m_hireNumInput = Input(_issue, "Places", out _);
		Call(_issue, "SetPlaces", _recruit.gameObject, "OnSubmitRecruitNum");
		_recruit.m_payCoinsInput = Input(_issue, "Bonus", out _);
		Call(_issue, "SetBonus", _recruit.gameObject, "OnSubmitRecruitBonus");
		_recruit.m_selectRankLabel = Label(_issue, "Rank", "");
		_recruit.m_costGoldLabel = Label(_issue, "Cost", "");
		Button(_issue, "Publish", "RequestIssueRecruitNotify");
		GameObject _notice = Child(_recruitView, "Notice");
		_recruit.m_candidateListGO = _notice;
		_recruit.m_noticeIssueDateLabel = Label(_notice, "Date", "");
		_recruit.m_noticeRequireRankLabel = Label(_notice, "Rank", "");
		_recruit.m_noticeHireNumLabel = Label(_notice, "Places", "");
		_recruit.m_noticePaycoinLabel = Label(_notice, "Bonus", "");
		_recruit.m_noticeApplyNumLabel = Label(_notice, "Applicants", "");
		_recruit.m_guiRIList = new KGuiLegionRecruitItem[4];
		for (int i = 0; i != _recruit.m_guiRIList.Length; ++i)
		{
			// Clicking an applicant marks (or unmarks) the approval the submit button sends.
			GameObject _row = Button1(_notice, "Applicant" + i, "OnAgreeJoin", i);
			KGuiLegionRecruitItem _item = _row.AddComponent<KGuiLegionRecruitItem>();
			_item.m_userNameLabel = Label(_row, "Name", "");
			_item.m_approveIcon = Child(_row, "Approved").AddComponent<UISprite>();
			_recruit.m_guiRIList[i] = _item;
		}
		_recruit.m_pageLabel = Label(_notice, "Page", "");
		_recruit.m_submitHireDecisionBtn = Button(_notice, "Submit", "SubmitHireDecision").GetComponent<UIButton>();
		Button(_notice, "Withdraw", "DeleteRecruitNotify");
		_legion.m_guiLegionRecruitPanel = _recruit;

		_legion.m_guiLegionTerritoryPanel = Child(_main, "Territory").AddComponent<KGuiLegionTerritoryPanel>();

		_legion.m_defaultMainUITab = Tab(_tabs, "MembersTab", _members.gameObject);
		_legion.m_recruitTabBtn = Tab(_tabs, "RecruitTab", _recruitView).GetComponent<UIButton>();
		Tab(_tabs, "TerritoryTab", _legion.m_guiLegionTerritoryPanel.gameObject);

		KGuiLegionManagePanel _manage = Child(_go, "Manage").AddComponent<KGuiLegionManagePanel>();
		Button(_manage.gameObject, "Back", "OnCloseManagePanel");
		_legion.m_guiLegionManagePanel = _manage;

		GameObject _close = Child(_go, "Close");
		_close.AddComponent<BoxCollider>();
		_close.AddComponent<UIButton>();
		UIButtonActivate _hide = _close.AddComponent<UIButtonActivate>();
		_hide.target = _go;
		_hide.state = false;
		Refreshing(_close);
	}
}
