/*
 * Moves a unit with a NavMeshAgent by working through the waypoint queue of the base class, and
 * mirrors destination and stop requests to other peers through RPCs. SetDestination has two paths.
 * A non-overridable target is sent to all peers at once. An overridable one is applied locally and
 * broadcast later, when the half-second delay timer fires in OnUpdate. SyncSetDestination adds
 * each request to the queue, and OnUpdate hands the head waypoint to the agent, marks it as moving
 * and removes it once IsStop reports arrival. Waypoints flagged for speedup are wrapped in
 * BeginTeleport and EndTeleport, and NotifyInitUnitComponent sends a joining player the current
 * position, rotation and destination.
 */
using UnityEngine;

public class KNavCptLand : KNavigationCpt
{

    /// <summary>
    /// Base movement speed given to the agent. OnInitUnitComponent replaces it with the unit data
    /// speed when that exists, OnBonusManeuverability scales it, and EndTeleport restores the agent
    /// to it.
    /// </summary>
    public float m_velSpd = 6.0f;
    public float m_accSpd = 8.0f;
    public float m_rotSpd = 360.0f;

    /// <summary>
    /// When set, OnUpdate drops agent speed to 1 while the next steering point lies more than 45
    /// degrees off the unit's facing, so the unit turns almost in place before driving on.
    /// </summary>
    public bool m_simulateVehicle = false;
    public Transform m_selfTrans;
    public NavMeshAgent m_navAgent;
    public ParticleSystem m_evadeEffect;
    /// <summary>
    /// Handler for the "SyncInitNavCptLand" message. OnAwake subscribes it and OnDestroy
    /// unsubscribes it.
    /// </summary>
    KMsgHandler3<Vector3, Quaternion, Vector3> m_rpcSyncInitNavCptLand;

    protected override void OnAwake()
    {
        base.OnAwake();
        m_selfTrans = transform;

        m_rpcSyncInitNavCptLand = new KMsgHandler3<Vector3, Quaternion, Vector3>(SyncInitNavCptLand);
        m_rpcSyncInitNavCptLand.SubscribeMsg("SyncInitNavCptLand", gameObject);
    }

    void OnDestroy()
    {
        base.OnDestroy();
        KMessageManager.UnSubscribeMsg(m_rpcSyncInitNavCptLand);
    }

    /// <summary>
    /// The unit data's speed, where there is one, replaces the inspector speed before the agent
    /// receives it.
    /// </summary>
    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);

        if (m_unit.m_dbUnit != null)
            m_velSpd = m_unit.m_dbUnit.m_speed;

        // The agent is read from the unit's object, not from this component's own object, and the
        // assignments below need it to be there.
        m_navAgent = m_unit.GetComponent<NavMeshAgent>();
        m_navAgent.speed = m_velSpd;
        m_navAgent.acceleration = m_accSpd;
        m_navAgent.angularSpeed = m_rotSpd;
    }

    public override void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
    {
        // Goes only to the given player, so that player places the unit where it stands now and
        // continues toward the same destination.
        m_nv.RPC("SyncInitNavCptLand", _np, 
            m_unit.m_selfTrans.position,
            m_unit.m_selfTrans.rotation,
            m_navAgent.destination);
    }

    [RPC]
        void SyncInitNavCptLand(Vector3 _pos, Quaternion _rot, Vector3 _destPos)
    {
        // The agent is switched off while the transform is written directly, then switched back on
        // before the destination is assigned, so the path is planned from the received position.
        m_navAgent.enabled = false;
        m_unit.m_selfTrans.position = _pos;
        m_unit.m_selfTrans.rotation = _rot;
        m_navAgent.enabled = true;
        m_navAgent.destination = _destPos;
    }

    public override void OnBonusManeuverability(float _rate)
    {
        // _rate is a percentage. For example, a rate of 25 on speed 6 gives 6 * 1.25 = 7.5.
        // Repeated calls compound, and the bonus survives a speedup leg because EndTeleport
        // restores m_velSpd.
        m_velSpd *= (1.0f + _rate * 0.01f);
        m_navAgent.speed = m_velSpd;
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
        m_navAgent.enabled = false;
    }

    protected override void OnUpdate()
    {
        // Only the latest m_newPos and m_newFlag are sent to Others once the delay timer reports
        // true. Rapid overridable requests therefore reach other peers as one message, and this
        // peer already applied them in SetDestination.
        if (m_needSyncPos && m_delaySyncPosTimer.Update())
        {
            m_needSyncPos = false;
            m_nv.RPC("SyncSetDestination", GameClient.RPCMode.Others, m_newPos, m_newFlag);
        }

        if (m_waypoints.Count > 0)
        {
            // A head waypoint not yet flagged as moving is started here. Its position goes to the
            // agent only when it differs, the agent resumes after any earlier Stop, and eInMoving
            // is set so this branch runs once per waypoint.
            if (m_waypoints[0].InMoving() == false)
            {
                if (m_navAgent.destination != m_waypoints[0].m_pos)
                {
                    m_navAgent.destination = m_waypoints[0].m_pos;
                }
                m_navAgent.Resume();

                if (m_waypoints[0].UseSpeedup())
                {
                    BeginTeleport();
                }

                m_waypoints[0].m_flag |= (int)KWaypoint.EFlag.eInMoving;
            }
            else
            {
                // When the moving head waypoint arrives, its speedup is closed and it is removed.
                // The next waypoint starts on the following update.
                if (IsStop())
                {
                    if (m_waypoints[0].UseSpeedup())
                    {
                        EndTeleport();
                    }
                    m_waypoints.RemoveAt(0);
                }
            }
        }

        if (m_simulateVehicle)
        {
            // Skipped during a speedup leg so the boosted speed from BeginTeleport is not
            // overwritten.
            if (m_isInTeleportState == false)
            {
                // Example: a steering point 90 degrees to the side drops speed to 1, and speed
                // returns to m_velSpd once the turn brings it within 45 degrees.
                Vector3 _dir = m_navAgent.steeringTarget - m_unit.m_selfTrans.position;
                float _angle = Vector3.Angle(m_unit.m_selfTrans.forward, _dir);
                if (_angle > 45.0f)
                {
                    m_navAgent.speed = 1.0f;
                }
                else
                {
                    m_navAgent.speed = m_velSpd;
                }
            }
        }
    }

    public override bool SetDestination(Vector3 _destPos, int _flag = (int)KWaypoint.EFlag.eCanOverride)
    {
        // Requests are refused with false during a speedup leg, or while the agent is disabled, as
        // after OnDeactive.
        if (m_isInTeleportState)
        {
            return false;
        }

        if (m_navAgent.enabled == false)
        {
            return false;
        }

        // A non-overridable target goes to every peer, this one included, through RPCMode.All. It
        // also cancels any pending deferred broadcast, so an older overridable target cannot be
        // sent after it.
        if (KWaypoint.CanOverride(_flag) == false)
        {
            m_needSyncPos = false;
            m_nv.RPC("SyncSetDestination", GameClient.RPCMode.All, _destPos, _flag); ;
        }
        else
        {
            // An overridable target is applied locally at once and remembered for the delayed
            // broadcast in OnUpdate.
            m_needSyncPos = true;
            m_newPos = _destPos;
            m_newFlag = _flag;
            SyncSetDestination(_destPos, _flag);
        }

        return true;
    }

    [RPC]
        protected override void SyncSetDestination(Vector3 _destPos, int _flag)
    {
        KWaypoint _wp = new KWaypoint();
        _wp.m_pos = _destPos;
        _wp.m_flag = _flag;

        // Only the tail can be overwritten. With queue [A fixed, B overridable], a new C gives [A,
        // C]; if B were fixed, the result is [A, B, C]. A replaced head loses eInMoving, so
        // OnUpdate restarts it toward the new position.
        if (m_waypoints.Count == 0)
        {
            m_waypoints.Add(_wp);
        }
        else
        {
            int _last = m_waypoints.Count - 1;
            if (m_waypoints[_last].CanOverride())
            {
                m_waypoints[_last] = _wp;
            }
            else
            {
                m_waypoints.Add(_wp);
            }
        }
    }

    public override void Stop()
    {
        if (m_navAgent.enabled == false)
        {
            return;
        }
        // Goes to all peers, this one included. It only halts the agent and leaves the waypoint
        // queue as it is.
        m_nv.RPC("SyncStop", GameClient.RPCMode.All);
    }

    [RPC]
        protected override void SyncStop()
    {
        m_navAgent.Stop();
    }

    public override void BeginTeleport()
    {
        base.BeginTeleport();
        // Speed and turn rate scale by m_speedupRatio, so the default 2 turns speed 6 into 12.
        // Acceleration gets a further factor of 10 (8 becomes 160) so the boosted speed is reached
        // almost at once.
        m_navAgent.speed = m_velSpd * m_speedupRatio;
        m_navAgent.acceleration = m_accSpd * m_speedupRatio * 10.0f;
        m_navAgent.angularSpeed = m_rotSpd * m_speedupRatio;

        if (m_evadeEffect != null)
        {
            m_evadeEffect.enableEmission = true;
        }
    }

    public override void EndTeleport()
    {
        base.EndTeleport();
        // Restores the base values, including any maneuverability bonus already folded into
        // m_velSpd.
        m_navAgent.speed = m_velSpd;
        m_navAgent.acceleration = m_accSpd;
        m_navAgent.angularSpeed = m_rotSpd;

        if (m_evadeEffect != null)
        {
            m_evadeEffect.enableEmission = false;
        }
    }
    
    /// <summary>
    /// A disabled agent counts as stopped, and a pending path counts as still moving. Otherwise the
    /// unit has arrived once the remaining distance is within stoppingDistance.
    /// </summary>
    public override bool IsStop()
    {
        if (m_navAgent.enabled == false)
        {
            return true;
        }

        if (m_navAgent.pathPending)
        {
            return false;
        }

        if (m_navAgent.remainingDistance > m_navAgent.stoppingDistance)
        {
            return false;
        }

        return true;
    }
}
