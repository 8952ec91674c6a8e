/*
 * Tracks one chat contact: its online state, its private chat history and its place in the user's
 * online and offline friend lists held by KGameManager. Setting IsOnline moves the person between
 * those lists as the state changes. AddPersonChat stores a message, trims the history to a
 * maximum, can move the person to the front of its current list, and notifies the GUI. Both
 * members read m_eState to decide which list to touch, so list membership and state are kept in
 * step by these two members.
 */
using System.Collections.Generic;


/// 公共聊天频道信息
[System.Serializable]
public class KDBPerson
{
    public enum EState
    {
        eUndetermine = 0,	// 未知
        eOnline,			// 在线
        eOffline,			// 离线
    }

    public bool m_hasNewMsg;		            // 是否有新消息
    public bool m_isSelect;			            /// 是否被选中
    /// <summary>
    /// Starts as eUndetermine (value 0), meaning the person is in neither friend list yet.
    /// </summary>
    EState m_eState;
    public string m_id;			                // 用户名	
    public string m_name;		                /// 用户的昵称
    public int m_headIconIdx;					/// 玩家头像id
    public string m_rank;		                /// 玩家军衔
    public int m_vipLevel;		                /// 玩家vip等级
    public KGuiPersonItem m_guiPI;              /// 用于跟GUI交互 
    public LinkedList<KDBChat> m_chatList = new LinkedList<KDBChat>();

    /// <summary>
    /// Only eOnline reads as true; eUndetermine and eOffline both read as false.
    /// </summary>
    public bool IsOnline
    {
        get
        {
            if (m_eState == EState.eOnline)
            {
                return true;
            }

            return false;
        }

        set
        {
            // From eUndetermine the person is appended to the end of one list. From eOnline or
            // eOffline it moves to the front of the other list, and only when the value really
            // changes. Setting the current value again leaves the lists untouched, and the state
            // never goes back to eUndetermine.
            switch (m_eState)
            {
                case EState.eUndetermine:
                    if (value == true)
                    {
                        KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.AddLast(this);
                        m_eState = EState.eOnline;
                    }
                    else
                    {
                        KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.AddLast(this);
                        m_eState = EState.eOffline;
                    }
                    break;

                case EState.eOnline:
                    if (value == false)
                    {
                        KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.Remove(this);
                        KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.AddFirst(this);
                        m_eState = EState.eOffline;
                    }
                    break;

                case EState.eOffline:
                    if (value == true)
                    {
                        KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.Remove(this);
                        KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.AddFirst(this);
                        m_eState = EState.eOnline;
                    }
                    break;

                default:
                    break;
            }
            

            // Update GUI
            if (m_guiPI != null)
            {
                // Runs even when the state did not change, so every assignment refreshes the GUI
                // item.
                m_guiPI.UpdateOnlineStatus(value);
            }
        }
    }

    // 添加一条私聊信息
    public void AddPersonChat(string _userName, string _rank, string _chat, string _sendTime, bool _hasNewMsg = true, bool _insertFirst = false)
    {
        // With _hasNewMsg the person moves to the front of their current list. An eUndetermine
        // person stays out of both lists until IsOnline is first set.
        m_hasNewMsg = _hasNewMsg;

        // 收到的消息插入到聊天列表的首位
        if (m_hasNewMsg)
        {
            if (m_eState == EState.eOnline)
            {
                KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.Remove(this);
                KGameManager.Get().m_dbUserInfo.m_dbOnlineFriendList.AddFirst(this);
            }
            else if (m_eState == EState.eOffline)
            {
                KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.Remove(this);
                KGameManager.Get().m_dbUserInfo.m_dbOfflineFriendList.AddFirst(this);
            }
        }
		
		
		KDBChat dbChat = new KDBChat();
		dbChat.m_userName = _userName;
		dbChat.m_rank = _rank;
		dbChat.m_text = _chat;
		dbChat.m_sendTime = _sendTime;
	
        if (_insertFirst)
        {
		    m_chatList.AddFirst(dbChat);
        } 
        else
        {
            m_chatList.AddLast(dbChat);
        }

        // At most one entry is dropped per call, from the front. For example, with a maximum of 50
        // the 51st message removes the oldest one. With _insertFirst, the entry dropped is the one
        // just inserted.
        if (m_chatList.Count > KGameManager.Get().m_dbUserInfo.m_maxChatItem)
        {
            m_chatList.RemoveFirst();
        }

        // 更新GUI
        if (m_guiPI != null)
        {
            // An eUndetermine person is shown to the GUI as offline here.
            if (m_eState == EState.eOnline)
            {
                m_guiPI.UpdateOnlineStatus(true);
            }
            else
            {
                m_guiPI.UpdateOnlineStatus(false);
            }
        }

        // 发送一个消息给 GUI 告诉玩家更新面板
        KMsg1 testMsg = new KMsg1("UpdatePersonChatContent", this);
        // Emitted after the list and history updates, so listeners see the new contents.
        testMsg.Emit(-1, true);
    }
}
