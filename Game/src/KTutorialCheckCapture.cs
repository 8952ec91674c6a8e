/*
 * Each frame, compares a resource building's capture state with m_lastState to spot transitions.
 * Entering capture and leaving it each emit their ShowTutorial step, and with m_autoShutDownFlag
 * they also hide or show the marker. A finished capture emits its step and deactivates this
 * object.
 */
using UnityEngine;

public class KTutorialCheckCapture : MonoBehaviour
{
	public string m_tutorialChannel;
	public string m_enterStepName;
	public string m_leaveStepName;
	public string m_captureStepName;
	public bool m_autoShutDownFlag;
	public GameObject m_markerGO;
	public KResourceBuilding m_watchRB;
	public KResourceBuilding.EState m_lastState;

	void Awake()
	{
		// Seeded in Awake so the first Update sees no false transition.
		this.m_lastState = this.m_watchRB.m_eState;
	}

	void Update()
	{
		if (this.m_lastState == KResourceBuilding.EState.eUnCapture && this.m_watchRB.m_eState == KResourceBuilding.EState.eBeingCapture)
		{
			if (this.m_autoShutDownFlag)
			{
				this.m_markerGO.SetActive(false);
			}
			if (this.m_enterStepName != string.Empty)
			{
				KMsg1 msg = new KMsg1("ShowTutorial", this.m_enterStepName);
				msg.Emit(this.m_tutorialChannel, true);
			}
		}
		if (this.m_lastState == KResourceBuilding.EState.eBeingCapture && this.m_watchRB.m_eState == KResourceBuilding.EState.eUnCapture)
		{
			if (this.m_autoShutDownFlag)
			{
				this.m_markerGO.SetActive(true);
			}
			if (this.m_leaveStepName != string.Empty)
			{
				KMsg1 msg = new KMsg1("ShowTutorial", this.m_leaveStepName);
				msg.Emit(this.m_tutorialChannel, true);
			}
		}

		// This tests the previous frame's state, so it fires one frame after the building reports
		// captured.
		if (this.m_lastState == KResourceBuilding.EState.eCaptured && this.m_captureStepName != string.Empty)
		{
			KMsg msg = new KMsg1("ShowTutorial", this.m_captureStepName);
			msg.Emit(this.m_tutorialChannel, true);
			this.gameObject.SetActive(false);
		}

		// Updated last so every check above compares against the prior frame.
		this.m_lastState = this.m_watchRB.m_eState;
	}
}
