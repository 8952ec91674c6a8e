/*
 * Each frame, emits the next tutorial step if the local player's current unit was built from
 * m_unitTypeName. The object stays active, so the message repeats on every frame the match holds.
 */
using UnityEngine;

// ============================================================================
/// <summary>
/// When user create certain unit 
/// </summary>
// ============================================================================
public class KTutorialCheckProductUnit : MonoBehaviour
{
	public string m_unitTypeName;
	public string m_tutorialChannel;
	public string m_nextStepName;

	void Update()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null && unit.m_prefabName == this.m_unitTypeName)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
			msg.Emit(this.m_tutorialChannel, true);
		}
	}
}
