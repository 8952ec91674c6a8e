/*
 * Networked aircraft navigation built on KNavigationCpt. Destinations arrive as waypoints; they
 * are queued, synced to peers over RPC and fed one at a time into per-frame steering, terrain-band
 * height control and roll logic. SetDestination decides whether a waypoint is broadcast at once or
 * applied locally and sent to other peers later from OnUpdate. SyncSetDestination appends to or
 * replaces the queue tail, and OnUpdate promotes the head into m_destPos, toggles the teleport
 * speed-up and pops the head once within 10 units. OnInitUnitComponent derives the horizontal
 * speed and stores baselines in m_orgVelSpd, which BeginTeleport, EndTeleport and
 * OnBonusManeuverability rely on.
 */
using UnityEngine;
using RPCMode = GameClient.RPCMode;

public class KNavCptAirHigh : KNavigationCpt 
{
	public bool m_isJet;
    /// <summary>
    /// Emission is switched on by BeginTeleport and off by EndTeleport.
    /// </summary>
    public ParticleSystem m_evadeEffect;
    /// <summary>
    /// Bit flags combined into m_iMoveState; each is a separate power of two.
    /// </summary>
    struct EMoveState
	{
		public static int eStop 		= 0x0001;
		public static int eHover 		= 0x0002;
		
		public static int eMoveForward 	= 0x0004;
		public static int eMoveReverse 	= 0x0008;
		public static int eMoveRight 	= 0x0010;
		public static int eMoveLeft 	= 0x0020;
		
		public static int eMoveUp 		= 0x0040;
		public static int eMoveDown 	= 0x0080;
		
		public static int eTurnUpCW		= 0x0100;
		public static int eTurnUpCCW	= 0x0200;
		public static int eTurnRightCW 	= 0x0400;
		public static int eTurnRightCCW = 0x0800;
		public static int eTurnForwardCW = 0x1000;
		public static int eTurnForwardCCW = 0x2000;
		
	}
	
	public float m_angle;
	
	/// <summary>
	/// Current steering target, copied from the head waypoint in OnUpdate.
	/// </summary>
	public Vector3 m_destPos = Vector3.zero;
	public float m_xzVelSpd = 100.0f;
	public float m_yVelSpd = 2.0f;
	public float m_rotSpd = 25.0f;
    public Vector3 m_lastPos;
    public float m_curPitch;
    public float m_curRoll;
    public float m_maxPitch = 15.0f;
    public float m_maxRoll = 30.0f;
    public float m_minRoll = -30.0f;
    public float m_rollSpd = 20.0f;
    public float m_minOffsetHeight = 15.0f;
    public float m_maxOffsetHeight = 25.0f;
    /// <summary>
    /// Baselines packed as x = horizontal speed, y = vertical speed, z = yaw rate; teleport boosts
    /// are computed from and restored to these, so they never compound.
    /// </summary>
    private Vector3 m_orgVelSpd = Vector3.zero;
    private float m_curMinOffsetHeight;
    private float m_curMaxOffsetHeight;
    private KTimer m_heightUpdateTimer = new KTimer(3.0f);

	private int m_iMoveState = EMoveState.eHover;
    private KMsgHandler4<Vector3, Quaternion, Vector3, float> m_rpcSyncInitNavCptLand;

    public Vector3 _heights = Vector3.zero;
    public bool _isUp = false;
    public bool _isDown = false;
    protected override void OnAwake()
    {
        base.OnAwake();
        // Subscribed here and released in OnDestroy.
        m_rpcSyncInitNavCptLand = new KMsgHandler4<Vector3, Quaternion, Vector3, float>(SyncInitNavCptLand);
        m_rpcSyncInitNavCptLand.SubscribeMsg("SyncInitNavCptLand", gameObject);
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        KMessageManager.UnSubscribeMsg(m_rpcSyncInitNavCptLand);
    }

    public override void OnInitUnitComponent(KUnit _unit)
	{
		base.OnInitUnitComponent(_unit);

        m_navTrans.RotateAround(m_navTrans.position, m_navTrans.right, m_maxPitch);
        Vector3 targetDir = Vector3.zero;
        m_navTrans.position += targetDir;
        m_curPitch = m_maxPitch;
        m_destPos = m_navTrans.position;
        
	    // With unit data present, m_xzVelSpd is chosen so the horizontal speed at m_maxPitch
	    // equals m_speed: jets use it directly, others divide by cos(90 - pitch). For example,
	    // m_speed 10 at pitch 15 divides by about 0.259, giving about 38.6. Without unit data the
	    // inspector values stay.
	    if (m_unit.m_dbUnit != null)
        {
            if (m_isJet)
                m_xzVelSpd = m_unit.m_dbUnit.m_speed;
            else
            {
                float cos = Mathf.Cos(Mathf.Deg2Rad * (90 - m_maxPitch));
                m_xzVelSpd = m_unit.m_dbUnit.m_speed / cos;
            }
        }

	    // Baselines are recorded after the speed is derived, so teleport and bonus scaling start
	    // from the final values.
	    m_orgVelSpd.x = m_xzVelSpd;
	    m_orgVelSpd.y = m_yVelSpd;
	    m_orgVelSpd.z = m_rotSpd;
	    m_lastPos = m_navTrans.position;
	}

    public override void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
    {
        // Sent whether or not waypoints are queued, so the new player always gets this initial state.
        m_nv.RPC("SyncInitNavCptLand", _np, m_unit.m_selfTrans.position, m_unit.m_selfTrans.rotation, m_destPos, m_curRoll);
    }

    [RPC]
    void SyncInitNavCptLand(Vector3 _pos, Quaternion _rot, Vector3 _destPos, float _curRoll)
    {
       // Applied to the unit's own transform in the same order NotifyInitUnitComponent sends the
       // values.
       m_unit.m_selfTrans.position = _pos;
       m_unit.m_selfTrans.rotation = _rot;
       m_destPos = _destPos;
       m_curRoll = _curRoll;
    }

    public override void OnBonusManeuverability(float _rate)
    {
        // _rate is a percentage: 20 multiplies by 1.2. Horizontal speed and yaw rate scale,
        // vertical speed does not; both live and baseline values scale, so EndTeleport keeps the
        // bonus.
        m_xzVelSpd *= 1 + _rate * 0.01f;
        m_rotSpd *= 1 + _rate * 0.01f;

        m_orgVelSpd.x *= 1 + _rate * 0.01f;
        m_orgVelSpd.z *= 1 + _rate * 0.01f;
    }

    public override bool SetDestination(Vector3 _destPos, int _flag = (int)KWaypoint.EFlag.eCanOverride)
    {
        // No destination is taken during a teleport; the caller gets false.
        if (m_isInTeleportState)
            return false;

        // Waypoints that may not be overridden go to RPCMode.All at once and cancel any pending
        // delayed send.
        if (KWaypoint.CanOverride(_flag) == false)
        {
            m_needSyncPos = false;
            m_nv.RPC("SyncSetDestination", RPCMode.All, _destPos, _flag);
        }
	    else
	    {
	        // Overridable waypoints apply locally now; OnUpdate sends the latest stored one to
	        // RPCMode.Others when m_delaySyncPosTimer fires, so quick successive calls yield one
	        // send with the last position.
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
        // An overridable tail is replaced, otherwise the waypoint is appended: [A fixed, B
        // overridable] plus C gives [A, C]; [A fixed] plus C gives [A, C].
        KWaypoint waypoint = new KWaypoint();
        waypoint.m_pos = _destPos;
        waypoint.m_flag = _flag;

        if (m_waypoints.Count == 0)
        {
            m_waypoints.Add(waypoint);
        }
        else
        {
            int lastIndex = m_waypoints.Count - 1;
            // The replacement is a new waypoint whose flag is just _flag, so it lacks the
            // eInMoving bit OnUpdate may have set on the old one.
            if (m_waypoints[lastIndex].CanOverride())
                m_waypoints[lastIndex] = waypoint;
            else
                m_waypoints.Add(waypoint);
        }
    }  

	public override void Stop()
	{
		
	}
	
	public override bool IsStop()
	{
		return true;
	}

    public bool IsCloseToDestPos()
    {
        // Horizontal-only test against a squared radius of 100, i.e. 10 units; dx 6, dz 8 gives
        // exactly 100 and counts as close.
        Vector3 distVector = m_destPos - m_navTrans.position;
        distVector.y = 0.0f;
        if (distVector.sqrMagnitude <= 100.0f)
            return true;

        return false;
    }

    public override void BeginTeleport()
    {
        base.BeginTeleport();

        // Computed from the baselines, so a second BeginTeleport does not boost again.
        m_xzVelSpd = m_orgVelSpd.x * m_speedupRatio;
        m_yVelSpd = m_orgVelSpd.y * m_speedupRatio;
        m_rotSpd = m_orgVelSpd.z * m_speedupRatio;

        if (m_evadeEffect != null)
            m_evadeEffect.enableEmission = true;
    }

    public override void EndTeleport()
    {
        base.EndTeleport();

        // Restores the baselines, including any maneuverability bonus.
        m_xzVelSpd = m_orgVelSpd.x;
        m_yVelSpd = m_orgVelSpd.y;
        m_rotSpd = m_orgVelSpd.z;

        if (m_evadeEffect != null)
            m_evadeEffect.enableEmission = false;
    }

    protected override void OnUpdate()
    {
        if (m_needSyncPos && m_delaySyncPosTimer.Update())
        {
            m_needSyncPos = false;
            m_nv.RPC("SyncSetDestination", RPCMode.Others, m_newPos, m_newFlag);
        }

        if (m_waypoints.Count != 0)
        {
            // One step per frame on the head waypoint: first it becomes the target, is marked
            // in-moving and may start the speed-up; later, once close, the speed-up ends and it is
            // removed. With an empty queue m_destPos keeps its last value.
            if (m_waypoints[0].InMoving() == false)
            {
                m_destPos = m_waypoints[0].m_pos;

                if (m_waypoints[0].UseSpeedup())
                    BeginTeleport();

                m_waypoints[0].m_flag |= (int)KWaypoint.EFlag.eInMoving;
            }
            else if (IsCloseToDestPos())
            {
                if (m_waypoints[0].UseSpeedup())
                    EndTeleport();

                m_waypoints.RemoveAt(0);
            }
        }

        // Steering from here yaws and banks toward m_destPos outside a 5 degree dead zone and
        // levels out inside it.
        m_iMoveState = EMoveState.eMoveForward | EMoveState.eTurnRightCW;
			
		Vector3 destDir = m_destPos - m_navTrans.position;
		float dist = destDir.x * destDir.x + destDir.z * destDir.z;

		Vector3 selfForward = KAuxLib.GetHorizontal(m_navTrans.forward, Vector3.up);
		Vector3 destForward = KAuxLib.GetHorizontal(destDir, Vector3.up);
		Vector3 facingCross = Vector3.Cross(selfForward,destForward);
		float angle = Vector3.Angle(selfForward, destForward);
		m_angle = angle;

        // dist is squared, so this compares against 100 units horizontally.
        if (dist < 100 * 100)
        {
            if (angle > 5)
            {
                if (facingCross.y > 0)
                {
                    m_iMoveState |= EMoveState.eTurnUpCW;
                    m_iMoveState &= (~EMoveState.eTurnUpCCW);
                    m_iMoveState |= EMoveState.eTurnForwardCCW;
                    m_iMoveState &= (~EMoveState.eTurnForwardCW);
                }
                else
                {
                    m_iMoveState |= EMoveState.eTurnUpCCW;
                    m_iMoveState &= (~EMoveState.eTurnUpCW);
                    m_iMoveState |= EMoveState.eTurnForwardCW;
                    m_iMoveState &= (~EMoveState.eTurnForwardCCW);
                }
            }
            else if (m_curRoll != 0)
            {
                if (m_curRoll < 0)
                {
                    m_iMoveState |= EMoveState.eTurnForwardCW;
                    m_iMoveState &= ~EMoveState.eTurnForwardCCW;
                }
                if (m_curRoll > 0)
                {
                    m_iMoveState |= EMoveState.eTurnForwardCCW;
                    m_iMoveState &= ~EMoveState.eTurnForwardCW;
                }
            }
        }
        else
        {
            if (angle > 5)
            {
                if (facingCross.y > 0)
                {
                    m_iMoveState |= EMoveState.eTurnUpCW;
                    m_iMoveState &= (~EMoveState.eTurnUpCCW);
                    m_iMoveState |= EMoveState.eTurnForwardCCW;
                    m_iMoveState &= (~EMoveState.eTurnForwardCW);
                }
                else
                {
                    m_iMoveState |= EMoveState.eTurnUpCCW;
                    m_iMoveState &= (~EMoveState.eTurnUpCW);
                    m_iMoveState |= EMoveState.eTurnForwardCW;
                    m_iMoveState &= (~EMoveState.eTurnForwardCCW);
                }
            }
            else if (m_curRoll != 0)
            {
                if (m_curRoll < 0)
                {
                    m_iMoveState |= EMoveState.eTurnForwardCW;
                    m_iMoveState &= ~EMoveState.eTurnForwardCCW;
                }
                if (m_curRoll > 0)
                {
                    m_iMoveState |= EMoveState.eTurnForwardCCW;
                    m_iMoveState &= ~EMoveState.eTurnForwardCW;
                }
            }
        }

        Vector3 targetDir = new Vector3(m_navTrans.forward.x, 0, m_navTrans.forward.z);
        
        if (m_isJet)
        {
            // Forward motion runs every frame regardless of the queue.
            m_navTrans.position += targetDir.normalized * m_xzVelSpd * Time.deltaTime;
        }
        else
        {
            m_navTrans.position += targetDir.normalized * m_xzVelSpd * Time.deltaTime * Mathf.Cos(Mathf.Deg2Rad * (90 - m_curPitch));
        }

        // Refresh the floor offset within m_minOffsetHeight..+10 and the ceiling offset within
        // m_maxOffsetHeight..+10.
        if (m_heightUpdateTimer.Update())
        {
            m_curMinOffsetHeight = Random.Range(m_minOffsetHeight, m_minOffsetHeight + 10);
            m_curMaxOffsetHeight = Random.Range(m_maxOffsetHeight, m_maxOffsetHeight + 10);

        }

        Vector3 prospectPos = m_navTrans.position + m_navTrans.forward * 50f;
        float prospectTerrainHeight = Terrain.activeTerrain.SampleHeight(prospectPos);
        float maxHeight = prospectTerrainHeight + m_curMaxOffsetHeight;
        float minHeight = prospectTerrainHeight + m_curMinOffsetHeight;
        _heights.x = minHeight;
        _heights.z = maxHeight;
        _heights.y = m_navTrans.position.y;
        if (m_navTrans.position.y > maxHeight)
        {
            m_iMoveState |= EMoveState.eMoveDown;
            m_iMoveState &= ~EMoveState.eMoveUp;
        }
        if (m_navTrans.position.y < minHeight)
        {
            m_iMoveState |= EMoveState.eMoveUp;
            m_iMoveState &= ~EMoveState.eMoveDown;
        }
        _isUp = false;
        _isDown = false;
        if ((m_iMoveState & EMoveState.eMoveUp) != 0)
        {
            _isUp = true;
            float y = m_navTrans.position.y + m_yVelSpd * Time.deltaTime;
            m_navTrans.position = new Vector3(m_navTrans.position.x, y, m_navTrans.position.z);
        } 
        if ((m_iMoveState & EMoveState.eMoveDown) != 0)
        {
            _isDown = true;
            float y = m_navTrans.position.y - m_yVelSpd * Time.deltaTime;
            m_navTrans.position = new Vector3(m_navTrans.position.x, y, m_navTrans.position.z);
        }

        if ((m_iMoveState & EMoveState.eTurnUpCW) != 0)
        {
            float rotAngle = m_rotSpd * Time.deltaTime;
            m_navTrans.RotateAround(m_navTrans.position, Vector3.up, rotAngle);
        }
        
        if ((m_iMoveState & EMoveState.eTurnUpCCW) != 0)
        {
            float rotAngle = m_rotSpd * Time.deltaTime;
            m_navTrans.RotateAround(m_navTrans.position, Vector3.up, -rotAngle);
        }
        if ((m_iMoveState & EMoveState.eTurnForwardCW) != 0)
        {
            float rollAngle = m_rollSpd * Time.deltaTime;
            // Roll stays within m_minRoll..m_maxRoll; on the frame it clamps, the transform is not
            // rotated.
            m_curRoll += rollAngle;
            if (m_curRoll > m_maxRoll)
            {
                m_curRoll = m_maxRoll;
            }
            else
            {
                m_navTrans.RotateAround(m_navTrans.position, m_navTrans.forward, rollAngle);
            }
            
        }
        if ((m_iMoveState & EMoveState.eTurnForwardCCW) != 0)
        {
            float rollAngle = m_rollSpd * Time.deltaTime;
            m_curRoll -= rollAngle;
            if (m_curRoll < m_minRoll)
            {
                m_curRoll = m_minRoll;
            }
            else
            {
                m_navTrans.RotateAround(m_navTrans.position, m_navTrans.forward, -rollAngle);
            }
            
        }
	}
	
}
