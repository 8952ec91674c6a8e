/*
 * Slides a panel between an expanded and a shrunk local position, and hides the panel once it is
 * shrunk. The component disables itself in Start, so Update only runs while a move is in progress.
 * OnShrink and OnExpand start a move only from the matching resting state, and switch the
 * component back on. When shrinking finishes, the expand button is shown and this object is
 * deactivated. KGuiExpandBtn reactivates the object before calling OnExpand so that Update can
 * run.
 */
using UnityEngine;

public class KGuiShrinkManager : MonoBehaviour
{
    public enum EState
    {
        eAtExpandPos,
        eMoveToShrinkPos,
        eAtShrinkPos,
        eMoveToExpandPos,
    }

    public KTimer m_moveTimer = new KTimer(0.25f);

    public GameObject m_expandBtn;
    public Vector3 m_expandPos;
    public Vector3 m_shrinkPos;

    Transform m_selfTrans;
    public EState m_eState;

    void Start()
    {
        m_selfTrans = this.transform;
        // Update stays off until OnShrink or OnExpand switches it on.
        this.enabled = false;
    }

    void OnDestroy()
    {
    }

    public void OnShrink()
    {
        // Calls made while the panel is moving or already shrunk are ignored.
        if (m_eState == EState.eAtExpandPos)
        {
            m_eState = EState.eMoveToShrinkPos;
            this.enabled = true;
        }
    }

    public void OnExpand()
    {
        // Only a fully shrunk panel can start expanding.
        if (m_eState == EState.eAtShrinkPos)
        {
            m_eState = EState.eMoveToExpandPos;
            this.enabled = true;
        }
    }

    void Update()
    {
        switch (m_eState)
        {
            case EState.eMoveToShrinkPos:
                {
                    if (m_moveTimer.Update())
                    {
                        // The component is disabled to end the updates and the object is
                        // deactivated, but the final position is still written, so the panel
                        // reappears at m_shrinkPos.
                        m_eState = EState.eAtShrinkPos;
                        this.enabled = false;
                        m_expandBtn.SetActive(true);
                        this.gameObject.SetActive(false);
                        m_selfTrans.localPosition = m_shrinkPos;
                    }
                    else
                    {
                        // With the expanded position at (0, 0, 0) and the shrunk one at (-200, 0,
                        // 0), a rate of 0.5 gives (-100, 0, 0).
                        float rate = m_moveTimer.GetRate();
                        Vector3 pos;
                        pos.x = Mathf.Lerp(m_expandPos.x, m_shrinkPos.x, rate);
                        pos.y = Mathf.Lerp(m_expandPos.y, m_shrinkPos.y, rate);
                        pos.z = Mathf.Lerp(m_expandPos.z, m_shrinkPos.z, rate);
                        m_selfTrans.localPosition = pos;
                    }
                }
                break;
            case EState.eMoveToExpandPos:
                {
                    if (m_moveTimer.Update())
                    {
                        m_eState = EState.eAtExpandPos;
                        this.enabled = false;
                        // Unlike shrinking, arriving here changes no object's active state.
                        m_selfTrans.localPosition = m_expandPos;
                    }
                    else
                    {
                        float rate = m_moveTimer.GetRate();
                        Vector3 pos;
                        pos.x = Mathf.Lerp(m_shrinkPos.x, m_expandPos.x, rate);
                        pos.y = Mathf.Lerp(m_shrinkPos.y, m_expandPos.y, rate);
                        pos.z = Mathf.Lerp(m_shrinkPos.z, m_expandPos.z, rate);
                        m_selfTrans.localPosition = pos;
                    }
                }
                break;
        }
    }
}
