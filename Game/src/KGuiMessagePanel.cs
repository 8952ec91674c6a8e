/*
 * Pages the user's message list ten rows at a time, newest first, and shows a clicked row's text
 * in a content label. Awake links each row to this panel and points the mail count hint at it.
 * UpdateUI fills the rows from the shared message list and clamps m_curPageIdx. Clearing read
 * messages rewrites that same list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiMessagePanel : MonoBehaviour {
	
	public int m_curPageIdx = 0;
	public GameObject m_moveToPrePage;
	public GameObject m_moveToNextPage;
	public UILabel m_pageIdxLabel;
	
	public KGuiMessageItem[] m_guiMsgItem;
	
	public UILabel m_messageContentLabel;
	
	private void Awake()
	{
		for(int i = 0; i != m_guiMsgItem.Length; ++i)
		{
			m_guiMsgItem[i].m_guiMsgPanel = this;
			m_guiMsgItem[i].m_posIdx = i;
		}
		
		// The mail panel sets this same field, so whichever panel set it last is the one the hint
		// watches.
		KGameManager.Get().m_entryState.m_mailNumHint.m_watchGO = gameObject;
	}
	
	public void OnClickMessage(int _posIdx)
	{
		m_messageContentLabel.text = m_guiMsgItem[_posIdx].m_msgContentLabel.text;
	}
	
	public void OnClearAllReadMsg()
	{
		List<KDBMsg> msgList = KGameManager.Get().m_dbUserInfo.m_dbMsgList;
		// Copying to an array first lets the list be cleared and refilled with only unread
		// messages in their original order, keeping the same list object.
		KDBMsg[] allMsg = KGameManager.Get().m_dbUserInfo.m_dbMsgList.ToArray();
		msgList.Clear();
		for(int i = 0; i != allMsg.Length; ++i)
		{
			if(!allMsg[i].m_isRead)
			{
				msgList.Add(allMsg[i]);
			}
		}
		m_curPageIdx = 0;
		UpdateUI(0);
	}
	
	public void OnMoveToNextPage()
	{
		m_curPageIdx++;
		UpdateUI(m_curPageIdx);
	}
	
	public void OnMoveToPrePage()
	{
		m_curPageIdx--;
		UpdateUI(m_curPageIdx);
	}
	
	public void UpdateUI(int _pageIdx = 0)
	{
		List<KDBMsg> msgList = KGameManager.Get().m_dbUserInfo.m_dbMsgList;
		
		m_pageIdxLabel.text = (m_curPageIdx + 1).ToString();
		
		// Page count rounds up: 25 messages give 3 pages, so finalPage is 2.
		int totalPage = msgList.Count / 10;
		int remain = msgList.Count % 10;
		if(remain != 0)
		{
			totalPage += 1;
		}
		int finalPage = totalPage - 1;
		
		m_moveToPrePage.SetActive(true);
		m_moveToNextPage.SetActive(true);
		if(m_curPageIdx <= 0)
		{
			m_curPageIdx = 0;
			m_moveToPrePage.SetActive(false);
		}
		if(m_curPageIdx >= finalPage)
		{
			m_curPageIdx = finalPage;
			m_moveToNextPage.SetActive(false);
		}
		
		if(msgList.Count == 0)
		{
			for(int i = 0; i != 10; ++i)
			{
				m_guiMsgItem[i].gameObject.SetActive(false);
			}
		}
		else
		{
			int newestIdx = msgList.Count - 1 - _pageIdx * 10;
			
			int i = 0;
			for(; i != 10; ++i)
			{
				int msgIdx = newestIdx - i;
				if(msgIdx == -1)
					break;
				KDBMsg dbMsg = msgList[msgIdx];
				m_guiMsgItem[i].m_dbMsg = dbMsg;
				m_guiMsgItem[i].gameObject.SetActive(true);
				// The index label is the message's one-based position in the list, so page 0 of 25
				// messages shows 25 down to 16.
				m_guiMsgItem[i].m_msgIdxLabel.text = (msgIdx + 1).ToString();
				m_guiMsgItem[i].m_msgTypeLabel.text = dbMsg.m_msgType;
				m_guiMsgItem[i].m_msgSenderLabel.text = dbMsg.m_sender;
				m_guiMsgItem[i].m_msgDateLabel.text = dbMsg.m_sendDate;
				m_guiMsgItem[i].m_msgContentLabel.text = dbMsg.m_message;
				m_guiMsgItem[i].m_flagSprite.enabled = dbMsg.m_isRead;
			}
			for(; i != 10; ++i)
			{
				m_guiMsgItem[i].gameObject.SetActive(false);
			}
		}
		
	}
}
