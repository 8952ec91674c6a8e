/*
 * Moves the unit toward an ordered assault point. An "OnTaskAssult" message stores the order,
 * sends the unit to a random spot around the point and asks the node to select this task. The task
 * clears itself once navigation stops.
 */
using UnityEngine;

public class KAITaskAssult : KAITask
{
    private KMsgHandler2<KCmdUnitInfo, Vector3> m_msgAssult;

    private KCmdUnitInfo m_cui;
    private Vector3 m_assultPos;

    public override void InitTask(KAITaskMgrCpt _taskMgrCpt)
    {
        base.InitTask(_taskMgrCpt);

        m_msgAssult = new KMsgHandler2<KCmdUnitInfo, Vector3>(OnTaskAssult);
        m_msgAssult.SubscribeMsg("OnTaskAssult", m_unit.gameObject);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgAssult);
    }

    public override void UpdateTask()
    {
        if (m_unit.m_navCpt.IsStop())
        {
            m_tn.SendMessage("ClearTask");
            // After the node clears the task, the order is returned to the unassigned state.
            m_cui.m_eTaskType = KCmdUnitInfo.ETaskType.eUnAssign;
        }
    }

    void OnTaskAssult(KCmdUnitInfo _cui, Vector3 _pos)
    {
        m_cui = _cui;
        m_assultPos = _pos;

        Vector3 randomPos = KAuxLib.RandomPosition(_pos, 5f, 50f);
        m_unit.m_navCpt.SetDestination(randomPos, 1);

        m_tn.SendMessage("SelectTask", this);
    }

    public override void EndTask()
    {
        base.EndTask();
    }

    public override void ResumeTask()
    {
        base.ResumeTask();
        // When later nodes are re-enabled, this re-issues the move toward the stored point,
        // drawing a fresh random spot.
        Vector3 randomPos = KAuxLib.RandomPosition(m_assultPos, 5f, 50f);
        m_unit.m_navCpt.SetDestination(randomPos, 1);
    }
}
