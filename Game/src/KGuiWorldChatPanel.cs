/*
 * Runs the world chat panel. It shows the newest chat entries in fixed item slots, keeps a rolling
 * list of system messages, and limits sending with a cooldown. InitPanel subscribes handlers to
 * named messages, and InitWorldChatPanel must run before any content refresh because it sets
 * m_dbUserInfo. A send request sets m_waitSend. The completion handler then adds the chat locally
 * on success, clears the input and swaps the send button for the clock. Update re-renders the chat
 * slots each time m_updateTimer fires, and it ticks the cooldown only while a send is pending.
 * When the cooldown fires, Update restores the send button. OnDisable and OnEnable add the time
 * the panel was disabled to the cooldown, so it keeps counting while the panel is hidden.
 */
using UnityEngine;
using GameClient;
using System.Collections.Generic;

/// <summary>
/// 世界聊天面板
/// </summary>
public class KGuiWorldChatPanel : MonoBehaviour
{
    //----------------------------------------------------------------------
    // 变量
    //----------------------------------------------------------------------

    public KGuiDynamicPanel		m_guiDynPanel;
    /// <summary>
    /// The number of system message slots also caps how many system messages are kept.
    /// </summary>
    public KGuiChatItem[]		m_guiSysMsgItemList;
    public KGuiChatItem[]		m_guiChatItemList;
    public UIInput				m_uiInput;
    public GameObject			m_sendBtn;

	public KGuiCutdownClock		m_guiClock;
    private List<string>		m_sysMsgList = new List<string>();
    /// <summary>
    /// True from a send request until the cooldown fires, and any send in between is ignored.
    /// </summary>
    private bool				m_waitSend = false;
	private float				m_lastDisableTime;
	/// <summary>
	/// The same instance is given to the clock in InitWorldChatPanel, so the clock shows this
	/// cooldown.
	/// </summary>
	public KTimer				m_cutdownTimer = new KTimer( 10f );
	public KTimer				m_updateTimer = new KTimer( 1.0f );

    // 数据库人物数据
    private KDBUserInfo m_dbUserInfo;

    // 消息响应
    private KMsgHandler0 m_msgSendWorldChatContent;
    private KMsgHandler0 m_msgUpdateWorldChatContent;
    private KMsgHandler1<bool> m_msgSendMsgToOnlineUsersInvoke;
    private KMsgHandler1<string> m_msgWorldChatRequestFriend;
    private KMsgHandler1<string>	m_msgReceiveSystemMsg;

    //----------------------------------------------------------------------
    // 方法
    //----------------------------------------------------------------------

    public void InitPanel()
    {
		KGameManager.Get().m_entryState.m_worldChatNumHint.m_watchGO = this.gameObject;

        // 动态条消息设置
        m_guiDynPanel.InitDynamicPanel();

        m_msgSendWorldChatContent = new KMsgHandler0( SendWorldChatContent );
        m_msgSendWorldChatContent.SubscribeMsg( "SendWorldChatContent", -1 );

        m_msgUpdateWorldChatContent = new KMsgHandler0( UpdateWorldChatContent );
        m_msgUpdateWorldChatContent.SubscribeMsg( "UpdateWorldChatContent", -1 );

        m_msgSendMsgToOnlineUsersInvoke = new KMsgHandler1<bool>( SendMsgToOnlineUsersInvoke );
        m_msgSendMsgToOnlineUsersInvoke.SubscribeMsg( "SendMsgToOnlineUsersInvoke", -1 );

        m_msgWorldChatRequestFriend = new KMsgHandler1<string>( WorldChatRequestFriend );
        m_msgWorldChatRequestFriend.SubscribeMsg( "WorldChatRequestFriend", -1 );

        m_msgReceiveSystemMsg = new KMsgHandler1<string>(ReceiveSystemMsg);
        m_msgReceiveSystemMsg.SubscribeMsg( "ReceiveSystemMsg", -1 );
    }

    void OnDestroy()
    {
        // Undoes the five subscriptions made in InitPanel.
        KMessageManager.UnSubscribeMsg( m_msgSendWorldChatContent );
        KMessageManager.UnSubscribeMsg( m_msgUpdateWorldChatContent );
        KMessageManager.UnSubscribeMsg( m_msgSendMsgToOnlineUsersInvoke );
        KMessageManager.UnSubscribeMsg( m_msgWorldChatRequestFriend );
        KMessageManager.UnSubscribeMsg( m_msgReceiveSystemMsg );
    }

    /// <summary>
    /// 初始化榜单
    /// </summary>
    public void InitWorldChatPanel()
    {
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_uiInput.text = string.Empty;
        m_sendBtn.SetActive( true );
		m_guiClock.gameObject.SetActive( false );
		m_guiClock.m_cutdownTimer = m_cutdownTimer;
        m_sysMsgList.Clear();

		// The list was just cleared, so the welcome text becomes the first system message.
		ReceiveSystemMsg( KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eWelcomeAssaultCorps ) );

        UpdateWorldChatContent();
    }

	void OnEnable()
	{
		if ( m_waitSend == true )
		{
			// Update does not run while the panel is disabled. For example, if the panel was
			// disabled at 100 s and enabled at 104 s, 4 is added to the elapsed time, as if the
			// cooldown had kept running.
			float time = Time.realtimeSinceStartup - m_lastDisableTime;
			m_cutdownTimer.m_fElps += time;
		}
	}

	void OnDisable()
	{
		m_lastDisableTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if ( m_updateTimer.Update() == true )
		{
			UpdateWorldChatContent();
		}
		// Because of the short-circuit, the cooldown timer advances only while a send is pending.
		if ( m_waitSend &&  m_cutdownTimer.Update() )
		{
			m_waitSend = false;
			m_guiClock.gameObject.SetActive( false );
			m_sendBtn.SetActive( true );
		}
	}

	void UpdateRelationUI( KGuiChatItem _guiChatItem, KDBWorldChat _dbWorldChat )
	{
		KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;

		// The tag depends on the sender. Your own name gets a "myself" tag, a friend gets a
		// "friend" tag, and a name with a pending request gets a "requested" tag, each hiding the
		// add-friend button. Only other names show the button. The bracketed hex values are NGUI
		// colour codes.
		if ( dbUserInfo.m_userName == _dbWorldChat.m_userName )	
		{
			_guiChatItem.m_userName.text += "    [00aa00]" + KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Myself );
			_guiChatItem.m_addFriendBtn.SetActive( false );
		}
		else
		{
			KDBPerson dbPerson = dbUserInfo.GetDBPersonByName( _dbWorldChat.m_userName );
			if ( dbPerson != null )
			{
				_guiChatItem.m_userName.text += "    [00aa00]" + KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Friend );
				_guiChatItem.m_addFriendBtn.SetActive( false );
			}
			else if ( KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Contains( _dbWorldChat.m_userName ) )
			{
				_guiChatItem.m_addFriendBtn.SetActive( false );
				_guiChatItem.m_userName.text += "    [00aa00]" + KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_RequestFriend );
			}
			else
			{
				_guiChatItem.m_addFriendBtn.SetActive( true );
			}
		}
	}

    /// <summary>
    /// 更新榜单内容
    /// </summary>
    void UpdateWorldChatContent()
    {
        // Slot i shows the i-th newest chat. With 5 chats, slot 0 shows index 4 and slot 4 shows
        // index 0, and slots from 5 on get a negative index and are hidden.
        for ( int i = 0; i != m_guiChatItemList.Length; ++i )
        {
            List<KDBWorldChat> worldChatList = m_dbUserInfo.m_dbWorldChatList;
            int idx = worldChatList.Count - i - 1;
            if ( idx >= 0 )
            {
                KGuiChatItem guiChatItem = m_guiChatItemList[i];
                guiChatItem.gameObject.SetActive( true );

                guiChatItem.m_userName.text = "[fef57f]" + m_dbUserInfo.GetRankLocalizeID( worldChatList[idx].m_rank ) + "  [00ff00]" + worldChatList[idx].m_userName;

                if ( worldChatList[idx].m_vipLevel > 0 )
                {
                    guiChatItem.m_userName.text += "  [ffff00]VIP" + worldChatList[idx].m_vipLevel.ToString();
                }
				UpdateRelationUI( guiChatItem, worldChatList[idx] );
                // The timestamp comes after the relation tag, so the name line reads rank, name,
                // VIP, relation, then time.
                guiChatItem.m_userName.text += "    [00aa00]" + worldChatList[idx].m_timeStamp;

                guiChatItem.m_rankSprite.spriteName = m_dbUserInfo.GetRankSpriteID( worldChatList[idx].m_rank );

                guiChatItem.m_text.text = worldChatList[idx].m_text;
				// Stores the sender's name on the item's parameter.
				guiChatItem.m_param.m_param1 = worldChatList[idx].m_userName;
            }
            else
            {
                KGuiChatItem guiChatItem = m_guiChatItemList[i];
                guiChatItem.gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 发送聊天内容
    /// </summary>
    void SendWorldChatContent()
    {
        if ( m_waitSend || m_uiInput.text.Length == 0 )
        {
            return;
        }

        // The flag is set before the network call, so repeated send messages are ignored until the
        // cooldown ends.
        m_waitSend = true;
        GameClient.NetworkHelper.SendMsgToOnlineUsers( m_uiInput.text );
    }
    
    /// <summary>
    /// 发送聊天内容完成
    /// </summary>
    void SendMsgToOnlineUsersInvoke( bool _isOK )
    {
        // The input still holds the sent text here, since it is cleared only below. On failure
        // nothing is added, but the input is still cleared and the clock shown.
        if ( _isOK )
        {
            if ( m_dbUserInfo.m_hasName )
            {
                m_dbUserInfo.AddWorldChat( m_dbUserInfo.m_userName, m_dbUserInfo.m_rank, m_uiInput.text, m_dbUserInfo.m_vipLevel );
            }
            else
            {
                m_dbUserInfo.AddWorldChat( KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_AnonymousUser ), m_dbUserInfo.m_rank, m_uiInput.text, m_dbUserInfo.m_vipLevel );
            }
        }

        m_uiInput.text = string.Empty;
        // Keeps input focus after sending, except on mobile.
        m_uiInput.selected = !KGameManager.GetGuiPlayerSetting().m_isMobile;
		m_guiClock.gameObject.SetActive( true );
		m_sendBtn.SetActive( false );
    }

    /// <summary>
    /// 世界聊天中请求好友
    /// </summary>
    void WorldChatRequestFriend( string _name )
    {
		// The name is recorded even when no request is sent because the user has no name. The
		// relation UI then shows the "requested" tag and hides the button.
		if ( KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Contains( _name ) )
		{
			return;
		}
		if ( KGameManager.Get().m_dbUserInfo.m_hasName )
		{
            GameClient.NetworkHelper.RequestFriend( _name, string.Empty );
		}
        KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Add( _name );
    }

	void ReceiveSystemMsg( string _msg )
	{
		// Works as a rolling window. With 3 slots, a 4th message drops the oldest, and the slots
		// then show the messages oldest to newest with any unused slots hidden.
		m_sysMsgList.Add( _msg );
		if ( m_sysMsgList.Count > m_guiSysMsgItemList.Length )
		{
			m_sysMsgList.RemoveAt ( 0 );
		}
		int i = 0;
		for ( i = 0; i != m_sysMsgList.Count; ++i )
		{
			m_guiSysMsgItemList[i].m_text.text = m_sysMsgList[i];
			m_guiSysMsgItemList[i].gameObject.SetActive( true );
		}
		for ( ; i < m_guiSysMsgItemList.Length; ++i )
		{
			m_guiSysMsgItemList[i].gameObject.SetActive( false );
		}
	}
}
