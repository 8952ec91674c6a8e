/*
 * On click, hides itself, reactivates the shrink manager's object and then starts its expansion.
 */
using UnityEngine;

public class KGuiExpandBtn : MonoBehaviour
{
    public KGuiShrinkManager m_shrinkMgr;

    void OnClick()
    {
        gameObject.SetActive(false);
        m_shrinkMgr.gameObject.SetActive(true);
        m_shrinkMgr.OnExpand();
    }
}
