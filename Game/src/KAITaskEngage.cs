/*
 * Runs a state machine for fighting a detected target. Each update picks seek when there is no
 * target, hold when holding is allowed and the target is in strike range, and pursuit otherwise.
 * Hold and seek act only when first entered; pursuit re-routes to the last seen target position on
 * each timer tick. Control passes back to the guard task when engaging is forbidden or a seek ends
 * with the unit stopped. While the task runs, later task nodes stay disabled.
 */
using UnityEngine;

public class KAITaskEngage : KAITask
{
    public enum EState
    {
        eNoRunning,
        ePursuit,
        eHold,
        eSeek,
    }

	public EState m_eLastState = EState.eNoRunning;
	public EState m_eCurState = EState.eNoRunning;
	
	public KTimer m_pursuitTimer = new KTimer(1f);
	public bool m_canHold = true;
	
	public override void UpdateTask()
	{
        if (!m_unit.m_canEngage)
        {
            KAITask task = m_taskMgrCpt.QueryTask("taskGuard");
            m_tn.SendMessage("SelectTask", task);
            return;
        }

        if (!m_unit.m_curHasTarget)
        {
            m_eCurState = EState.eSeek;
        }
        else if (m_canHold)
        {
            if (m_unit.m_curIsInStrikeRange)
            {
                m_eCurState = EState.eHold;
            }
            else
            {
                m_eCurState = EState.ePursuit;
            }
        }
        else
        {
            m_eCurState = EState.ePursuit;
        }

        switch (m_eCurState)
        {
            case EState.ePursuit:
                {
                    if (m_eLastState != EState.ePursuit)
                    {
                        m_pursuitTimer.Reset();
                    }

                    if (m_pursuitTimer.Update())
                    {
                        m_unit.m_navCpt.SetDestination(m_unit.m_detectCpt.m_lastTargetInfo.m_lastTargetPos, 1);
                    }

                    break;
                }
            case EState.eHold:
                {
                    if (m_eLastState != EState.eHold)
                    {
                        m_unit.m_navCpt.Stop();
                    }
                    break;
                }
            case EState.eSeek:
                {
                    if (m_eLastState != EState.eSeek)
                    {
                        // On entering seek, the unit heads to where the target was last seen; on
                        // later updates it only waits for navigation to stop.
                        m_unit.m_navCpt.SetDestination(m_unit.m_detectCpt.m_lastTargetInfo.m_lastTargetPos, 1);
                    }
                    else
                    {
                        if (m_unit.m_navCpt.IsStop())
                        {
                            KAITask task = m_taskMgrCpt.QueryTask("taskGuard");
                            m_tn.SendMessage("SelectTask", task);
                            // Returning skips storing the state, but selecting the guard task has
                            // already ended this task, and EndTask resets both states.
                            return;
                        }
                    }
                    break;
                }
        }
		
		m_eLastState = m_eCurState;
	}
	
	public override void StartTask()
	{
		base.StartTask();
		m_tn.DisableNextTaskNode();
	}
	
	public override void EndTask()
	{
		base.EndTask();
		// Resetting both states to eNoRunning makes every state count as newly entered the next
		// time the task starts.
		m_eLastState = EState.eNoRunning;
		m_eCurState = EState.eNoRunning;
		m_pursuitTimer.Reset();
		m_tn.EnableNextTaskNode();
	}
}
