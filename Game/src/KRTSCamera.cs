/*
 * Drives an RTS-style camera rig: the root transform trails a watched unit, a pivot child
 * (m_camTrans) sits m_lookAtRadius behind the root along the pivot's own forward and pitches with
 * distance, and the camera normally rides that pivot. Rotation and held zoom come from flags that
 * messages or callers set and LateUpdate applies each frame, while OnCamZoom and OnCamDistChange
 * change distance in one step. MoveToTopView, MoveToUnitView and MoveToPosition detach the camera,
 * save its pose and let LateUpdate blend it toward a target transform on a timer. Only the move to
 * the unit view reparents the camera and resumes following.
 */
using UnityEngine;
using GameClient;

public class KRTSCamera : MonoBehaviour {
    bool m_followCamRot;
    /// <summary>
    /// Selects what LateUpdate does each frame: follow the unit with the camera parented to the
    /// pivot, or blend the detached camera toward a target.
    /// </summary>
    public enum EMoveState
    {
        eFollowUnit = 0,
        eMoveToTop,
        eMoveToUnit,
        eMoveToPosition,
    }

    public Transform m_selfTrans;
    public Camera m_cam;
    public Transform m_camTrans;
    public Transform m_camSelfTrans;

    /// <summary>
    /// Distance from the root to the pivot; zooming keeps it within 15 to 120, but Start and
    /// OnCamDistChange set it directly.
    /// </summary>
    float m_lookAtRadius = 30.0f;
    float m_minLookAtRadius = 15.0f;
    float m_maxLookAtRadius = 120.0f;

    /// <summary>
    /// With the default of 0 the pivot is level at the closest zoom.
    /// </summary>
    float m_minCamAngle;
    float m_maxCamAngle = 30.0f;
    public Transform m_topViewTans;
    public Transform m_targetTrans;
    public EMoveState m_eMoveState = EMoveState.eFollowUnit;
    Quaternion m_oldRot;
    Vector3 m_oldPos;
    Vector3 m_oldForward;

    public Transform m_watchTrans;
    /// <summary>
    /// The root sits 5 units above the watched unit.
    /// </summary>
    Vector3 m_offset = new Vector3(0.0f, 5.0f, 0.0f);
    KTimer m_moveTopTimer = new KTimer(0.5f);
    KTimer m_moveUnitTimer = new KTimer(0.5f);
    KTimer m_moveToPosTimer = new KTimer(2.0f);

    /// <summary>
    /// Cycles 1, 2, 0 through OnCamDistChange; starting at 1 makes the first change select the
    /// farthest distance.
    /// </summary>
    int m_camDistState = 1;
    bool m_rotCamCW;
    bool m_rotCamCCW;

    KMsgHandler1<bool> m_onRotCamCW;
    KMsgHandler1<bool> m_onRotCamCCW;
    KMsgHandler0 m_onCamDistChange;
    public Vector2 m_touchTotalDelta = Vector2.zero;
	void Start () {
        m_lookAtRadius = 10.0f;
        KGameManager.Get().m_combatState.m_rtsCam = this;
        m_cam = GetComponentInChildren<Camera>();
        m_selfTrans = transform;
        // Start pulls the pivot back 10 units from where it already is, not from the root, and
        // this radius is below the zoom minimum until BindUnit resets it.
        m_camTrans.localEulerAngles = new Vector3(20.0f, 0.0f, 0.0f);
        m_camTrans.position -= m_camTrans.forward * m_lookAtRadius;
        m_camSelfTrans = m_cam.transform;

        m_onRotCamCW = new KMsgHandler1<bool>(OnRotCamCW);
        m_onRotCamCW.SubscribeMsg("OnRotCamCW");
        m_onRotCamCCW = new KMsgHandler1<bool>(OnRotCamCCW);
        m_onRotCamCCW.SubscribeMsg("OnRotCamCCW");
        m_onCamDistChange = new KMsgHandler0(OnCamDistChange);
        m_onCamDistChange.SubscribeMsg("OnCamDistChange");
	}
    
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_onRotCamCW);
        KMessageManager.UnSubscribeMsg(m_onRotCamCCW);
        KMessageManager.UnSubscribeMsg(m_onCamDistChange);
    }
    public void BindUnit(KUnit _unit)
    {
        m_watchTrans = _unit.m_selfTrans;
        // Resets to the closest distance; OnCamZoom(0) then recomputes pitch and pivot position
        // without changing the radius, but only while in follow mode.
        m_lookAtRadius = m_minLookAtRadius;
        OnCamZoom(0.0f);
    }
    void LateUpdate()
    {
        float lerpTime;
        switch (m_eMoveState)
        {
            case EMoveState.eMoveToPosition:
                // When the timer is done nothing more happens here, so the camera stays at its
                // last blended pose until another move starts.
                if (!m_moveToPosTimer.UpdateNoReset())
                {
                    lerpTime = m_moveToPosTimer.GetRate();
                    // The camera is unparented during blends, so world position and rotation are
                    // set directly; position follows the Hermite curve from the saved start
                    // position and forward to the target's, and rotation lerps with the same
                    // fraction.
                    m_cam.transform.position = KAuxLib.HermiteCurve(m_oldPos, m_oldForward, m_targetTrans.position, m_targetTrans.forward, lerpTime);
                    m_cam.transform.rotation = Quaternion.Lerp(m_oldRot, m_targetTrans.rotation, lerpTime);
                }
                break;
            case EMoveState.eMoveToTop:
                if (!m_moveTopTimer.UpdateNoReset())
                {
                    lerpTime = m_moveTopTimer.GetRate();
                    m_cam.transform.position = KAuxLib.HermiteCurve(m_oldPos, m_oldForward, m_targetTrans.position, m_targetTrans.forward, lerpTime);
                    m_cam.transform.rotation = Quaternion.Lerp(m_oldRot, m_targetTrans.rotation, lerpTime);
                }
                else
                {
                    // After the blend the camera re-snaps to the top view every frame and the
                    // state stays eMoveToTop until another move; with no parent, localPosition is
                    // world position.
                    m_cam.transform.localPosition = m_targetTrans.position;
                    m_cam.transform.localRotation = m_targetTrans.localRotation;
                }
                break;
            case EMoveState.eMoveToUnit:
                if (!m_moveUnitTimer.UpdateNoReset())
                {
                    lerpTime = m_moveUnitTimer.GetRate();
                    m_cam.transform.position = KAuxLib.HermiteCurve(m_oldPos, m_oldForward, m_targetTrans.position, m_targetTrans.forward, lerpTime);
                    m_cam.transform.rotation = Quaternion.Lerp(m_oldRot, m_targetTrans.rotation, lerpTime);
                }
                else
                {
                    // Reattaching at zero local offset hands the camera back to the pivot before
                    // following resumes.
                    m_cam.transform.parent = m_camTrans;
                    m_cam.transform.localPosition = Vector3.zero;
                    m_cam.transform.localRotation = Quaternion.identity;
                    m_eMoveState = EMoveState.eFollowUnit;
                }
                break;
            case EMoveState.eFollowUnit:
                if (m_watchTrans != null)
                {
                    // Yaw follows the unit's heading with y flattened so the rig never tilts.
                    if( m_followCamRot )
                    {
                        Vector3 watchForward = m_watchTrans.forward;
                        watchForward.y = 0.0f;
                        m_selfTrans.forward = watchForward;
                    }
                    m_selfTrans.position = m_watchTrans.position + m_offset;
                }
                // Rotation and held zoom run only in follow mode, so that input is ignored during
                // blends.
                OnRotateCamera();
                OnZoomCamera();
                break;
        }
    }

    public void OnRotCamCW(bool _bRot)
    {
        m_rotCamCW = _bRot;
    }
    public void OnRotCamCCW(bool _bRot)
    {
        m_rotCamCCW = _bRot;
    }
    void OnCamDistChange()
    {
        // Example: from 1 it goes to 2 (radius 120), then 0 (20), then 1 (70); pitch is not
        // recomputed, and this runs in any move state.
        m_camDistState++;
        if (m_camDistState == 3)
            m_camDistState = 0;
        switch (m_camDistState)
        {
            case 0:
                m_lookAtRadius = 20.0f;
                m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
                break;
            case 1:
                m_lookAtRadius = 70.0f;
                m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
                break;
            case 2:
                m_lookAtRadius = 120.0f;
                m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
                break;
        }
    }
    public void OnCamZoom(float _coef)
    {
        // Zoom steps are dropped while the camera is blending or detached.
        if (m_eMoveState != EMoveState.eFollowUnit)
            return;

        m_lookAtRadius += _coef;
        if (m_lookAtRadius < m_minLookAtRadius)
            m_lookAtRadius = m_minLookAtRadius;
        else if (m_lookAtRadius > m_maxLookAtRadius)
            m_lookAtRadius = m_maxLookAtRadius;

        // Pitch grows with distance and caps at m_maxCamAngle: radius 30 gives rate 15/120 =
        // 0.125, Lerp(0, 30, 0.125) = 3.75, times 3 = 11.25 degrees; from radius 55 on the result
        // reaches 30 and is capped.
        float rate = (m_lookAtRadius - m_minLookAtRadius) / m_maxLookAtRadius;
        float degree = Mathf.Lerp(m_minCamAngle, m_maxCamAngle, rate) * 3.0f;
        if (degree > m_maxCamAngle)
            degree = m_maxCamAngle;
        m_camTrans.localEulerAngles = new Vector3(degree, 0.0f, 0.0f);
        // Placing the pivot back along its new forward keeps it at the same distance from the
        // root, so a pitch change orbits it around the root.
        m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
    }
    bool m_zoomIn;
    bool m_zoomOut;
    public void OnCamZoomOut( bool _zoomOut )
    {
        m_zoomOut = _zoomOut;
    }
    public void OnCamZoomIn( bool _zoomIn )
    {
        m_zoomIn = _zoomIn;
    }
    public void OnZoomCamera()
    {
        if( m_zoomIn )
        {
            // Held input moves 80 units per second, clamped at the near limit, then uses the same
            // pitch and placement as OnCamZoom.
            m_lookAtRadius -= 80.0f * Time.deltaTime;
            
            if (m_lookAtRadius < m_minLookAtRadius)
                m_lookAtRadius = m_minLookAtRadius;

            float rate = (m_lookAtRadius - m_minLookAtRadius) / m_maxLookAtRadius;
            float degree = Mathf.Lerp(m_minCamAngle, m_maxCamAngle, rate) * 3.0f;
            if (degree > m_maxCamAngle)
                degree = m_maxCamAngle;
            m_camTrans.localEulerAngles = new Vector3(degree, 0.0f, 0.0f);
            m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
        }
        if (m_zoomOut)
        {
            // Zoom-out mirrors zoom-in against the far limit.
            m_lookAtRadius += 80.0f * Time.deltaTime;
            if (m_lookAtRadius > m_maxLookAtRadius)
                m_lookAtRadius = m_maxLookAtRadius;

            float rate = (m_lookAtRadius - m_minLookAtRadius) / m_maxLookAtRadius;
            float degree = Mathf.Lerp(m_minCamAngle, m_maxCamAngle, rate) * 3.0f;
            if (degree > m_maxCamAngle)
                degree = m_maxCamAngle;
            m_camTrans.localEulerAngles = new Vector3(degree, 0.0f, 0.0f);
            m_camTrans.position = m_selfTrans.position - m_camTrans.forward * m_lookAtRadius;
        }
    }
    public void OnRotateCamera()
    {
        // Turn speed is coef per second scaled by deltaTime, slower on mobile; both flags set
        // together cancel out.
        float coef = 2.5f;
        if (KGameManager.GetGuiPlayerSetting().m_isMobile)
            coef = 1.5f;

        if( m_rotCamCW )
            m_selfTrans.RotateAroundLocal(Vector3.up, coef * Time.deltaTime);

        if( m_rotCamCCW )
            m_selfTrans.RotateAroundLocal(-Vector3.up, coef * Time.deltaTime);
    }
    public void ShakeCam(int _numOfShake, Vector3 _shakeAmount, Vector3 _rotAmount, float _dist, float _speed, float _decay)
    {
        // Shakes are skipped while the minimap is in top view.
        if (KGameManager.Get().m_combatState.m_guiMiniMap.m_isTopView)
            return;
        ThinksquirrelSoftware.Utilities.CameraShake.Shake(_numOfShake, _shakeAmount, _rotAmount, _dist,_speed, _decay);
    }
    void MoveToTarget(Transform _trans)
    {
        // Detaching first keeps the saved pose in world space and stops the pivot from moving the
        // camera during the blend; callers set the state and reset the timer before calling this.
        m_cam.transform.parent = null;
        m_targetTrans = _trans;
        m_oldPos = m_cam.transform.position;
        m_oldRot = m_cam.transform.rotation;
        m_oldForward = m_cam.transform.forward;
    }
    public void MoveToTopView()
    {
        m_eMoveState = EMoveState.eMoveToTop;
        m_moveTopTimer.Reset();

        MoveToTarget(m_topViewTans);
    }

    public void MoveToUnitView()
    {
        m_eMoveState = EMoveState.eMoveToUnit;
        m_moveUnitTimer.Reset();
        MoveToTarget(m_camTrans);
    }

    public void MoveToPosition( Transform _trans )
    {
        m_eMoveState = EMoveState.eMoveToPosition;
        m_moveToPosTimer.Reset();
        MoveToTarget(_trans);
    }
}
