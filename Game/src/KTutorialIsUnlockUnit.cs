/*
 * On enable, branches on whether the named unit is locked. eLock emits m_lockNextStepName, any
 * other lock type emits m_unlockNextStepName, and either way the object deactivates, so the check
 * runs once per enable.
 */
using UnityEngine;

public class KTutorialIsUnlockUnit : MonoBehaviour
{
	public string m_unitName;
	public string m_tutorialChannel;
	public string m_lockNextStepName;
	public string m_unlockNextStepName;

	void OnEnable()
	{
		KDBUnit unit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_unitName);
		if (unit.m_eLockType == KDBUnit.ELockType.eLock)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_lockNextStepName);
			msg.Emit(this.m_tutorialChannel, true);
			this.gameObject.SetActive(false);
		}
		else
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_unlockNextStepName);
			msg.Emit(this.m_tutorialChannel, true);
			this.gameObject.SetActive(false);
		}
	}
}
