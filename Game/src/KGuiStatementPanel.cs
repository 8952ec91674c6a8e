/*
 * Keeps a single selection across the statement rows. The "OnClickStatement" message, subscribed
 * in InitPanel, moves the selection icon to the given row and emits "OnSelectStatement".
 * GetSelectStatement then returns the chosen row's text.
 */
using UnityEngine;

public class KGuiStatementPanel : MonoBehaviour
{
    public KGuiStatementItem[] m_guiStatementItemList;

    KMsgHandler1<int> m_msgOnClickStatement;

    /// <summary>
    /// A value of -1 means nothing is selected; GetSelectStatement then returns an empty string,
    /// and Reset sets this value back.
    /// </summary>
    private int m_curIdx = -1;

    public void InitPanel()
    {
        m_msgOnClickStatement = new KMsgHandler1<int>(OnClickStatement);
        m_msgOnClickStatement.SubscribeMsg("OnClickStatement", -1);
    }

    public void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnClickStatement);
    }

    public void Reset()
    {
        for (int i = 0; i != m_guiStatementItemList.Length; ++i)
        {
            m_guiStatementItemList[i].Reset();
        }
        m_curIdx = -1;
    }

    private void OnClickStatement(int _idx)
    {
        // Clicking the row that is already selected keeps it selected and emits the message again.
        if (m_curIdx != -1)
        {
            m_guiStatementItemList[m_curIdx].m_chooseIcon.enabled = false;
        }
        m_guiStatementItemList[_idx].m_chooseIcon.enabled = true;
        m_curIdx = _idx;
        new KMsg("OnSelectStatement").Emit(-1, true);
    }

    public string GetSelectStatement()
    {
        if (m_curIdx == -1)
        {
            return string.Empty;
        }
        return m_guiStatementItemList[m_curIdx].m_statementLabel.text;
    }
}
