/*
 * Guided explosive. Each physics step it counts flight time, moves itself when physics is off, and
 * after m_delayGuidanceTimer turns toward m_targetTrans by at most m_rotSpd degrees per second. A
 * target beyond m_maxLockAngle is dropped. With no target and m_useTrajectory set, it becomes
 * ballistic: thrust off, gravity on, no drag, nose following its motion.
 */
using UnityEngine;

public class KProjectileExpGuided : KProjectileExp
{
    public bool m_useTrajectory = false;

    public float m_rotSpd = 360.0f;
    public float m_maxLockAngle = 60.0f;
    public KTimer m_delayGuidanceTimer = new KTimer(0.0f);

    protected override void OnFlyingState()
    {
        if (m_maxFlyTimer.Update())
        {
            m_eState = KProjectile.EState.eDead;
            Destroy(gameObject);
        }

        if (m_usePhysic == false)
        {
            m_selfTrans.position += m_selfTrans.forward * m_ejectSpd * Time.deltaTime;
        }

        // Guidance waits until UpdateNoReset on the delay timer returns true; the default delay is
        // 0.
        if (m_delayGuidanceTimer.UpdateNoReset() == false)
        {
            return;
        }

        if (m_targetTrans == null)
        {
            if (m_useTrajectory == false)
            {
                return;
            }
            if (m_cf != null)
            {
                m_cf.enabled = false;
            }
            if (m_rb != null)
            {
                m_rb.drag = 0.0f;
                m_rb.useGravity = true;
            }
            // The nose is aligned with the displacement since the last step, so it follows the
            // falling arc.
            m_selfTrans.forward = m_selfTrans.position - m_lastPos;
        }
        else
        {
            // Example: 360 degrees per second at a 0.02 s step allows 7.2 degrees per step, so a
            // target 30 degrees off is reached in about 5 steps. A target 70 degrees off, beyond
            // the default lock angle of 60, is released.
            float _rotAngle = m_rotSpd * Time.deltaTime;

            Vector3 _dir = m_targetTrans.position - m_selfTrans.position;
            float _angle = Vector3.Angle(m_selfTrans.forward, _dir);
            if (_angle > m_maxLockAngle)
            {
                m_targetTrans = null;
                return;
            }

            // The cross product of forward and the target direction gives the axis that turns
            // forward toward the target.
            Vector3 _axis = Vector3.Cross(m_selfTrans.forward, _dir);
            if (_angle > _rotAngle)
            {
                _angle = _rotAngle;
            }

            m_selfTrans.RotateAround(m_selfTrans.position, _axis, _angle);
        }

        // Stored after movement and turning, for the next step's trajectory direction.
        m_lastPos = m_selfTrans.position;
    }
}
