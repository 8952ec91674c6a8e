/*
 * Slides its transform between two local positions when a named message arrives. Start subscribes
 * OnShrink to the message named m_revMsg, and OnDestroy unsubscribes it. Each message starts a
 * move from whichever end the object rests at. Update interpolates using m_moveTimer's rate, then
 * snaps to the end point when the timer reports it has finished, and emits that end's arrival
 * message.
 */
using System;
using UnityEngine;

public class KGuiMove : MonoBehaviour
{
    /// <summary>
    /// The two resting states respond to the message; the two moving states ignore it until they
    /// arrive.
    /// </summary>
    public enum EState
    {
        eAtPos1,
        eMoveToPos2,
        eAtPos2,
        eMoveToPos1,
    }

    public KTimer m_moveTimer = new KTimer(0.25f);

    /// <summary>
    /// Name of the message that triggers a move; it is subscribed once, in Start.
    /// </summary>
    public string m_revMsg;

    KMsgHandler0 m_msgMove;

    public Vector3 m_pos1;
    public Vector3 m_pos2;
    /// <summary>
    /// Arrival message names; an empty name means nothing is sent on arrival.
    /// </summary>
    public string m_arrivePos1Msg;
    public string m_arrivePos2Msg;

    Transform m_selfTrans;
    /// <summary>
    /// The starting state comes from the inspector. The transform is not moved to match it until a
    /// move ends.
    /// </summary>
    public EState m_eState;

    void Start()
    {
        m_msgMove = new KMsgHandler0(new KMsgHandler0.Func(this.OnShrink));
        m_msgMove.SubscribeMsg(m_revMsg);
        m_selfTrans = this.transform;
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgMove);
    }

    void OnShrink()
    {
        // The second test cannot match right after this one fires, because the state is now
        // eMoveToPos2, so one message starts exactly one move.
        if (m_eState == EState.eAtPos1)
        {
            m_eState = EState.eMoveToPos2;
        }
        if (m_eState == EState.eAtPos2)
        {
            m_eState = EState.eMoveToPos1;
        }
    }

    void Update()
    {
        switch (m_eState)
        {
            case EState.eMoveToPos2:
                {
                    // Once the timer reports it has finished, the object is placed exactly on
                    // m_pos2 rather than left at the last interpolated point.
                    if (m_moveTimer.Update())
                    {
                        m_eState = EState.eAtPos2;
                        m_selfTrans.localPosition = m_pos2;
                        if (m_arrivePos2Msg.Length > 0)
                        {
                            KMsg msg = new KMsg(m_arrivePos2Msg);
                            msg.Emit(-1);
                        }
                    }
                    else
                    {
                        // Mathf.Lerp clamps the rate to 0..1. Moving from (0, 0, 0) to (100, 40,
                        // 0), a rate of 0.25 places the object at (25, 10, 0).
                        float rate = m_moveTimer.GetRate();
                        Vector3 pos;
                        pos.x = Mathf.Lerp(m_pos1.x, m_pos2.x, rate);
                        pos.y = Mathf.Lerp(m_pos1.y, m_pos2.y, rate);
                        pos.z = Mathf.Lerp(m_pos1.z, m_pos2.z, rate);
                        m_selfTrans.localPosition = pos;
                    }
                }
                break;
            case EState.eMoveToPos1:
                {
                    if (m_moveTimer.Update())
                    {
                        m_eState = EState.eAtPos1;
                        m_selfTrans.localPosition = m_pos1;
                        if (m_arrivePos1Msg.Length > 0)
                        {
                            KMsg msg = new KMsg(m_arrivePos1Msg);
                            msg.Emit(-1);
                        }
                    }
                    else
                    {
                        // Same rate handling as the outbound move, with the end points swapped.
                        float rate = m_moveTimer.GetRate();
                        Vector3 pos;
                        pos.x = Mathf.Lerp(m_pos2.x, m_pos1.x, rate);
                        pos.y = Mathf.Lerp(m_pos2.y, m_pos1.y, rate);
                        pos.z = Mathf.Lerp(m_pos2.z, m_pos1.z, rate);
                        m_selfTrans.localPosition = pos;
                    }
                }
                break;
        }
    }
}
