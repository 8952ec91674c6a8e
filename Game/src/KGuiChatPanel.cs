/*
 * Keeps a bounded chat history shown in a fixed set of labels. AddChatMsg appends messages and
 * drops the oldest once there are more messages than labels, and Update copies the list into the
 * labels every half second, blanking unused ones. Messages subscribed in Awake send the input text
 * to the team or to everyone through the combat state, or fill the input with a selected
 * statement; OnDestroy unsubscribes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class KChatItem
{
    public string m_chat;
    public Color m_clr;
}

public class KGuiChatPanel : MonoBehaviour
{
    public UILabel[] m_chatLabelList;
    public UILabel m_inputLabel;

    public List<KChatItem> m_chatList = new List<KChatItem>();
    KTimer m_updateTimer = new KTimer( 0.5f );

    KMsgHandler0 m_OnChatToTeam;
    KMsgHandler0 m_OnChatToAll;
    KMsgHandler0 m_msgOnSelectStatement;

    void Awake()
    {
        m_OnChatToTeam = new KMsgHandler0( OnChatToTeam );
        m_OnChatToTeam.SubscribeMsg( "OnChatToTeam", -1 );

        m_OnChatToAll = new KMsgHandler0( OnChatToAll );
        m_OnChatToAll.SubscribeMsg( "OnChatToAll", -1 );

        m_msgOnSelectStatement = new KMsgHandler0( OnSelectStatement );
        m_msgOnSelectStatement.SubscribeMsg( "OnSelectStatement", -1 );
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg( m_OnChatToTeam );
        KMessageManager.UnSubscribeMsg( m_OnChatToAll );
        KMessageManager.UnSubscribeMsg( m_msgOnSelectStatement );
    }

    public void AddChatMsg( string _chat, Color _clr )
    {
        KChatItem dbChat = new KChatItem();
        dbChat.m_chat = _chat;
        dbChat.m_clr = _clr;

        m_chatList.Add( dbChat );

        // One item is dropped per call, which keeps the count at the label count; with 8 labels,
        // the ninth message removes the first.
        if( m_chatList.Count > m_chatLabelList.Length )
        {
            m_chatList.RemoveAt( 0 );
        }
    }

	// Update is called once per frame
	void Update () 
    {
	    if( m_updateTimer.Update() )
        {
            // i carries over into the second loop, so the labels past the last message are
            // cleared.
            int i = 0;
            for( ; i != m_chatList.Count; ++ i )
            {
                m_chatLabelList[i].text = m_chatList[i].m_chat;
                m_chatLabelList[i].color = m_chatList[i].m_clr;
            }
            for( ; i != m_chatLabelList.Length; ++ i )
            {
                m_chatLabelList[i].text = string.Empty;
            }
        }
	}

    void OnChatToTeam()
    {
        // Empty input is not sent.
        if (m_inputLabel.text.Length == 0)
            return;

        KGameManager.Get().m_combatState.ChatToTeam( m_inputLabel.text );
        m_inputLabel.text = string.Empty;
    }

    void OnChatToAll()
    {
        if (m_inputLabel.text.Length == 0)
            return;

        KGameManager.Get().m_combatState.ChatToAll( m_inputLabel.text );
        m_inputLabel.text = string.Empty;
    }

    public void Reset()
    {
        for( int i = 0; i != m_chatLabelList.Length; ++ i )
        {
            m_chatLabelList[i].text = string.Empty;
        }
        // Clearing the labels and the history together leaves nothing for the next timed refresh
        // to show.
        m_updateTimer.Reset();
        m_chatList.Clear();
        m_inputLabel.text = string.Empty;
    }

    public void OnSelectStatement()
    {
        // Closes the statement panel before reading its selected text into the input.
        KMsg closeMsg = new KMsg("OnCloseStatementPanel");
        closeMsg.Emit(-1, true);

        m_inputLabel.text = KGameManager.GetGuiStatementPanel().GetSelectStatement();
    }
}
