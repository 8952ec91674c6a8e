/*
 * Node that holds at most one current task. SelectTask ends the current task, stores the new one
 * and starts it; tasks reach SelectTask and ClearTask through SendMessage. Each update runs the
 * selected task if it is running, then the next node if allowed.
 */
using UnityEngine;

/*** KAITaskNodeSelector:
* 任务节点的选择器节点
*/

public class KAITaskNodeSelector : KAITaskNode
{
    public KAITask m_defaultSelectTask;
    public KAITask m_curSelectTask;

    public override void UpdateTaskNode()
    {
        if (m_curSelectTask != null && m_curSelectTask.m_isRunning)
        {
            m_curSelectTask.UpdateTask();
        }
        
        if (m_nextTN != null && m_updateNextTaskNode)
        {
            m_nextTN.UpdateTaskNode();
        }
    }

    public void SelectTask(KAITask _task)
    {
        ClearTask();
        m_curSelectTask = _task;
        // A null _task throws here, after the old task has already been ended and cleared.
        _task.StartTask();
    }

    public void ClearTask()
    {
        if (m_curSelectTask != null)
        {
            m_curSelectTask.EndTask();
        }
        m_curSelectTask = null;
    }

    public override void OnEnableNextTaskNode()
    {
        if (m_curSelectTask != null)
        {
            m_curSelectTask.ResumeTask();
        }

        base.OnEnableNextTaskNode();
    }
}
