/*
 * Handles automatic firing for AI units, and for the local player's unit when auto-fire is on. It
 * engages on entering strike range or on a new target, and disengages on leaving range.
 */
using UnityEngine;

public class KAITaskFire : KAITask
{
	public override void UpdateTask()
	{
		if(m_unit.m_isAI)
		{
			OnAutoFire();
		}

        if (KGameManager.Get().m_combatState.m_localPI == m_unit.m_pi && KGameManager.GetGuiPlayerSetting().m_useAutoFire)
        {
			OnAutoFire();
		}
		
		// The flag is stored after the checks above and on every update, even when neither branch
		// ran, so the next comparison sees this update's range.
		m_unit.m_lastIsInStrikeRange = m_unit.m_curIsInStrikeRange;
	}
	
	void OnAutoFire()
	{
		if(m_unit.m_curIsInStrikeRange)
        {
			if(m_unit.m_isNewTarget)
            {
				m_unit.m_fireCtlSysCpt.EngageTarget();
				m_unit.m_isNewTarget = false;
			}
			else if(m_unit.m_lastIsInStrikeRange == false) {
				m_unit.m_fireCtlSysCpt.EngageTarget();
			}
		}
		
		if(m_unit.m_lastIsInStrikeRange && (m_unit.m_curIsInStrikeRange == false))
        {
			m_unit.m_fireCtlSysCpt.DisengageTarget();
		}
	}
}
