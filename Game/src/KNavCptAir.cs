/*
 * Steers m_navTrans toward m_destPos each frame like a circling aircraft. Update rebuilds a
 * bit-flag move state from three inputs: the horizontal bearing to the destination, the current
 * roll, and a height band over the terrain ahead. It then applies forward motion, climb or
 * descent, yaw and roll from those bits. Awake pitches the transform once; SetDestination and the
 * RPC handlers only overwrite m_destPos (and m_curRoll), and Update reads them on its next frame.
 * Forward motion is applied on every frame, so the object never holds position.
 */
using UnityEngine;

public class KNavCptAir : MonoBehaviour 
{
	public Transform m_navTrans;
	public bool m_isJet;

    /// <summary>
    /// Bit flags for m_iMoveState; each value is a distinct power of two, so flags combine with |
    /// and are tested with &amp;.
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
	/// Steering target; the distance test in Update uses only its x and z.
	/// </summary>
	protected Vector3 m_destPos = Vector3.zero;
	/// <summary>
	/// Horizontal speed in units per second; jets use it as is, others scale it by cos(90 -
	/// m_curPitch).
	/// </summary>
	public float m_xzVelSpd = 100.0f;
	public float m_yVelSpd = 2.0f;
	public float m_rotSpd = 25.0f;
    public Vector3 m_lastPos;
    public float m_curPitch;
    /// <summary>
    /// Tracked roll in degrees, kept between m_minRoll and m_maxRoll by Update and mirrored by the
    /// rolls applied to m_navTrans.
    /// </summary>
    public float m_curRoll;
    public float m_maxPitch = 15.0f;
    public float m_maxRoll = 30.0f;
    public float m_minRoll = -30.0f;
    public float m_rollSpd = 20.0f;
    /// <summary>
    /// Base offsets above the terrain for the band's floor and ceiling; each refresh picks each one
    /// at random up to 10 units above its base.
    /// </summary>
    public float m_minOffsetHeight = 15.0f;
    public float m_maxOffsetHeight = 25.0f;
    /// <summary>
    /// Current random offsets; both are 0 until the height timer first reports true.
    /// </summary>
    private float m_curMinOffsetHeight;
    private float m_curMaxOffsetHeight;
    private KTimer m_heightUpdateTimer = new KTimer(3.0f);
    public float m_speedupRatio = 2.0f;

	/// <summary>
	/// Reassigned at the start of every Update, so no bit carries over between frames.
	/// </summary>
	private int m_iMoveState = EMoveState.eHover;
    private KMsgHandler4<Vector3, Quaternion, Vector3, float> m_rpcSyncInitNavCptLand;
    private KMsgHandler1<Vector3> m_rpcSyncSetDestination;
    /// <summary>
    /// Readout of the last height check: x is the floor, y the current height, z the ceiling.
    /// </summary>
    public Vector3 _heights = Vector3.zero;
    public bool _isUp = false;
    public bool _isDown = false;

	// Use this for initialization
	protected void Awake () 
	{
        // Pitch once by m_maxPitch around the local right axis; m_curPitch records this so the
        // forward speed factor in Update matches the actual tilt.
        m_navTrans.RotateAround(m_navTrans.position, m_navTrans.right, m_maxPitch);
        Vector3 targetDir = Vector3.zero;
        m_navTrans.position += targetDir;
        m_curPitch = m_maxPitch;
        m_destPos = m_navTrans.position;
        
        m_lastPos = m_navTrans.position;
	}

    private void OnDestroy()
    {
    }

    [RPC]
    void SyncInitNavCptLand(Vector3 _pos, Quaternion _rot, Vector3 _destPos, float _curRoll)
    {
       m_destPos = _destPos;
       m_curRoll = _curRoll;
    }

    public bool SetDestination(Vector3 _destPos)
    {
        // Always returns true.
        m_destPos = _destPos;
        
	    return true;
    }
    [RPC]
    void SyncSetDestination(Vector3 _destPos)
    {
        m_destPos = _destPos;
    }  

	public void Stop()
	{
		
	}
	
	public bool IsStop()
	{
		return true;
	}
	
	protected void Update () 
	{ 
		m_iMoveState = EMoveState.eMoveForward | EMoveState.eTurnRightCW;
			
		// dist is the squared horizontal distance, so 100 * 100 below means 100 units; dx 60, dz
		// 80 gives 10000, which is not less and takes the else branch.
		Vector3 destDir = m_destPos - m_navTrans.position;
		float dist = destDir.x * destDir.x + destDir.z * destDir.z;

		Vector3 selfForward = KAuxLib.GetHorizontal(m_navTrans.forward, Vector3.up);
		Vector3 destForward = KAuxLib.GetHorizontal(destDir, Vector3.up);
		// Unity is left-handed, so a positive y here means the destination lies to the right of
		// the heading.
		Vector3 facingCross = Vector3.Cross(selfForward,destForward);
		float angle = Vector3.Angle(selfForward, destForward);
		m_angle = angle;

        if (dist < 100 * 100)
        {
            // Outside a 5 degree dead zone, yaw toward the destination and bank into the turn;
            // inside it, ease the roll back toward zero.
            if (angle > 5)
            {
                if (facingCross.y > 0)
                {
                    // Destination to the right: positive yaw about world up and roll toward
                    // negative m_curRoll; each pair clears the opposite bit so only one direction
                    // applies.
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
                // Negative roll gets the increasing bit, positive roll the decreasing one, which
                // drives it toward level.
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

        // Heading flattened to the horizontal and normalized, so the move length does not depend
        // on pitch.
        Vector3 targetDir = new Vector3(m_navTrans.forward.x, 0, m_navTrans.forward.z);
        
        if (m_isJet)
        {
            m_navTrans.position += targetDir.normalized * m_xzVelSpd * Time.deltaTime;
        }
        else
        {
            // cos(90 - pitch) equals sin(pitch): at 15 degrees about 0.259, so a speed of 100
            // moves about 25.9 units per second.
            m_navTrans.position += targetDir.normalized * m_xzVelSpd * Time.deltaTime * Mathf.Cos(Mathf.Deg2Rad * (90 - m_curPitch));
        }

        if (m_heightUpdateTimer.Update())
        {
            // Random.Range on floats includes both ends; with defaults the floor offset falls in
            // 15..25 and the ceiling offset in 25..35.
            m_curMinOffsetHeight = Random.Range(m_minOffsetHeight, m_minOffsetHeight + 10);
            m_curMaxOffsetHeight = Random.Range(m_maxOffsetHeight, m_maxOffsetHeight + 10);

        }

        // Terrain is sampled 50 units ahead along forward, so climbing starts before a rise is
        // reached.
        Vector3 prospectPos = m_navTrans.position + m_navTrans.forward * 50f;
        float prospectTerrainHeight = Terrain.activeTerrain.SampleHeight(prospectPos);
        float maxHeight = prospectTerrainHeight + m_curMaxOffsetHeight;
        float minHeight = prospectTerrainHeight + m_curMinOffsetHeight;
        _heights.x = minHeight;
        _heights.z = maxHeight;
        _heights.y = m_navTrans.position.y;
        // Above the ceiling descend, below the floor climb, in between neither.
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
            // Roll is tracked first and the transform rotated only while inside the limit;
            // m_rollSpd 20 at 0.05 s adds 1 degree, and from 29.5 that gives 30.5, clamped to 30
            // with no rotation.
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
