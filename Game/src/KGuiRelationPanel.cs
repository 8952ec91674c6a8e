/*
 * Runs a friends panel: a fixed pool of row widgets is recycled to show a scrolled window over the
 * online friends followed by the offline friends, selecting a row opens that friend's chat, and
 * removing friends, sending chat and approving friend requests go through network calls whose
 * replies arrive as subscribed messages. InitPanel must run before any reply is expected, since it
 * registers every handler that OnDestroy later unregisters. InitRelationPanel rebuilds the rows
 * and resets the view each time the panel opens, and Update then re-lays out the rows on each
 * timer tick. m_curSelDBP (the selected friend) and m_recoveryUI (the view hidden behind the
 * request panel) are shared by most handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiRelationPanel : MonoBehaviour
{
	public KGuiDynamicPanel m_guiDynPanel;

	public KGuiRequestFriendPanel m_guiRequestFriendPanel;

	public GameObject m_uiAddFriendPanel;
	public GameObject m_uiRelationPanel;
	public GameObject m_chatPanel;
    public GameObject m_delFriendBtn;

	/// <summary>
	/// Pool of row widgets rebuilt by InitRelationPanel; rows are repositioned and refilled as the
	/// list scrolls instead of having one row per friend.
	/// </summary>
	public List<KGuiPersonItem> m_guiPersonList = new List<KGuiPersonItem>();
	/// <summary>
	/// Number of rows created in the pool, so with 8 at most 8 friends are shown at once.
	/// </summary>
	public int m_totalGuiPersonItem = 8;

	/// <summary>
	/// Friend whose chat is shown, or null when none is selected; OnSelectPersonItem keeps its
	/// m_isSelect flag in step.
	/// </summary>
	public KDBPerson m_curSelDBP;

    public KGuiChatItem[] m_guiChatList;

    public UIInput m_friendChatInput;
    public UIScrollBar m_chatScrollBar;

    public Color m_myChatClr;
    public Color m_friendChatClr;
    public Color m_textClr;

	public GameObject m_personItemPrefab;
	public Transform m_parentTrans;
	/// <summary>
	/// Spacing between rows in the parent's local units; row i sits at y = i * m_offsetY.
	/// </summary>
	public float m_offsetY;
	public int m_lastStartIdx;
	public Transform m_personListScrollTrans;
	public Transform m_scaleTrans;
	public Transform m_scrollBKTrans;

	/// <summary>
	/// View hidden while the friend request panel is shown, and re-activated by RecoveryUI once no
	/// requests remain.
	/// </summary>
	public GameObject m_recoveryUI;
	public UILabel m_onlineDescLabel;
	public UIScrollBar m_personScrollBar;
    
	/// <summary>
	/// Handlers are kept in fields so OnDestroy can unsubscribe the same instances.
	/// </summary>
	private KMsgHandler1<bool> m_msgFindRequestFriendInvoke;
    private KMsgHandler1<KGuiPersonItem> m_msgOnSelectPersonItem;
    private KMsgHandler2<bool,bool> m_msgSendMessageToUserInvoke;
    private KMsgHandler1<KDBPerson> m_msgUpdatePersonChatContent;
    private KMsgHandler0 m_msgSendFriendChatContent;
    private KMsgHandler1<KDBPerson> m_msgAddNewFriend;
	private KMsgHandler0 m_msgShowOnlineRequestFriendInfo;
	private KMsgHandler1<bool> m_msgRemoveFriendsInvoke;
	private KMsgHandler1<KDBPerson> m_msgReceiveOnlineRemoveFriend;
    private KMsgHandler2<int,int> m_onUpdateUIScale;

    /// <summary>
    /// Unsubscribes each handler InitPanel registered, so no message reaches this destroyed object.
    /// </summary>
    void OnDestroy() 
    {
        KMessageManager.UnSubscribeMsg(m_msgFindRequestFriendInvoke);
        KMessageManager.UnSubscribeMsg(m_msgOnSelectPersonItem);
        KMessageManager.UnSubscribeMsg(m_msgSendMessageToUserInvoke);
        KMessageManager.UnSubscribeMsg(m_msgUpdatePersonChatContent);
        KMessageManager.UnSubscribeMsg(m_msgSendFriendChatContent);
        KMessageManager.UnSubscribeMsg(m_msgAddNewFriend);
		KMessageManager.UnSubscribeMsg(m_msgShowOnlineRequestFriendInfo);
		KMessageManager.UnSubscribeMsg(m_msgRemoveFriendsInvoke);
		KMessageManager.UnSubscribeMsg(m_msgReceiveOnlineRemoveFriend);
        KMessageManager.UnSubscribeMsg(m_onUpdateUIScale);
    }

    /// <summary>
    /// Wires each network reply message name to its handler and makes this object the watched
    /// target of the chat-number hint.
    /// </summary>
    public void InitPanel()
    {
        m_guiDynPanel.InitDynamicPanel();

        KGameManager.Get().m_entryState.m_personChatNumHint.m_watchGO = gameObject;

        ///---register message---
        m_msgFindRequestFriendInvoke = new KMsgHandler1<bool>(FindRequestFriendInvoke);
        m_msgFindRequestFriendInvoke.SubscribeMsg("FindRequestFriendInvoke");

        m_msgOnSelectPersonItem = new KMsgHandler1<KGuiPersonItem>(OnSelectPersonItem);
        m_msgOnSelectPersonItem.SubscribeMsg("OnSelectPersonItem");

        m_msgSendMessageToUserInvoke = new KMsgHandler2<bool,bool>(SendMessageToUserInvoke);
        m_msgSendMessageToUserInvoke.SubscribeMsg("SendMessageToUserInvoke");

        m_msgUpdatePersonChatContent = new KMsgHandler1<KDBPerson>(UpdatePersonChatContent);
        m_msgUpdatePersonChatContent.SubscribeMsg("UpdatePersonChatContent");

        m_msgSendFriendChatContent = new KMsgHandler0(SendFriendChatContent);
        m_msgSendFriendChatContent.SubscribeMsg("SendFriendChatContent");

        m_msgAddNewFriend = new KMsgHandler1<KDBPerson>(AddNewFriend);
        m_msgAddNewFriend.SubscribeMsg("AddNewFriend");

		m_msgShowOnlineRequestFriendInfo = new KMsgHandler0(ShowOnlineRequestFriendInfo);
		m_msgShowOnlineRequestFriendInfo.SubscribeMsg("ShowOnlineRequestFriendInfo");

		m_msgRemoveFriendsInvoke = new KMsgHandler1<bool>(RemoveFriendsInvoke);
		m_msgRemoveFriendsInvoke.SubscribeMsg("RemoveFriendsInvoke");

		m_msgReceiveOnlineRemoveFriend = new KMsgHandler1<KDBPerson>(ReceiveOnlineRemoveFriend);
		m_msgReceiveOnlineRemoveFriend.SubscribeMsg("ReceiveOnlineRemoveFriend");

		m_onUpdateUIScale = new KMsgHandler2<int, int>(OnUpdateUIScale);
		m_onUpdateUIScale.SubscribeMsg("OnUpdateUIScale");


    }

    public void InitRelationPanel()
    {
        // Old rows are destroyed first so reopening the panel does not add a second set of rows.
        foreach (KGuiPersonItem guiPI in m_guiPersonList) 
        {
            Destroy(guiPI.gameObject);
        }
        m_guiPersonList.Clear();

		// Row i is placed i spacings from the parent origin; with m_offsetY = -60, row 2 sits at y
		// = -120.
		for (int i = 0; i != m_totalGuiPersonItem; ++i) 
		{
			GameObject goItem = (GameObject)GameObject.Instantiate(m_personItemPrefab, Vector3.zero, Quaternion.identity);
			// Reparenting is followed by resetting local position and scale so each row takes the
			// layout of m_parentTrans.
			goItem.transform.parent = m_parentTrans;
            Vector3 pos = Vector3.zero;
			pos.y += m_offsetY * i;
			goItem.transform.localPosition = pos;
			goItem.transform.localScale = Vector3.one;
			goItem.name = "PersonItem" + i;

			KGuiPersonItem guiPI = goItem.GetComponent<KGuiPersonItem>();
			m_guiPersonList.Add(guiPI);
		}
		m_lastStartIdx = 0;
		m_chatScrollBar.scrollValue = 1;
        m_personScrollBar.scrollValue = 0;

		// Selection is cleared so the chat panel and delete button stay hidden until a row is
		// picked.
		m_curSelDBP = null;
        m_delFriendBtn.SetActive(false);
		m_uiRelationPanel.SetActive(true);
		m_uiAddFriendPanel.SetActive(false);
		m_guiRequestFriendPanel.gameObject.SetActive(false);
		m_chatPanel.SetActive(false);

		UpdatePersonListUI();
		for (int i = 0; i != m_guiChatList.Length; ++i)
        {
            m_guiChatList[i].gameObject.SetActive(false);
        }

        // Asks the server for unread messages only when the user has some.
        if (KGameManager.Get().m_dbUserInfo.m_unReadChatNum != 0)
        {
            //＜读取未读消息＞ 发送消息：
            GameClient.NetworkHelper.FindUnreadMessage();
        }
        
        // With requests waiting for approval, the relation view is hidden and remembered for
        // RecoveryUI, and a busy indicator stays up until FindRequestFriendInvoke either shows the
        // request panel or re-shows the view.
        if (KGameManager.Get().m_dbUserInfo.m_waitApproveNum != 0)
        {
            //＜好友审批申请＞ 发送消息：
            m_recoveryUI = m_uiRelationPanel;
            m_recoveryUI.SetActive(false);
            GameClient.NetworkHelper.FindRequestFriend();
            KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        }
    }

	/// <summary>
	/// Re-lays out the friend rows whenever m_updateTimer reports its interval has passed, so the
	/// rows follow scrolling.
	/// </summary>
	void Update()
	{
		if (m_updateTimer.Update())
			UpdatePersonListUI();
	}

    /// <summary>
    /// Does nothing; the friend list picks up changes on the next UpdatePersonListUI run, which
    /// reads the friend lists afresh.
    /// </summary>
    public void AddNewFriend(KDBPerson _dbPerson)
    {
    }

    /// <summary>
    /// Asks a yes/no question naming the selected friend; the hint service calls
    /// RequestRemoveFriendYes or RequestRemoveFriendNo on this object by name. Needs m_curSelDBP to
    /// be set.
    /// </summary>
    void RequestRemoveFriend()
    {
        string strHintDesc = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_QuestDelFriend) + m_curSelDBP.m_name;

        KHintService hs = KGameManager.Get().m_hintService;
        hs.AddStackGameObject(gameObject);
        hs.m_callBackGO = gameObject;
        hs.m_yesCallBack = "RequestRemoveFriendYes";
        hs.m_noCallBack = "RequestRemoveFriendNo";
        hs.ShowQuestion(strHintDesc);
    }

    /// <summary>
    /// Sends the removal for the selected friend and shows a busy indicator; the reply arrives in
    /// RemoveFriendsInvoke.
    /// </summary>
    void RequestRemoveFriendYes()
    {
        if (m_curSelDBP == null)
        {
            return;
        }

		GameClient.NetworkHelper.RemoveFriends(m_curSelDBP.m_id);
		KGameManager.Get().m_hintService.ShowBusy (true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

	/// <summary>
	/// Reply to the removal request. The busy indicator is hidden first, whatever the outcome.
	/// </summary>
	void RemoveFriendsInvoke(bool _isOK)
	{
		KHintService hs = KGameManager.Get().m_hintService;
		hs.ShowBusy (false);

		// If the selection was cleared meanwhile, for example by ReceiveOnlineRemoveFriend,
		// nothing else is done.
		if (m_curSelDBP == null) 
		{
			return;
		}

		if (_isOK) 
		{
			hs.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_DelFriendSuccess, Color.red);
            
			KGameManager.Get().m_dbUserInfo.UnRegisterFriend(m_curSelDBP.m_id);

            // startIdx is the first visible row index minus one: with a scaled spacing of 60 and a
            // scroll offset of 180, it is 180/60 - 1 = 2. Each row is then moved down one spacing
            // and renamed startIdx + i.
            float offsetY = m_offsetY * m_scaleTrans.localScale.y;
            int startIdx = (int)Mathf.Abs(m_personListScrollTrans.localPosition.y / offsetY) - 1;
            for (int i = 0; i != m_guiPersonList.Count; ++i)
            {
                KGuiPersonItem guiPI = m_guiPersonList[i];
                Vector3 pos = guiPI.transform.localPosition;
                pos.y -= offsetY;
                guiPI.transform.localPosition = pos;
                guiPI.name = (startIdx + i).ToString();
            }
			// Scroll value shrinks by value / (friends left + 1): at 0.5 with 4 friends left it
			// drops by 0.1 to 0.4.
			float percent = m_personScrollBar.scrollValue / (KGameManager.Get().m_dbUserInfo.GetTotalFriend() + 1);
			m_personScrollBar.scrollValue -= percent;


            // Removed friend was the selection, so the delete button and chat panel are closed
            // with it.
            m_delFriendBtn.SetActive(false);
            m_curSelDBP = null;
            m_chatPanel.SetActive(false);

		}
		else 
		{
			hs.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_DelFriendFailure, Color.red);
		}
	}

    void RequestRemoveFriendNo()
    {
    }


	/// <summary>
	/// Handles a friend who removed this user. If that friend is selected, the selection is cleared
	/// by reference comparison and the chat panel and delete button are closed.
	/// </summary>
	public void ReceiveOnlineRemoveFriend(KDBPerson _dbPerson)

	{
        if (m_curSelDBP == _dbPerson)
        {
            m_curSelDBP = null;
            m_chatPanel.SetActive(false);
            m_delFriendBtn.SetActive(false);
        }

        // Once no friends remain, there is nothing left to delete.
        if (KGameManager.Get().m_dbUserInfo.GetTotalFriend() == 0)
        {
            m_delFriendBtn.SetActive(false);
        }
        
        string strRemoveFriend = _dbPerson.m_name + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_terminateFriendWithYou);

        KGameManager.Get().m_hintService.ShowHUDHint(strRemoveFriend, Color.red);



	}



    /// <summary>
    /// Reply to the request-list query sent from InitRelationPanel; on failure the hidden relation
    /// view is shown again.
    /// </summary>
    void FindRequestFriendInvoke(bool _isOK)
    {
        KGameManager.Get().m_hintService.ShowBusy(false);

        if (_isOK)
        {
            m_guiRequestFriendPanel.ShowRequestFriendInfo();
        }
        else
        {
            m_uiRelationPanel.SetActive(true);
        }
    }

	/// <summary>
	/// A request arriving while the relation or add-friend view is active hides that view,
	/// remembers it for RecoveryUI and shows the request panel; with neither active nothing
	/// happens.
	/// </summary>
	void ShowOnlineRequestFriendInfo()
	{
		if (m_uiRelationPanel.activeSelf) 
		{
			m_recoveryUI = m_uiRelationPanel;
			m_recoveryUI.SetActive(false);
			m_guiRequestFriendPanel.ShowRequestFriendInfo();
		} 
		else if(m_uiAddFriendPanel.activeSelf)
		{
			m_recoveryUI = m_uiAddFriendPanel;
			m_recoveryUI.SetActive(false);
			m_guiRequestFriendPanel.ShowRequestFriendInfo();
		}
	}

	/// <summary>
	/// Called by the request panel once its queue is empty; needs m_recoveryUI to have been set.
	/// </summary>
	public void RecoveryUI()
	{
		m_recoveryUI.SetActive(true);
	}

    /// <summary>
    /// Picking the already selected friend is ignored. Otherwise the selection flag moves to the
    /// new friend, and the delete button and chat panel are shown with the chat filled.
    /// </summary>
    void OnSelectPersonItem(KGuiPersonItem _guiPI)
    {
		if (m_curSelDBP == _guiPI.m_dbPerson)
			return;

		if (m_curSelDBP != null) 
		{
			m_curSelDBP.m_isSelect = false;
		}

        m_curSelDBP = _guiPI.m_dbPerson;
        m_curSelDBP.m_isSelect = true;

        m_delFriendBtn.SetActive(true);
        m_chatScrollBar.scrollValue = 1;

        m_chatPanel.SetActive(true);
        UpdatePersonChatContent(_guiPI.m_dbPerson);
    }
  
    /// <summary>
    /// Refreshes only when the given friend is the current selection, so messages for other friends
    /// never overwrite the visible chat.
    /// </summary>
    void UpdatePersonChatContent(KDBPerson _dbPerson)
    {
        if (m_curSelDBP == null)
        {
            return;
        }
        if (m_curSelDBP != _dbPerson)
        {
            return;
        }

        int guiChatIdx = 0;
        // Chat k goes to slot Count - 1 - k, reversing the order: with 3 chats, chat 0 fills slot
        // 2 and chat 2 fills slot 0.
        foreach (KDBChat chat in _dbPerson.m_chatList)
        {
            int idx = _dbPerson.m_chatList.Count - guiChatIdx - 1;

            KGuiChatItem guiChatItem = m_guiChatList[idx];
            // Header line is rank text, sender name and send time, separated by runs of spaces.
            guiChatItem.m_userName.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(chat.m_rank) + "    " + chat.m_userName + "        " + chat.m_sendTime;
            guiChatItem.m_rankSprite.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(chat.m_rank);
            guiChatItem.m_text.text = chat.m_text;
            // Sender name is compared with the user's own name to pick the header colour; the body
            // colour is the same for both.
            if (KGameManager.Get().m_dbUserInfo.m_userName == chat.m_userName)
            {
                guiChatItem.m_userName.color = m_myChatClr;
                guiChatItem.m_text.color = m_textClr;
            }
            else
            {
                guiChatItem.m_userName.color = m_friendChatClr;
                guiChatItem.m_text.color = m_textClr;
            }

            guiChatItem.gameObject.SetActive(true);
            guiChatIdx++;
        }


        // Slots from the chat count up to m_maxChatItem are hidden: with 3 chats and a maximum of
        // 10, slots 3 to 9 are hidden.
        for (; guiChatIdx != KGameManager.Get().m_dbUserInfo.m_maxChatItem; ++guiChatIdx)
        {
            m_guiChatList[guiChatIdx].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while any send is pending (the flag is static) or when the input is empty. The
    /// friend and text are recorded so the reply is stored against them even if the selection or
    /// input changes before it arrives.
    /// </summary>
    void SendFriendChatContent()
    {
        if (KDBUserInfo.m_isSendingRequest || m_friendChatInput.text.Length == 0)
        {
            return;
        }

        KDBUserInfo.m_isSendingRequest = true;
        m_pendingChatDBP = m_curSelDBP;
        m_pendingChatText = m_friendChatInput.text;
        GameClient.NetworkHelper.SendMessageToUser(m_curSelDBP.m_id, m_friendChatInput.text);
    }

    private KDBPerson m_pendingChatDBP;
    private string m_pendingChatText;

	/// <summary>
	/// On success, the recorded friend's online state is set and the sent text is appended to their
	/// chat as the user's own message. In every case the pending flag and friend are cleared, the
	/// input is emptied and is re-selected only on non-mobile.
	/// </summary>
	void SendMessageToUserInvoke(bool _isOK , bool _isOnline)
    {
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        if(_isOK && m_pendingChatDBP != null)
        {
			m_pendingChatDBP.IsOnline = _isOnline;
			// The text and friend are those recorded when the message was sent.
			m_pendingChatDBP.AddPersonChat(dbUserInfo.m_userName, dbUserInfo.m_rank, m_pendingChatText, System.DateTime.Now.ToString(), false, false);
        }
        else
        {
        }

        KDBUserInfo.m_isSendingRequest = false;
        m_pendingChatDBP = null;
        m_friendChatInput.text = string.Empty;
        m_friendChatInput.selected = !KGameManager.GetGuiPlayerSetting().m_isMobile;
    }

	private KTimer m_updateTimer = new KTimer(0.1f);
	/// <summary>
	/// Fills the row pool from one combined list, online friends followed by offline friends,
	/// starting at the index the scroll position reaches.
	/// </summary>
	void UpdatePersonListUI()
	{
        int onlineNum = KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.Count;
        int offlineNum = KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.Count;
        int totalNum = onlineNum + offlineNum;

        // Label shows online over total, for example "<3/10>".
        m_onlineDescLabel.text = "<" + onlineNum + "/" + totalNum + ">";


		Vector3 scaleBK = m_scrollBKTrans.localScale;
		// Background height is the total friend count times the spacing, which sets how far the
		// list can scroll.
		scaleBK.y = Mathf.Abs(totalNum * m_offsetY);
		m_scrollBKTrans.localScale = scaleBK;
		
		float offsetY = m_offsetY * m_scaleTrans.localScale.y;
		// With a scaled spacing of 60 and a scroll offset of -300, startIdx = 5, and with 8 rows
		// endIdx = 12.
		int startIdx = (int)Mathf.Abs(m_personListScrollTrans.localPosition.y / offsetY);
		int endIdx = startIdx + m_guiPersonList.Count-1;
		
		// Rows are only moved when the whole window fits inside the list; near the end they keep
		// their previous positions.
		if(endIdx <= totalNum-1)
		{
			for (int i = 0; i != m_guiPersonList.Count; ++i)
			{
                int wndIdx = startIdx + i;

                KGuiPersonItem guiPI = m_guiPersonList[i];
				Vector3 pos = guiPI.transform.localPosition;
				pos.y = wndIdx * m_offsetY;
                guiPI.transform.localPosition = pos;
				guiPI.name = wndIdx.ToString();
			}
			m_lastStartIdx = startIdx;
		}

        int rowIdx = 0;

        int totalIdx = 0;

        // totalIdx counts across both lists, so the offline friends continue the numbering after
        // the online ones; friends with totalIdx from startIdx to endIdx fill rows in order.
        foreach (KDBPerson dbPerson in KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList)
        {
            if (totalIdx >= startIdx && totalIdx <= endIdx)
            {
                m_guiPersonList[rowIdx].ShowPersonItem(dbPerson);
                rowIdx++;
            }
            totalIdx++;

            if (rowIdx == m_guiPersonList.Count)
            {
                break;
            }
        }

        foreach (KDBPerson dbPerson in KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList)
        {
            if (totalIdx >= startIdx && totalIdx <= endIdx)
            {
                m_guiPersonList[rowIdx].ShowPersonItem(dbPerson);
                rowIdx++;
            }

            totalIdx++;

            if (rowIdx == m_guiPersonList.Count)
            {
                break;
            }
        }

        // Rows left over once the friends run out are hidden.
        for (; rowIdx != m_guiPersonList.Count; ++rowIdx)
        {
            m_guiPersonList[rowIdx].HidePersonItem();
        }
    }

    /// <summary>
    /// A UI scale change resets both scroll bars to the same values that InitRelationPanel uses.
    /// </summary>
    void OnUpdateUIScale(int _width, int _height)
	{
        m_personScrollBar.scrollValue = 0;
        m_chatScrollBar.scrollValue = 1;   
    }

}
