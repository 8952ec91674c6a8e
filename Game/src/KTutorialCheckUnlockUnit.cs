/*
 * Polls the named unit each frame. Once its lock type is anything other than eLock, it emits the
 * next tutorial step and deactivates itself.
 */
using UnityEngine;

public class KTutorialCheckUnlockUnit : MonoBehaviour
{
	public string m_unitName;
	public string m_tutorialChannel;
	public string m_nextStepName;

	void Update()
	{
		KDBUnit unit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_unitName);
		if (unit.m_eLockType != KDBUnit.ELockType.eLock)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
			msg.Emit(this.m_tutorialChannel, true);
			this.gameObject.SetActive(false);
		}
	}
}
