/*
 * Limits the difficulty popup to its first item until the user has fought three battles, then
 * offers every item after the first.
 */
using UnityEngine;

//! gui for filter difficulty
public class KGuiFilterDifficulty : MonoBehaviour
{
    public UIPopupList m_difficultyPL;
    public string[] m_items;

    void OnEnable()
    {
        int totalWarfareCnt = KGameManager.Get().m_dbUserInfo.m_victoryCnt + KGameManager.Get().m_dbUserInfo.m_defeatCnt;

        // Two wins and one loss give 3 and unlock the list, which starts at m_items[1], so m_items
        // needs at least two entries.
        if (totalWarfareCnt >= 3)
        {
            m_difficultyPL.items.Clear();
            for (int i = 1; i != m_items.Length; ++i)
            {
                m_difficultyPL.items.Add(m_items[i]);
            }
            m_difficultyPL.selection = m_items[1];
        }
        else
        {
            m_difficultyPL.items.Clear();
            m_difficultyPL.items.Add(m_items[0]);
            m_difficultyPL.selection = m_items[0];
        }
    }
}
