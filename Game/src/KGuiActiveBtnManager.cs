/*
 * Keeps one KGuiActiveBtn switched on at a time: a click deactivates the current button's sets and
 * then activates the clicked one's.
 */
using UnityEngine;

public class KGuiActiveBtnManager : MonoBehaviour
{
    public KGuiActiveBtn m_actBtn;

    public void OnClickBotton(KGuiActiveBtn _pCurBtn)
    {
        if (m_actBtn != null)
        {
            m_actBtn.OnDeactive();
        }

        // Clicking the button that is already active deactivates it and then reactivates it, so it
        // stays on.
        m_actBtn = _pCurBtn;
        m_actBtn.OnActive();
    }
}
