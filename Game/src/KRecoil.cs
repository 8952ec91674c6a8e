/*
 * Simulates a recoil kick along the object's forward axis. AddRecoil subtracts m_recoilSpd from
 * the velocity, and FixedUpdate accelerates it back by m_acc and moves the transform by each step.
 * Travel is clamped between m_maxRecoilDist and 0, and the object rests once it returns to 0.
 */
using UnityEngine;

public class KRecoil : MonoBehaviour
{
    public float m_curDist = 0.0f;
    
    float m_curVel = 0.0f;

    public float m_maxRecoilDist = -0.25f;
    public float m_recoilSpd = 10.0f;
    public float m_acc = 100.0f;

    Transform m_selfTrans;

    void Start()
    {
        m_selfTrans = transform;
    }

    void OnDeactive()
    {
        enabled = false;
    }

    public void AddRecoil()
    {
        m_curVel -= m_recoilSpd;
    }

    void FixedUpdate()
    {
        // At rest with no offset, nothing is computed.
        if (m_curVel == 0.0f && m_curDist == 0.0f)
        {
            return;
        }

        m_curVel += m_acc * Time.deltaTime;
        float _dist = m_curVel * Time.deltaTime;

        m_curDist += _dist;
        // Example with a 0.02 s step: velocity -10 becomes -8 and moves -0.16, then -6 moves -0.12
        // for a total of -0.28. The -0.03 overshoot is trimmed, so this step moves -0.09 and stops
        // at -0.25.
        if (m_curDist < m_maxRecoilDist)
        {
            float _deltaDist = m_curDist - m_maxRecoilDist;

            _dist -= _deltaDist;
            m_curVel = 0.0f;
            m_curDist = m_maxRecoilDist;
        }
        else if (m_curDist > 0.0f)
        {
            _dist -= m_curDist;
            m_curVel = 0.0f;
            m_curDist = 0.0f;
        }

        // Moves by the trimmed step, so the total displacement always equals m_curDist.
        m_selfTrans.position += m_selfTrans.forward * _dist;
    }
}
