/*
 * Base behaviour for one AI task. InitTask links the task to the manager's unit and to the task
 * node on the same object. StartTask and EndTask set the running flag, which nodes check before
 * calling UpdateTask.
 */
using UnityEngine;

public class KAITask : MonoBehaviour
{
	public string m_taskName;
	public KUnit m_unit;
	public KAITaskMgrCpt m_taskMgrCpt;
	public KAITaskNode m_tn;
	public bool m_isRunning = false;
	public KTimer m_updateTimer = new KTimer(1f);

	public virtual void InitTask(KAITaskMgrCpt _taskMgrCpt)
	{
		m_unit = _taskMgrCpt.m_unit;
		m_taskMgrCpt = _taskMgrCpt;
		// GetComponent searches only this GameObject, so the task must sit on the same object as
		// its KAITaskNode; otherwise m_tn stays null.
		m_tn = GetComponent<KAITaskNode>();
	}

	public virtual void UpdateTask()
	{
	}

	public virtual void StartTask()
	{
		m_isRunning = true;
	}

	public virtual void EndTask()
	{
		m_isRunning = false;
	}
	
	public virtual void ResumeTask()
    {
	}
}
