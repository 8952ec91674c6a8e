/*
 * Each frame shows active tasks over all tasks, and hides its UI object while the watched object,
 * which the task panel sets to itself, is active.
 */
using UnityEngine;

public class KGuiTaskHint : MonoBehaviour
{
    public UILabel m_taskHintLabel;
    public GameObject m_watchGO;
    public GameObject m_uiGO;

    private void Update()
    {
        if (m_uiGO.activeSelf)
        {
            m_taskHintLabel.text = KGameManager.Get().m_dbUserInfo.GetAllActiveTask().ToString() + "/" + KGameManager.Get().m_dbUserInfo.m_taskList.Count.ToString();
        }

        if (m_watchGO != null && m_watchGO.activeSelf)
        {
            m_uiGO.SetActive(false);
        }
        else
        {
            m_uiGO.SetActive(true);
        }
    }
}
