/*
 * Shows one set of objects and hides another when its object is clicked. Without a manager, the
 * button switches its own sets directly. With a KGuiActiveBtnManager, the click goes to the
 * manager, which switches the previously active button off first.
 */
using UnityEngine;

public class KGuiActiveBtn : MonoBehaviour
{
    public KGuiActiveBtnManager m_actBtnMgr;

    public GameObject[] m_activeGOList;
    public GameObject[] m_deactiveGOList;

    void OnClick()
    {
        if (m_actBtnMgr != null)
        {
            m_actBtnMgr.OnClickBotton(this);
        }
        else
        {
            OnActive();
        }
    }

    public void OnActive()
    {
        // Hides run before shows, so an object listed in both arrays ends up active.
        foreach (GameObject go in m_deactiveGOList)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in m_activeGOList)
        {
            go.SetActive(true);
        }
    }

    public void OnDeactive()
    {
        // Here the order is reversed, so an object listed in both arrays ends up inactive.
        foreach (GameObject go in m_deactiveGOList)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in m_activeGOList)
        {
            go.SetActive(false);
        }
    }
}
