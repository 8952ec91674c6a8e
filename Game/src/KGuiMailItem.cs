/*
 * One row of the mail list. OnBindMail fills the row from a message, and ShowEmptyMailItem blanks
 * it and hides its buttons. Clicks and deletes pass the row's m_posIdx to m_guiMailPanel.
 * m_isClick marks the selected row so that ResetBK leaves its highlight in place.
 */
using UnityEngine;

public class KGuiMailItem : MonoBehaviour 
{
    public KGuiMailPanel m_guiMailPanel;
    public int m_posIdx;
    public UISprite m_mailIcon;
    public UILabel m_mailSenderLabel;
    public UILabel m_mailSendTimeLabel;
    public UILabel m_mailTitleLabel;
    public UISprite[] m_bkList;
    public string m_normalBKName;
    public string m_highlightBKName;
    public bool m_isClick;
    public KDBMsg m_dbMsg;
    public GameObject[] m_btnGOGrp;

    //==========================================================
    public void HighLightBK()
    {
        for (int index = 0; index != m_bkList.Length; ++index)
            m_bkList[index].spriteName = m_highlightBKName;
    }

    //==========================================================
    public void ResetBK()
    {
        // The clicked row keeps its highlight; only other rows go back to the normal background.
        if (m_isClick)
            return;
        for (int index = 0; index != m_bkList.Length; ++index)
            m_bkList[index].spriteName = m_normalBKName;
    }

    //==========================================================
    public void OnClickMailItem()
    {
        m_isClick = true;
        // Marking the message read here means the next OnBindMail for it shows the read icon.
        m_dbMsg.m_isRead = true;
        m_guiMailPanel.OnClickMailItem(m_posIdx);
    }

    //==========================================================
    public void OnDelMailItem()
    {
        // m_isClick is cleared before notifying the panel, so a later ResetBK on this row can
        // restore the normal background.
        m_isClick = false;
        m_guiMailPanel.OnDelMailItem(m_posIdx);
    }

    //==========================================================
    public void OnBindMail(KDBMsg _dbMsg)
    {
        for (int index = 0; index != m_btnGOGrp.Length; ++index)
            m_btnGOGrp[index].SetActive(true);

        m_dbMsg = _dbMsg;
        m_mailSenderLabel.text = _dbMsg.m_sender;
        m_mailSendTimeLabel.text = _dbMsg.m_sendDate;
        m_mailTitleLabel.text = _dbMsg.m_message;
        m_mailIcon.enabled = true;
        // Unread mail uses a localized sprite name; read mail uses a fixed one.
        if (_dbMsg.m_isRead)
            m_mailIcon.spriteName = "mail3_2";
        else
            m_mailIcon.spriteName = KLocalizeManager.GetLocalizeSprite("mail3_1");

        // The background is reset to normal, but m_isClick is left as it was.
        for (int index = 0; index != m_bkList.Length; ++index)
            m_bkList[index].spriteName = m_normalBKName;
    }

    //==========================================================
    public void ShowEmptyMailItem()
    {
        m_isClick = false;
        m_mailIcon.enabled = false;
        m_mailSenderLabel.text = string.Empty;
        m_mailSendTimeLabel.text = string.Empty;
        m_mailTitleLabel.text = string.Empty;
        for (int index = 0; index != m_btnGOGrp.Length; ++index)
            m_btnGOGrp[index].SetActive(false);

        for (int index = 0; index != m_bkList.Length; ++index)
            m_bkList[index].spriteName = m_normalBKName;
    }
}
