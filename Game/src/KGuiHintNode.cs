/*
 * Runs one step of a tutorial hint. Enabling it finds the tutorial panel by m_tutorialID and runs
 * the begin lists of messages and activations; disabling it runs the end lists. In both cases the
 * affected buttons and UI targets are passed to the panel's WatchWidget. The step advances when
 * its KTimer fires (eBaseOnTimer) or when the message m_msg arrives (eBaseOnClick).
 */
using UnityEngine;

public class KGuiHintNode : MonoBehaviour
{
	public enum EStyle
	{
		eBaseOnTimer,
		eBaseOnClick,
	}
	public string m_tutorialID;
	KGuiTutorialPanel m_gtp;
	public GameObject m_nextGO;
	public KMsgGO m_nextActGO;
	public string m_nextStepName;

	public string[] m_beginSendMsg;
	public KActiveGO[] m_beginActiveGO;
	public KActiveBtn[] m_beginActiveBtn;
	public KActiveImgBtn[] m_beginActiveImgBtn;
	public KMsgGO_UI[] m_beginMsgGOList;

	public string[] m_endSendMsg;
	public KActiveGO[] m_endActiveGO;
	public KActiveBtn[] m_endActiveBtn;
	public KActiveImgBtn[] m_endActiveImgBtn;
	public KMsgGO_UI[] m_endMsgGOList;

	public EStyle m_eStyle = EStyle.eBaseOnTimer;

	public UIButton m_watchBtn;
	public UIImageButton m_watchImgBtn;
	public KGuiEvent m_msgEvent;
	public string m_msg;
	KMsgHandler0 m_msgOnClick;

	public KTimer m_updateTimer = new KTimer(1f);

	void Start()
	{
		// Subscribed once in Start and released in OnDestroy, so the subscription lasts across
		// every enable and disable.
		this.m_msgOnClick = new KMsgHandler0(this.OnClick);
		this.m_msgOnClick.SubscribeMsg(this.m_msg, -1);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgOnClick);
	}

	void OnEnable()
	{
		// Looked up again on every enable, before the WatchWidget calls below use it.
		this.m_gtp = KGameManager.QueryGuiTutorialPanel(this.m_tutorialID);
		// begin send and receive message
		for (int i = 0; i != this.m_beginSendMsg.Length; i++)
		{
			KMsg msg = new KMsg(this.m_beginSendMsg[i]);
			msg.Emit(-1, true);
		}

		for (int i = 0; i != this.m_beginActiveGO.Length; i++)
		{
			this.m_beginActiveGO[i].ActiveGO();
		}

		for (int i = 0; i != this.m_beginActiveBtn.Length; i++)
		{
			this.m_beginActiveBtn[i].ActiveBtn();
			// WatchWidget records the button if it is disabled now and drops it if it is enabled,
			// so the panel can re-enable it later.
			this.m_gtp.WatchWidget(this.m_beginActiveBtn[i].m_btn);
		}

		for (int i = 0; i != this.m_beginActiveImgBtn.Length; i++)
		{
			this.m_beginActiveImgBtn[i].ActiveImgBtn();
			this.m_gtp.WatchWidget(this.m_beginActiveImgBtn[i].m_imgBtn);
		}

		for (int i = 0; i != this.m_beginMsgGOList.Length; i++)
		{
			KMsgGO_UI msgGO = this.m_beginMsgGOList[i];
			msgGO.SendMsg();
			if (msgGO.m_isUI)
			{
				this.m_gtp.WatchWidget(msgGO);
			}
		}

		if (this.m_eStyle == EStyle.eBaseOnClick)
		{
			if (this.m_watchBtn != null)
			{
				// In click mode, a KGuiEvent is added to the watched button with m_msg as its
				// click message. Through the subscription made in Start, that click reaches
				// OnClick.
				this.m_msgEvent = this.m_watchBtn.gameObject.AddComponent<KGuiEvent>();
				m_msgEvent.m_msgOnClick = m_msg;
			}
			if (this.m_watchImgBtn != null)
			{
				this.m_msgEvent = this.m_watchImgBtn.gameObject.AddComponent<KGuiEvent>();
				m_msgEvent.m_msgOnClick = m_msg;
			}
		}
	}

	void OnDisable()
	{
		// send and receive message
		for (int i = 0; i != this.m_endSendMsg.Length; i++)
		{
			KMsg msg = new KMsg(this.m_endSendMsg[i]);
			msg.Emit(-1, true);
		}

		for (int i = 0; i != this.m_endActiveGO.Length; i++)
		{
			this.m_endActiveGO[i].ActiveGO();
		}

		for (int i = 0; i != this.m_endActiveBtn.Length; i++)
		{
			this.m_endActiveBtn[i].ActiveBtn();
			this.m_gtp.WatchWidget(this.m_endActiveBtn[i].m_btn);
		}

		for (int i = 0; i != this.m_endActiveImgBtn.Length; i++)
		{
			this.m_endActiveImgBtn[i].ActiveImgBtn();
			this.m_gtp.WatchWidget(this.m_endActiveImgBtn[i].m_imgBtn);
		}

		for (int i = 0; i != this.m_endMsgGOList.Length; i++)
		{
			KMsgGO_UI msgGO = this.m_endMsgGOList[i];
			msgGO.SendMsg();
			if (msgGO.m_isUI)
			{
				this.m_gtp.WatchWidget(msgGO);
			}
		}

		if (this.m_eStyle == EStyle.eBaseOnClick && this.m_msgEvent != null)
		{
			// Destroying the added KGuiEvent on disable stops repeated enables from piling
			// components onto the button.
			Object.Destroy(this.m_msgEvent);
		}
	}

	void Update()
	{
		switch (this.m_eStyle)
		{
			case EStyle.eBaseOnTimer:
				if (this.m_updateTimer.Update())
				{
					// The node hides itself first, so its OnDisable end actions run before the
					// next step begins.
					base.gameObject.SetActive(false);
					// show next tutorial step
					if (this.m_nextGO != null)
					{
						// m_nextGO takes priority; m_nextActGO's message is sent only when no next
						// object is set and its name is not empty.
						this.m_nextGO.SetActive(true);
					}
					else if (this.m_nextActGO.m_goName.Length != 0)
					{
						this.m_nextActGO.SendMsg();
					}

					// show next step
					if (this.m_nextStepName != null && this.m_nextStepName != string.Empty)
					{
						this.m_gtp.ShowTutorial(this.m_nextStepName);
					}
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Runs the same advance sequence as the timer branch of Update, triggered by the m_msg
	/// message.
	/// </summary>
	void OnClick()
	{
		base.gameObject.SetActive(false);
		//  show next tutorial step
		if (this.m_nextGO != null)
		{
			this.m_nextGO.SetActive(true);
		}
		else if (this.m_nextActGO.m_goName.Length != 0)
		{
			this.m_nextActGO.SendMsg();
		}

		// show next step
		if (this.m_nextStepName != null && this.m_nextStepName != string.Empty)
		{
			this.m_gtp.ShowTutorial(this.m_nextStepName);
		}
	}




}
