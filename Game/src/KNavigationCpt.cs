/*
 * Defines the waypoint flags and the abstract navigation component whose waypoint queue,
 * deferred-sync fields and speedup state subclasses share. On awake it routes the
 * "SyncSetDestination" and "SyncStop" messages to virtual methods that subclasses override. On
 * unit init it registers itself as the unit's m_navCpt and empties the queue. Subclasses supply
 * SetDestination, Stop and IsStop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class KWaypoint
{
    /// <summary>
    /// Bit flags combined in KWaypoint.m_flag. eInMoving is set by the navigator once a waypoint's
    /// leg has started.
    /// </summary>
    public enum EFlag
    {
        eCanOverride = 0x1,
        eUseSpeedup = 0x2,
        eInMoving = 0x4,
    }

    public Vector3 m_pos = Vector3.zero;
    /// <summary>
    /// New waypoints default to overridable, which is also the default flag of SetDestination.
    /// </summary>
    public int m_flag = (int)EFlag.eCanOverride;
    
    /// <summary>
    /// Static form that tests a raw flag before any waypoint exists, as SetDestination does.
    /// </summary>
    public static bool CanOverride(int _flag)
    {
        if ((_flag & (int)EFlag.eCanOverride) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool CanOverride()
    {
        if ((m_flag & (int)EFlag.eCanOverride) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool UseSpeedup()
    {
        if ((m_flag & (int)EFlag.eUseSpeedup) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool InMoving()
    {
        if ((m_flag & (int)EFlag.eInMoving) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}

public abstract class KNavigationCpt : KUnitComponent
{
    protected Transform m_navTrans;
    /// <summary>
    /// Delay before a pending overridable destination is broadcast; subclasses check it in their
    /// update.
    /// </summary>
    protected KTimer m_delaySyncPosTimer = new KTimer(0.5f);
    /// <summary>
    /// These three fields carry a pending overridable destination from SetDestination to the
    /// delayed broadcast.
    /// </summary>
    public bool m_needSyncPos = false;
    public Vector3 m_newPos = default(Vector3);
    public int m_newFlag;

    /// <summary>
    /// Multiplier that subclasses apply to movement while a speedup waypoint is active.
    /// </summary>
    public float m_speedupRatio = 2.0f;
    public bool m_isInTeleportState = false;

    /// <summary>
    /// Index 0 is the leg in progress, and only the last entry can be overwritten by a new request.
    /// </summary>
    public List<KWaypoint> m_waypoints = new List<KWaypoint>();

    KMsgHandler2<Vector3, int> m_rpcSyncSetDestination;
    KMsgHandler0 m_rpcSyncStop;

    protected override void OnAwake()
    {
        base.OnAwake();

        // Binding the virtual Sync methods means a subclass override receives the message.
        m_rpcSyncSetDestination = new KMsgHandler2<Vector3, int>(SyncSetDestination);
        m_rpcSyncSetDestination.SubscribeMsg("SyncSetDestination", gameObject);

        m_rpcSyncStop = new KMsgHandler0(SyncStop);
        m_rpcSyncStop.SubscribeMsg("SyncStop", gameObject);
    }

    protected virtual void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_rpcSyncSetDestination);
        KMessageManager.UnSubscribeMsg(m_rpcSyncStop);
    }

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);

        // Registers as the unit's navigation component and drops waypoints left from any earlier
        // use.
        _unit.m_navCpt = this;
        m_navTrans = _unit.m_selfTrans;

        m_waypoints.Clear();
    }

    public abstract bool SetDestination(Vector3 _destPos, int _flag = (int)KWaypoint.EFlag.eCanOverride);

    protected virtual void SyncSetDestination(Vector3 _destPos, int _flag) { }

    public abstract void Stop();

    protected virtual void SyncStop() { }

    public virtual void BeginTeleport()
    {
        m_isInTeleportState = true;
    }

    public virtual void EndTeleport()
    {
        m_isInTeleportState = false;
    }

    public abstract bool IsStop();

    public virtual void OnBonusManeuverability(float _rate) { }
}
