/*
 * Sends an AI unit to a random nearby spot and keeps later task nodes disabled until the
 * five-second timer ends or navigation stops.
 */
using UnityEngine;

public class KAITaskAvoid : KAITask {
	public KTimer m_avoidTimer = new KTimer(5f);
	
	public override void UpdateTask()
	{
		if(m_avoidTimer.Update() || m_unit.m_navCpt.IsStop())
		{
			m_tn.EnableNextTaskNode();
			EndTask();
			return;
		}
	}
	
	public override void StartTask()
	{
		if (!m_unit.m_isAI)
		{
			return;
		}
		
		
		// The running check stops a repeated StartTask from picking a new spot and resetting the
		// timer.
		if(m_unit.m_navCpt == null || m_isRunning)
		{
			return;
		}
		
		base.StartTask();
		
		Vector3 avoidPos = KAuxLib.RandomPosition(transform.position, 20f, 40f);
		m_unit.m_navCpt.SetDestination(avoidPos, 1);
		
		m_avoidTimer.Reset();
		m_tn.DisableNextTaskNode();
	}
}
