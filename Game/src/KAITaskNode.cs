/*
 * Base class for chained task nodes. Enabling or disabling the next node sets this node's update
 * flag and passes the same call down the chain, so a single change reaches every later node.
 */
using UnityEngine;

public class KAITaskNode : MonoBehaviour
{
	public KAITask[] m_tasks;
	public KAITaskNode m_nextTN;
	public bool m_updateNextTaskNode = true;
	
	public virtual void UpdateTaskNode()
	{
	}
	
	public void EnableNextTaskNode()
	{
		m_updateNextTaskNode = true;
		
		if(m_nextTN != null)
		{
			m_nextTN.OnEnableNextTaskNode();
		}
	}

	public void DisableNextTaskNode()
	{
		m_updateNextTaskNode = false;
		
		if(m_nextTN != null)
		{
			m_nextTN.OnDisableNextTaskNode();
		}
	}
	
	public virtual void OnEnableNextTaskNode()
	{
		EnableNextTaskNode();
	}
	
	public virtual void OnDisableNextTaskNode()
	{
		DisableNextTaskNode();
	}
}
