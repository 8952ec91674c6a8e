/*
 * Drives a strategy-view camera rig with two states. In eStrategyView it turns around the vertical
 * axis, from held A/D keys or from horizontal swipes of the first touch. In eMoveToPosition it
 * glides to a building's observation transform. Start registers the component with the game
 * manager's construct state. MoveToBuilding saves the current pose and sets a timer, and Update
 * then blends toward the target until the timer ends. SetMoveFlag(false) stops all of Update.
 */
using UnityEngine;

public class KStrategyCam : MonoBehaviour
{
	private Transform m_selfTrans = null;
        public Camera m_cam		= null;

        public enum EState
        {
            eStrategyView       = 0,
            eMoveToPosition     = 1,
        }

        public EState m_eState  = EState.eStrategyView;
        private Quaternion m_oldRot = new Quaternion();
        private Vector3 m_oldPos = new Vector3();
        private Vector3 m_oldForward = new Vector3();
        /// <summary>
        /// Read every frame during eMoveToPosition, so this transform's live position and rotation
        /// are the destination.
        /// </summary>
        private Transform m_targetTrans = null;     // 목표 Transform
        /// <summary>
        /// When false, Update returns at once, freezing both rotation input and any move in
        /// progress.
        /// </summary>
        private bool m_canMove = true;
        private float m_edgePixel = 10.0f;
        private float m_spd = 100.0f;
        public float m_moveSpeed = 80.0f;
        /// <summary>
        /// MoveToBuilding overwrites this interval from the travel distance before each move.
        /// </summary>
        private KTimer m_moveTimer = new KTimer( 2.0f );

        /// <summary>
        /// Starts as "HQ", so a MoveToBuilding call for "HQ" before any other move is ignored.
        /// </summary>
        private string m_curBuildingName = "HQ";

	// Use this for initialization
	void Start ()
	{
		m_selfTrans = transform;
                // Registering here lets the construct state reach this camera and call its public
                // methods.
                KGameManager.Get().m_constructState.m_strategyCam = this;
	}
	
        private bool m_rotCamCW = false;
        private bool m_rotCamCCW = false;
        
        public enum ECamState
        {
            eUndetermined       = 0,
            eRotCam             = 1,
            eZoomCam            = 2,

        }

        public ECamState m_eCamState = ECamState.eUndetermined;
        /// <summary>
        /// Movement of the first touch summed since the gesture began; cleared when that touch
        /// ends.
        /// </summary>
        public Vector2 m_touchTotalDelta = Vector2.zero;
        /// <summary>
        /// Compared with the squared length of m_touchTotalDelta, so 4 means a swipe of 2 pixels.
        /// </summary>
        public float m_slideThreshold = 4.0f;

        void Update()
        {
            if ( m_canMove == false)
                return;
            switch( m_eState )
            {
                case EState.eStrategyView:
                    if( KGameManager.GetGuiPlayerSetting().m_useKeyBoard )
                    {
                        if (Input.GetKeyDown(KeyCode.A))
                        {
                            OnRotCamCCW(true);
                        }
                        if (Input.GetKeyUp(KeyCode.A))
                            OnRotCamCCW(false);
                        if (Input.GetKeyDown(KeyCode.D))
                            OnRotCamCW(true);
                        if (Input.GetKeyUp(KeyCode.D))
                            OnRotCamCW(false);
                        // The flags persist between frames, so rotation continues while the key is
                        // held.
                        if (m_rotCamCW)
                            m_selfTrans.RotateAroundLocal(Vector3.up, 3f * Time.deltaTime);
                        if (m_rotCamCCW)
                            m_selfTrans.RotateAroundLocal(-Vector3.up, 3f * Time.deltaTime);
                    }

                    if( KGameManager.GetGuiPlayerSetting().m_useTouch &&  Input.touchCount != 0 )
                    {
                        // Lifting the finger resets the gesture and clears both rotation flags
                        // before any rotation happens this frame.
                        if( Input.touches[0].phase == TouchPhase.Ended )
                        {
                            m_eCamState = ECamState.eUndetermined;
                            m_touchTotalDelta = Vector2.zero;
                            OnRotCamCCW(false);
                            OnRotCamCW(false);
                            return;
                        }
                        else if( Input.touches[0].phase == TouchPhase.Moved )
                        {
                            m_touchTotalDelta.x += Input.touches[0].deltaPosition.x;
                            m_touchTotalDelta.y += Input.touches[0].deltaPosition.y;
                        }

                        switch( m_eCamState )
                        {
                            case ECamState.eUndetermined:
                                // With a total delta of (3, 1), the squared length is 10, which is
                                // at least 4. Because 3 > 1, the gesture becomes eRotCam, while
                                // (1, 3) would give eZoomCam. The choice then holds until the
                                // touch ends.
                                if( m_touchTotalDelta.sqrMagnitude >= m_slideThreshold )
                                {
                                    float x = Mathf.Abs( m_touchTotalDelta.x );
                                    float y = Mathf.Abs( m_touchTotalDelta.y );
                                    if( x > y )
                                        m_eCamState = ECamState.eRotCam;
                                    else
                                        m_eCamState = ECamState.eZoomCam;
                                }
                                break;
                            case ECamState.eRotCam:
                                {
                                    // Only this frame's horizontal movement counts; scaled by the
                                    // player's slide coefficient, it becomes the yaw in degrees.
                                    float deltaX = Input.touches[0].deltaPosition.x;
                                    float rotAngle = deltaX * KGameManager.GetGuiPlayerSetting().m_slideHCoef;
                                    m_selfTrans.Rotate( Vector3.up, rotAngle );
                                }
                                break;
                        }
                    }
                    break;
                case EState.eMoveToPosition:
                    // While the timer runs, GetRate supplies the progress used to blend from the
                    // saved start pose.
                    if( m_moveTimer.Update() == false )
                    {
                        float rate = m_moveTimer.GetRate();

                        // The saved start forward and the target's forward act as the curve's end
                        // tangents.
                        m_selfTrans.position = KAuxLib.HermiteCurve( m_oldPos, m_oldForward, m_targetTrans.position, m_targetTrans.forward, rate );

                        m_selfTrans.rotation = Quaternion.Lerp( m_oldRot, m_targetTrans.rotation, rate );
                    }
                    else
                    {
                        // On finishing, the pose from the last blended frame is kept; the camera
                        // is not snapped onto the target.
                        m_eState = EState.eStrategyView;
                    }
                    break;
            }
	}

        public void OnRotCamCW( bool _bRot )
        {
            m_rotCamCW	= _bRot;
        }

        public void OnRotCamCCW( bool _bRot )
        {
            m_rotCamCCW	= _bRot;
        }

        public void SetMoveFlag( bool _canMove )
        {
            m_canMove = _canMove;
        }

        public void MoveToBuilding( string _buildingName )
        {
            if( m_curBuildingName == _buildingName )
                return;

            m_curBuildingName = _buildingName;

            // The dictionary indexer throws if the name is not a key.
            KBuilding building = KGameManager.Get().m_constructState.m_mapBaseBuilding[ _buildingName ];
            m_targetTrans = building.m_observeTrans;
            m_eState = EState.eMoveToPosition;
            // Update blends from these saved values, not from the live transform.
            m_oldPos = m_selfTrans.position;
            m_oldRot = m_selfTrans.rotation;
            m_oldForward = m_selfTrans.forward;
            Vector3 dir = m_targetTrans.position - m_selfTrans.position;
            // Travel time is distance over speed, so 160 units at the default 80 take 2 seconds.
            m_moveTimer.m_fInterval = dir.magnitude / m_moveSpeed;
            m_moveTimer.Reset();

            KDBUserInfo dbInfo = KGameManager.Get().m_dbUserInfo;

            KConstructState constructState = KGameManager.Get().m_constructState;
        }
}
