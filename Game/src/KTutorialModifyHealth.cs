/*
 * Holds the local player's unit at m_health every frame, so any damage is undone on the next
 * frame.
 */
using UnityEngine;

public class KTutorialModifyHealth : MonoBehaviour
{
	public int m_health;

	void Update()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null)
		{
			unit.m_healthCpt.m_maxHealth = this.m_health;
			unit.m_healthCpt.m_curHealth = this.m_health;
		}
	}
}
