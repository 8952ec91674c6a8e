/*
 * Turns the unit's target flag into edge events: the fire-control system is told when a target
 * first appears or is lost, and the current flag is then stored as the last one.
 */
using UnityEngine;

public class KAITaskAiming : KAITask
{
    public override void UpdateTask()
    {
        if (!m_unit.m_lastHasTarget && m_unit.m_curHasTarget)
        {
            m_unit.m_fireCtlSysCpt.OnDetectTarget();
        }

        if (m_unit.m_lastHasTarget && !m_unit.m_curHasTarget)
        {
            m_unit.m_fireCtlSysCpt.OnLostTarget();
        }

        m_unit.m_lastHasTarget = m_unit.m_curHasTarget;
    }
}
