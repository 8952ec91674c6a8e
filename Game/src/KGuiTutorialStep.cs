/*
 * Runs one tutorial step's scripted side effects when the step starts and when it ends.
 * OnStartTutorial activates the step object and then fires its named broadcast messages, UI
 * message objects, invoke messages and activation objects in a fixed order. OnEndTutorial first
 * records the finishing user state, then fires the matching end lists in the same order, and
 * deactivates the object last. UI message objects with m_isUI set are handed to m_gtp to watch.
 */
using UnityEngine;

public class KGuiTutorialStep : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;

	public string[] m_beginSendMsg;
	public KMsgGO_UI[] m_beginMsgGOList;
	public KMsgGOInvoke[] m_beginMsgGOInvokeList;
	public KMsgGOInvoke1[] m_beginMsgGOInvoke1List;
	public KActiveGO[] m_beginActiveGO;
	
	public string[] m_endSendMsg;
	public KMsgGO_UI[] m_endMsgGOList;
	public KMsgGOInvoke[] m_endMsgGOInvokeList;
	public KMsgGOInvoke1[] m_endMsgGOInvoke1List;
	public KActiveGO[] m_endActiveGO;

	/// <summary>
	/// eNone means the step changes no user state when it ends.
	/// </summary>
	public KDBUserInfo.EUserState m_eFinishTutorial = KDBUserInfo.EUserState.eNone;

	public void OnStartTutorial()
	{
		// The step is activated before any message goes out, so handlers find it already active.
		this.gameObject.SetActive(true);
		// begin
		for(int i=0; i!=this.m_beginSendMsg.Length; ++i)
		{
			KMsg msg = new KMsg(this.m_beginSendMsg[i]);
			msg.Emit(-1, true);
		}
		for(int i=0; i!=this.m_beginMsgGOList.Length; ++i)
		{
			KMsgGO_UI msg = this.m_beginMsgGOList[i];
			msg.SendMsg();
			// Only targets flagged as UI are watched by the panel, in both the begin and end
			// phases.
			if (msg.m_isUI)
				this.m_gtp.WatchWidget(msg);
		}

		for(int i=0; i!=this.m_beginMsgGOInvokeList.Length; ++i)
		{
			KMsgGOInvoke msg = this.m_beginMsgGOInvokeList[i];
			msg.SendMsg();
		}

		for(int i=0; i!=this.m_beginMsgGOInvoke1List.Length; ++i)
		{
			KMsgGOInvoke1 msg = this.m_beginMsgGOInvoke1List[i];
			msg.SendMsg();
		}

		for(int i=0; i!=this.m_beginActiveGO.Length; ++i)
		{
			KActiveGO activeGO = this.m_beginActiveGO[i];
			activeGO.ActiveGO();
		}
	}

	public void OnEndTutorial()
	{
		if (this.m_eFinishTutorial != KDBUserInfo.EUserState.eNone)
			KGameManager.Get().m_dbUserInfo.SetState(this.m_eFinishTutorial);

		// end
		for(int i=0; i!=this.m_endSendMsg.Length; ++i)
		{
			KMsg msg = new KMsg(this.m_endSendMsg[i]);
			msg.Emit(-1, true);
		}
		for(int i=0; i!=this.m_endMsgGOList.Length; ++i)
		{
			KMsgGO_UI msg = this.m_endMsgGOList[i];
			msg.SendMsg();
			if (msg.m_isUI)
				this.m_gtp.WatchWidget(msg);
		}

		for(int i=0; i!=this.m_endMsgGOInvokeList.Length; ++i)
		{
			KMsgGOInvoke msg = this.m_endMsgGOInvokeList[i];
			msg.SendMsg();
		}

		for(int i=0; i!=this.m_endMsgGOInvoke1List.Length; ++i)
		{
			KMsgGOInvoke1 msg = this.m_endMsgGOInvoke1List[i];
			msg.SendMsg();
		}

		for(int i=0; i!=this.m_endActiveGO.Length; ++i)
		{
			KActiveGO activeGO = this.m_endActiveGO[i];
			activeGO.ActiveGO();
		}

		// Deactivation comes last so every end action runs while the step is still active.
		this.gameObject.SetActive(false);
	}
}
