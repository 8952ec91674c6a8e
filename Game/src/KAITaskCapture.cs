/*
 * Drives a unit to a capture point when an "OnTaskCapture" order arrives. The task ends once the
 * point's owner layer equals the unit's own layer. On start it randomly allows or forbids
 * engaging, and on end it turns engaging back on.
 */
using UnityEngine;

public class KAITaskCapture : KAITask
{
    private KMsgHandler2<KCmdUnitInfo, KCmdRBInfo> m_msgCapture;

    private KCmdUnitInfo m_cui;
    private KCmdRBInfo m_rbi;

    public override void InitTask(KAITaskMgrCpt _taskMgrCpt)
    {
        base.InitTask(_taskMgrCpt);

        m_msgCapture = new KMsgHandler2<KCmdUnitInfo, KCmdRBInfo>(OnTaskCapture);
        m_msgCapture.SubscribeMsg("OnTaskCapture", m_unit.gameObject);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgCapture);
    }

    public override void UpdateTask()
    {
        // m_rbi is set only by OnTaskCapture, so the order must arrive before this task is
        // updated.
        if (m_rbi.m_rb.m_ownFacLayer == m_unit.gameObject.layer)
        {
            // ClearTask on the selector calls EndTask here, which also turns engaging back on.
            // Clearing m_assignUnit releases the point as well as the unit's order.
            m_tn.SendMessage("ClearTask");
            m_rbi.m_assignUnit = null;
            m_cui.m_eTaskType = KCmdUnitInfo.ETaskType.eUnAssign;
        }
    }

    void OnTaskCapture(KCmdUnitInfo _cui, KCmdRBInfo _rbi)
    {
        m_cui = _cui;
        m_rbi = _rbi;

        m_unit.m_navCpt.SetDestination(m_rbi.m_rb.m_captureTrans.position, 1);

        m_tn.SendMessage("SelectTask", this);
    }

    public override void StartTask()
    {
        base.StartTask();

        // The integer Random.Range excludes its upper bound and returns 0 to 99. Values 50 to 99
        // allow engaging, which gives an even chance.
        int randomBehaviour = Random.Range(0, 100);
        if (randomBehaviour >= 50)
        {
            m_unit.m_canEngage = true;
        }
        else
        {
            m_unit.m_canEngage = false;
        }
    }

    public override void EndTask()
    {
        base.EndTask();
        m_unit.m_canEngage = true;
    }

    public override void ResumeTask()
    {
        base.ResumeTask();

        m_unit.m_navCpt.SetDestination(m_rbi.m_rb.m_captureTrans.position, 1);
    }
}
