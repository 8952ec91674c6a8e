/*
 * Node that updates each of its running tasks every cycle, then updates the next node if allowed.
 * When re-enabled from above, it resumes its running tasks before passing the enable on.
 */
using UnityEngine;

public class KAITaskNodeParalle : KAITaskNode
{
	public override void UpdateTaskNode()
	{
		foreach (KAITask task in m_tasks)
        {
            if (task.m_isRunning)
            {
                task.UpdateTask();
            }
		}
		
		if(m_nextTN != null && m_updateNextTaskNode)
		{
			m_nextTN.UpdateTaskNode();
		}
	}
	
	public override void OnEnableNextTaskNode()
	{
		foreach (KAITask task in m_tasks)
        {
            if (task.m_isRunning)
            {
                task.ResumeTask();
            }
		}

		base.OnEnableNextTaskNode();
	}
}
