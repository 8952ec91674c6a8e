using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns a unit's AI tasks: initializes every KAITask below it, finds them by m_taskName, and on
/// the owning peer updates the task node chain from its first node each frame. At start the
/// selector nodes pick their default task and the tasks named in m_autoStartTasks start.
/// </summary>
public class KAITaskMgrCpt : KUnitComponent
{
    public KAITaskNode  m_rootTN = null;
    public string[]     m_autoStartTasks = new string[] { "taskAiming", "taskFire" };

    private Dictionary<string, KAITask> m_mapTask = new Dictionary<string, KAITask>();

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);
        _unit.m_taskMgrCpt = this;

        KAITask[] tasks = GetComponentsInChildren<KAITask>();
        for (int i = 0; i != tasks.Length; ++i)
        {
            tasks[i].InitTask(this);
            if (!string.IsNullOrEmpty(tasks[i].m_taskName))
            {
                m_mapTask[tasks[i].m_taskName] = tasks[i];
            }
        }

        // Without an inspector root, the first node is the one no other node points to.
        if (m_rootTN == null)
        {
            KAITaskNode[] nodes = GetComponentsInChildren<KAITaskNode>();
            for (int i = 0; i != nodes.Length && m_rootTN == null; ++i)
            {
                bool isNext = false;
                for (int j = 0; j != nodes.Length; ++j)
                {
                    if (nodes[j].m_nextTN == nodes[i])
                    {
                        isNext = true;
                    }
                }
                if (!isNext)
                {
                    m_rootTN = nodes[i];
                }
            }
        }
    }

    public override void OnLateInitUnitComponent()
    {
        for (KAITaskNode tn = m_rootTN; tn != null; tn = tn.m_nextTN)
        {
            KAITaskNodeSelector selector = tn as KAITaskNodeSelector;
            if (selector != null && selector.m_defaultSelectTask != null)
            {
                selector.SelectTask(selector.m_defaultSelectTask);
            }
        }

        for (int i = 0; i != m_autoStartTasks.Length; ++i)
        {
            StartTask(m_autoStartTasks[i]);
        }
    }

    public KAITask QueryTask(string _taskName)
    {
        KAITask task = null;
        m_mapTask.TryGetValue(_taskName, out task);
        return task;
    }

    /// <summary>
    /// A task of a selector node is started through the selector, which ends the current one; any
    /// other task starts by itself. An unknown name does nothing.
    /// </summary>
    public void StartTask(string _taskName)
    {
        KAITask task = QueryTask(_taskName);
        if (task == null)
        {
            return;
        }

        KAITaskNodeSelector selector = task.m_tn as KAITaskNodeSelector;
        if (selector != null)
        {
            selector.SelectTask(task);
        }
        else
        {
            task.StartTask();
        }
    }

    protected override void OnUpdate()
    {
        if (m_nv != null && !m_nv.isMine)
        {
            return;
        }

        if (m_rootTN != null && m_unit.m_eUnitState == KUnit.EUnitState.eAlive)
        {
            m_rootTN.UpdateTaskNode();
        }
    }
}
