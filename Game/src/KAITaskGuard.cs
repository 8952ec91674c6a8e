/*
 * Idle task for AI units that switches the node to the engage task once a target exists and
 * engaging is allowed.
 */
using UnityEngine;

public class KAITaskGuard : KAITask
{
    public override void UpdateTask()
	{
		if(!m_unit.m_isAI)
		{
			return;
		}
		
		if(m_unit.m_curHasTarget && m_unit.m_canEngage)
		{
			KAITask task = m_taskMgrCpt.QueryTask("taskEngage");
			m_tn.SendMessage("SelectTask", task);
			return;
		}
	}
}
