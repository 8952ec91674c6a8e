/*
 * Emits the next tutorial step when the local player's unit enters this trigger. Colliders without
 * a KUnitCollider, or belonging to any other unit, are ignored.
 */
using UnityEngine;

public class KTutorialCheckUnitMove : MonoBehaviour
{
	public string m_tutorialChannel;
	public string m_nextStepName;

	protected void OnTriggerEnter(Collider _otherCollider)
	{
		KUnitCollider unitCollider = _otherCollider.GetComponent<KUnitCollider>();
		if (unitCollider == null || unitCollider.m_unit != KGameManager.Get().m_combatState.m_localPI.m_unit)
			return;

		KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
		msg.Emit(this.m_tutorialChannel, true);
	}
}
