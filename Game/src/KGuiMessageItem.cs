/*
 * One row of the message list: a click forwards the row's index to its panel, and the read flag
 * toggle writes the sprite's new visibility into the bound message's m_isRead.
 */
using UnityEngine;

public class KGuiMessageItem : MonoBehaviour {
	
	public KGuiMessagePanel m_guiMsgPanel;
	public int m_posIdx;
	public KDBMsg m_dbMsg;
	
	public UILabel m_msgIdxLabel;
	public UILabel m_msgTypeLabel;
	public UILabel m_msgSenderLabel;
	public UILabel m_msgDateLabel;
	public UILabel m_msgContentLabel;
	
	public UISprite m_flagSprite;
	
	private void OnClickMessage()
	{
		m_guiMsgPanel.OnClickMessage(m_posIdx);
	}
	
	private void OnClickReadFlag()
	{
		m_flagSprite.enabled = !m_flagSprite.enabled;
		m_dbMsg.m_isRead = m_flagSprite.enabled;
	}
}
