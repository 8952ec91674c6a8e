/*
 * Listens for a message named m_nodeID on the channel m_tutorialChannel and routes its boolean
 * argument: true goes to OnBeginStepNode, false to OnEndStepNode. The subscription lasts from
 * Awake until OnDestroy, so both fields must be set before the object wakes.
 */
using UnityEngine;

public class KGuiTutorialStepNode : MonoBehaviour
{
	public string m_tutorialChannel;
	public string m_nodeID;
	private KMsgHandler1<bool> m_msgOnStepNode;

	public KActiveGO[] m_beginActiveGO;
	public KActiveBtn[] m_beginActiveBtn;
	public KActiveImgBtn[] m_beginActiveImgBtn;
	public KMsg0Item[] m_beginInvoke0;
	public KMsg1Item[] m_beginInvoke1;

	public KActiveGO[] m_endActiveGO;
	public KActiveBtn[] m_endActiveBtn;
	public KActiveImgBtn[] m_endActiveImgBtn;
	public KMsg0Item[] m_endInvoke0;
	public KMsg1Item[] m_endInvoke1;

	public void Awake()
	{
		this.m_msgOnStepNode = new KMsgHandler1<bool>(this.OnStepNode);
		this.m_msgOnStepNode.SubscribeMsg(this.m_nodeID, this.m_tutorialChannel);
	}

	public void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgOnStepNode);
	}

	void OnStepNode(bool _isStart)
	{
		if (_isStart)
			this.OnBeginStepNode();
		else
			this.OnEndStepNode();
	}

	void OnBeginStepNode()
	{

	}

	void OnEndStepNode()
	{
		
	}
}
