// The lobby's mail, gift, task, lottery, leaderboard, settings and help screens (1mainScene, the
// entry state): the buttons that open them, with the message names KEntryState subscribes or the
// method names it is reached by, and the rows, slots and controls of their GUI prefabs.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Rows of the mail list (KGuiMailPanel.m_maxItemPerPage).</summary>
	const int MailRows = 8;
	/// <summary>Rows of the task list.</summary>
	const int TaskRows = 5;
	/// <summary>Leaderboard rows: 20 places and the player's own row (KGuiLeaderboardPanel).</summary>
	const int RankRows = 21;
	const int LotteryBoxes = 3;

	static partial void BuildLobbyTopBar(KGameManager _mgr)
	{
		KEntryState _entry = _mgr.m_entryState;

		// Top bar: mail (with its unread badge), leaderboard, lottery, gift code, settings, help.
		GameObject _mail = Button(_entry.m_topPanel, "Mail", "OnOpenMailPanel");
		_entry.m_mailNumHint.transform.parent = _mail.transform;
		_entry.m_mailNumHint.name = "Unread";
		_entry.m_mailNumHint.m_watchGO = null;
		Button(_entry.m_topPanel, "Leaderboard", "OnOpenLeaderboardPanel");
		Button(_entry.m_topPanel, "Lottery", "OnOpenLotteryPanel");
		Call(_entry.m_topPanel, "GiftCode", _entry.gameObject, "OnOpenGiftCodePanel");
		Button(_entry.m_topPanel, "Settings", "OnOpenSettingPanel");
		Button(_entry.m_topPanel, "Help", "OnOpenHelpPanel");

		// Left side: the task list, with the count of tasks in progress.
		GameObject _tasks = Call(_entry.m_leftPanel, "Tasks", _entry.gameObject, "OnOpenTaskPanel");
		KGuiTaskHint _taskHint = _entry.m_guiTaskHint;
		_taskHint.transform.parent = _tasks.transform;
		_taskHint.name = "Count";
		_taskHint.m_watchGO = null;
		_taskHint.m_taskHintLabel.transform.parent = _taskHint.m_uiGO.transform;
		_taskHint.gameObject.SetActive(true);

		// The gift pack shown on entry is taken with its button.
		KGuiGiftPanel _gift = _entry.m_guiGiftPanel;
		_gift.name = "GiftPanel";
		Call(_gift.gameObject, "Take", _gift.gameObject, "GetGift");

		// The gift code panel: the code, submit and close.
		_entry.m_giftCodePanel.name = "GiftCodePanel";
		_entry.m_giftCodeInput.transform.parent = _entry.m_giftCodePanel.transform;
		_entry.m_giftCodeInput.name = "Code";
		Call(_entry.m_giftCodePanel, "Submit", _entry.gameObject, "OnSubmitGiftCode");
		Refreshing(Call(_entry.m_giftCodePanel, "Close", _entry.gameObject, "OnCloseGiftCodePanel"));

		// These panels are saved hidden: the lobby shows them when opened (a mail pushed while the
		// mail panel was never opened only counts on its badge).
		s_panelSetUps["MailPanel"] = _go => { BuildMailPanel(_go); _go.SetActive(false); };
		s_panelSetUps["TaskPanel"] = _go => { BuildTaskPanel(_go, _entry); _go.SetActive(false); };
		s_panelSetUps["LotteryPanel"] = _go => { BuildLotteryPanel(_go); _go.SetActive(false); };
		s_panelSetUps["Leaderboard"] = _go => { BuildLeaderboard(_go); _go.SetActive(false); };
		s_panelSetUps["HelpPanel"] = _go => { BuildHelpPanel(_go); _go.SetActive(false); };
		s_panelSetUps["PlayerSetting"] = BuildPlayerSetting;
	}

	static void BuildMailPanel(GameObject _go)
	{
		KGuiMailPanel _panel = _go.GetComponent<KGuiMailPanel>();
		GameObject _list = Child(_go, "Mails");
		_panel.m_guiMailItemList = new KGuiMailItem[MailRows];
		for (int i = 0; i != MailRows; ++i)
		{
			KGuiMailItem _item = Child(_list, "Mail" + i).AddComponent<KGuiMailItem>();
			_panel.m_guiMailItemList[i] = _item;
			_item.m_guiMailPanel = _panel;
			_item.m_mailIcon = Child(_item.gameObject, "Icon").AddComponent<UISprite>();
			_item.m_mailSenderLabel = Label(_item.gameObject, "Sender", "");
			_item.m_mailSendTimeLabel = Label(_item.gameObject, "Date", "");
			_item.m_mailTitleLabel = Label(_item.gameObject, "Text", "");
			_item.m_bkList = new UISprite[] { Child(_item.gameObject, "Background").AddComponent<UISprite>() };
			_item.m_normalBKName = "mail_bk";
			_item.m_highlightBKName = "mail_bk_on";
			_item.m_btnGOGrp = new GameObject[] {
				Call(_item.gameObject, "Read", _item.gameObject, "OnClickMailItem"),
				Call(_item.gameObject, "Delete", _item.gameObject, "OnDelMailItem"),
			};
		}
		_panel.m_mailContentLabel = Label(_go, "Content", "");
		_panel.m_guiAttachmentList = new KGuiAttachment[3];
		for (int i = 0; i != 3; ++i)
			_panel.m_guiAttachmentList[i] = Attachment(_go, "Attachment" + i);
		_panel.m_btnExtractAttachment = Button(_go, "Claim", "OnExtractAttachment");
		_panel.m_prePageGO = Call(_go, "PrevPage", _go, "OnMoveToPrePage");
		_panel.m_nextPageGO = Call(_go, "NextPage", _go, "OnMoveToNextPage");
		_panel.m_curPageLabel = Label(_go, "Page", "");
		_panel.m_totalPageLabel = Label(_go, "Pages", "");
		_panel.m_textClr = Color.yellow;
		Refreshing(Button(_go, "Close", "OnCloseMailPanel"));
	}

	/// <summary>
	/// An attachment slot: its name, count and one icon per kind.
	/// </summary>
	static KGuiAttachment Attachment(GameObject _parent, string _name)
	{
		KGuiAttachment _slot = Child(_parent, _name).AddComponent<KGuiAttachment>();
		_slot.m_typeNameLabel = Label(_slot.gameObject, "Name", "");
		_slot.m_typeCntLabel = Label(_slot.gameObject, "Count", "");
		return _slot;
	}

	static void BuildTaskPanel(GameObject _go, KEntryState _entry)
	{
		KGuiTaskPanel _panel = _go.GetComponent<KGuiTaskPanel>();
		GameObject _list = Child(_go, "Tasks");
		_panel.m_taskItemList = new KGuiTaskItem[TaskRows];
		for (int i = 0; i != TaskRows; ++i)
		{
			GameObject _row = Button1(_list, "Task" + i, "OnClickTask", i);
			KGuiTaskItem _item = _row.AddComponent<KGuiTaskItem>();
			_panel.m_taskItemList[i] = _item;
			_item.m_markSprite = Child(_row, "Mark").AddComponent<UISprite>();
			_item.m_taskItemDesc = Label(_row, "Name", "");
			_item.m_newTaskSpriteName = "task_new";
			_item.m_activeTaskSpriteName = "task_active";
			_item.m_finishTaskSpriteName = "task_finish";
			_item.m_deactiveTaskSpriteName = "task_expired";
		}
		_panel.m_contentGO = Child(_go, "Task");
		_panel.m_taskDescLabel = Label(_panel.m_contentGO, "Desc", "");
		_panel.m_guiAttachmentList = new KGuiAttachment[3];
		for (int i = 0; i != 3; ++i)
			_panel.m_guiAttachmentList[i] = Attachment(_panel.m_contentGO, "Reward" + i);
		_panel.m_activeTaskGO = Child(_panel.m_contentGO, "Available");
		Call(_panel.m_activeTaskGO, "Take", _go, "ActiveSelectTask");
		_panel.m_inProgressGO = Child(_panel.m_contentGO, "InProgress");
		_panel.m_timeLabel = Label(_panel.m_inProgressGO, "Time", "");
		_panel.m_unfinishStateLabel = Label(_panel.m_inProgressGO, "Left", "");
		_panel.m_taskFinishGO = Child(_panel.m_contentGO, "Finished");
		LocalLabel(_panel.m_taskFinishGO, "Text", "eDesc_TaskFinished");
		_panel.m_taskDisableGO = Child(_panel.m_contentGO, "Expired");
		LocalLabel(_panel.m_taskDisableGO, "Text", "eDesc_TaskExpired");
		_panel.m_timeLimitGO = Child(_panel.m_contentGO, "ArenaOnly");
		LocalLabel(_panel.m_timeLimitGO, "Text", "eWaitForEnableArenaMode");
		Refreshing(Call(_go, "Close", _entry.gameObject, "OnCloseTaskPanel"));
	}

	static void BuildLotteryPanel(GameObject _go)
	{
		KGuiLotteryPanel _panel = _go.GetComponent<KGuiLotteryPanel>();
		_panel.m_lotteryItemGroup = new KGuiLotteryItem[LotteryBoxes];
		for (int i = 0; i != LotteryBoxes; ++i)
		{
			// Boxes are numbered from 1 in the message (KGuiLotteryPanel.OnChooseLottery).
			GameObject _box = Button1(_go, "Box" + (i + 1), "OnChooseLottery", i + 1);
			KGuiLotteryItem _item = _box.AddComponent<KGuiLotteryItem>();
			_item.m_clder = _box.GetComponent<BoxCollider>();
			_item.m_lotteryPanel = _panel;
			_item.m_bkIcon = Child(_box, "Box").AddComponent<UISprite>();
			_item.m_ammoIcon = Child(_box, "Prize").AddComponent<UISprite>();
			_panel.m_lotteryItemGroup[i] = _item;
		}
		_panel.m_ammoNameLabel = Label(_go, "Prize", "");
		_panel.m_ammoCountLabel = Label(_go, "Count", "");
		_panel.m_ammoIcon = Child(_go, "PrizeIcon").AddComponent<UISprite>();
		_panel.m_resetBtnGO = Button(_go, "Again", "LotteryAgain");
		_panel.m_resetBtnDescLabel = Label(_panel.m_resetBtnGO, "Text", "");
		Refreshing(Button(_go, "Close", "OnCloseLotteryPanel"));
	}

	static void BuildLeaderboard(GameObject _go)
	{
		KGuiLeaderboardPanel _panel = _go.GetComponent<KGuiLeaderboardPanel>();
		_panel.m_guiLeaderboardItemList = new KGuiLeaderboardItem[RankRows];
		_panel.m_defaultSprite = "rank_bk";
		_panel.m_focusSprite = "rank_bk_me";
		for (int i = 0; i != RankRows; ++i)
		{
			KGuiLeaderboardItem _row = Child(_go, i == RankRows - 1 ? "Me" : "Row" + i).AddComponent<KGuiLeaderboardItem>();
			_panel.m_guiLeaderboardItemList[i] = _row;
			_row.m_rankLabel = Label(_row.gameObject, "Place", "");
			_row.m_militaryRankIcon = Child(_row.gameObject, "Rank").AddComponent<UISprite>();
			_row.m_playerNameLabel = Label(_row.gameObject, "Name", "");
			_row.m_expLabel = Label(_row.gameObject, "Exp", "");
			_row.m_fightCntLabel = Label(_row.gameObject, "Battles", "");
			_row.m_victoryCntLabel = Label(_row.gameObject, "Won", "");
			_row.m_failureCntLabel = Label(_row.gameObject, "Lost", "");
			_row.m_bk = Child(_row.gameObject, "Background").AddComponent<UISprite>();
			if (i == RankRows - 1)
				continue;
			// A friend request to the player of this row.
			Button1(_row.gameObject, "AddFriend", "LeaderboardRequestFriend", i);
		}
		Button(_go, "Close", "OnCloseLeaderboardPanel");
	}

	static void BuildPlayerSetting(GameObject _go)
	{
		KGuiPlayerSetting _panel = _go.GetComponent<KGuiPlayerSetting>();
		_panel.m_backGroundMusicSlider = Slider(_go, "Music", "OnBackGroundMusicChange");
		_panel.m_sndEffectVolSlider = Slider(_go, "Effects", "OnSoundEffectChange");
		_panel.m_sliderH = Slider(_go, "TouchH", "OnSlideHChange");
		_panel.m_sliderV = Slider(_go, "TouchV", "OnSlideVChange");
		_panel.m_uiPopupList = Child(_go, "Resolution").AddComponent<UIPopupList>();
		_panel.m_uiPopupList.eventReceiver = _go;
		_panel.m_uiPopupList.functionName = "OnSelectionChange";
		_panel.m_uiLanguagePopupList = Child(_go, "Language").AddComponent<UIPopupList>();
		_panel.m_uiLanguagePopupList.items.Add("CN");
		_panel.m_uiLanguagePopupList.items.Add("EN");
		_panel.m_uiLanguagePopupList.eventReceiver = _go;
		_panel.m_uiLanguagePopupList.functionName = "OnSelectionLanguage";
		_panel.m_shadowFlagSprite = Switch(_go, "Shadow", "OnSwitchShadow");
		_panel.m_fullScreenFlagSprite = Switch(_go, "FullScreen", "OnSwitchFullScreen");
		_panel.m_doubleTouchSprite = Switch(_go, "DoubleTouch", "OnSwitchTouchUI");
		_panel.m_autoFireSprite = Switch(_go, "AutoFire", "OnSwitchAutoFire");
		_panel.m_aiProxySprite = Switch(_go, "AIProxy", "OnSwitchAIProxy");
		Button(_go, "Logout", "LoginOut");
		_panel.m_btnDenote = Button1(_go, "Donate", "OpenDonateURL", s_settings.m_donateURL);
		Button(_go, "Close", "OnCloseSettingPanel");
	}

	/// <summary>
	/// The lobby shows ore and gold anew on "UpdateResource" (KEntryState.UpdateResource), which no
	/// code sends: the buttons that close a panel where they change send it too.
	/// </summary>
	static GameObject Refreshing(GameObject _button)
	{
		_button.AddComponent<KGuiEvent>().m_msgOnClick = "UpdateResource";
		return _button;
	}

	/// <summary>
	/// A label showing the localized text _msgID (KLocalizeLabel).
	/// </summary>
	static void LocalLabel(GameObject _parent, string _name, string _msgID)
	{
		Label(_parent, _name, "").gameObject.AddComponent<KLocalizeLabel>().m_msgID = _msgID;
	}

	/// <summary>
	/// A slider telling the panel of each change (NGUI's eventReceiver and functionName).
	/// </summary>
	static UISlider Slider(GameObject _panel, string _name, string _method)
	{
		UISlider _slider = Child(_panel, _name).AddComponent<UISlider>();
		_slider.eventReceiver = _panel;
		_slider.functionName = _method;
		return _slider;
	}

	/// <summary>
	/// A switch: a button sending _msg and the check mark the panel shows or hides.
	/// </summary>
	static UISprite Switch(GameObject _panel, string _name, string _msg)
	{
		UISprite _flag = Child(Button(_panel, _name, _msg), "On").AddComponent<UISprite>();
		_flag.spriteName = "check";
		return _flag;
	}

	static void BuildHelpPanel(GameObject _go)
	{
		KGuiHelp _panel = _go.GetComponent<KGuiHelp>();
		_panel.m_helpItemList = Child(_go, "Topics");
		LocalLabel(_panel.m_helpItemList, "Keys", "eHelp_PC");
		_panel.m_helpItemListMobile = Child(_go, "TopicsTouch");
		LocalLabel(_panel.m_helpItemListMobile, "Touch", "eHelp_Mobile");
		Button(_go, "Close", "OnCloseHelpPanel");
	}
}
