/*
 * Emits m_nextStepName on the tutorial channel on every frame that the local player's unit is
 * counting down to destruction.
 */
using UnityEngine;

public class KTutorialCheckUnitAlive : MonoBehaviour
{
	public string m_tutorialChannel;
	public string m_nextStepName;

	void Update()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null && unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
			msg.Emit(this.m_tutorialChannel, true);
		}
	}
}
