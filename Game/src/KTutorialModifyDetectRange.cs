/*
 * Reapplies m_detectRange to the local player's unit every frame while a unit exists.
 */
using UnityEngine;

public class KTutorialModifyDetectRange : MonoBehaviour
{
	public float m_detectRange;

	void Update()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null)
		{
			unit.m_detectCpt.ChangeDetectRange(this.m_detectRange);
		}
	}
}
