/*
 * On enable, replaces the HUD text with m_strList and starts a timer of m_secs. When the timer
 * reports done, it emits m_nextStepName unless that name is empty.
 */
using UnityEngine;

public class KTutorialPopupHint : MonoBehaviour
{
	public string[] m_strList;
	public float m_secs;
	public string m_tutorialChannel;
	public string m_nextStepName;
	private KTimer m_timer;

	void OnEnable()
	{
		// Cleared first so hints from an earlier step do not stay on screen.
		KGameManager.Get().m_hintService.m_hudText.Clear();
		for(int i=0; i!=this.m_strList.Length; ++i)
			KGameManager.Get().m_hintService.ShowHUDHint2(this.m_strList[i], true);

		this.m_timer = new KTimer(this.m_secs);
	}

	void Update()
	{
		if (this.m_timer.Update())
		{
			if (this.m_nextStepName.Length != 0)
			{
				KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
				msg.Emit(this.m_tutorialChannel, true);
			}
		}
	}
}
