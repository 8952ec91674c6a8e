/*
 * Waits for the message m_listenMsg, then hides m_deactGO if one is set. After m_delayLaunchTimer
 * elapses it emits m_enterStepName on the tutorial channel.
 */
using UnityEngine;

public class KTutorialWaitForMsg : MonoBehaviour
{
	public string m_listenMsg;
	private KMsgHandler0 m_msgWaitFor;
	public GameObject m_deactGO;

	public string m_tutorialChannel;
	public string m_enterStepName;
	public bool m_shouldLaunch = false;
	/// <summary>
	/// One second by default.
	/// </summary>
	public KTimer m_delayLaunchTimer = new KTimer(1.0f);

	void Awake()
	{
		this.m_msgWaitFor = new KMsgHandler0(this.WaitForMsg);
		this.m_msgWaitFor.SubscribeMsg(this.m_listenMsg, -1);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgWaitFor);
	}

	void WaitForMsg()
	{
		if (this.m_deactGO != null)
		{
			this.m_deactGO.SetActive(false);
		}
		this.m_shouldLaunch = true;
	}

	void Update()
	{
		// The && stops the timer from advancing until the message has arrived.
		if (this.m_shouldLaunch && this.m_delayLaunchTimer.Update())
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_enterStepName);
			msg.Emit(this.m_tutorialChannel, true);
			// Cleared so the step is emitted only once for each message received.
			this.m_shouldLaunch = false;
		}
	}
}
