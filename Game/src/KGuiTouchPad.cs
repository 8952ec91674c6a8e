/*
 * Implements an on-screen joystick for mobile play and deactivates itself in Start on non-mobile
 * settings. OnPressBtn switches to tracking mode and latches the finger that just began touching,
 * and Update then runs one of two handlers each frame. OnReleaseBtn, which also runs on disable,
 * recenters the knob, forgets the finger and, in the combined mode, stops camera rotation.
 * eControlUnit steers the unit along a camera-relative direction, while eControlUnitAndCam maps
 * the drag to forward, reverse and camera-rotate flags.
 */
using UnityEngine;

public class KGuiTouchPad : MonoBehaviour
{
    public enum EType
    {
        eControlUnit,
        eControlUnitAndCam,
    }

    public Transform m_touchBtnTrans;
    public Transform m_scaleTrans;
    public Transform m_offsetTrans;
    public Transform m_camCCWTrans;
    public Transform m_camCWTrans;
    public Transform m_zoomOutTrans;
    public Transform m_zoomInTrans;
    public EType m_eType = EType.eControlUnitAndCam;
    /// <summary>
    /// fingerId of the tracked touch, or -1 when no touch is tracked.
    /// </summary>
    public int m_touchID;
    /// <summary>
    /// Knob travel radius in local units; it is multiplied by m_scaleTrans's x scale for
    /// screen-space comparisons.
    /// </summary>
    public float m_touchBtnR = 88f;
    private KTimer m_touchTimer = new KTimer(0.2f);
    public EState m_eState;
    public Vector3 m_pos1;
    public Vector3 m_pos2;


    public enum EState
    {
        eIdle,
        eUpdateTouchPosition,
    }
    
    void Awake()
    {
        m_touchID = -1;
    }

    void Start()
    {
        if (!KGameManager.GetGuiPlayerSetting().m_isMobile)
        {
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        switch(m_eState)
        {
            case EState.eIdle:
                break;
            case EState.eUpdateTouchPosition:
                switch(m_eType)
                {
                    case EType.eControlUnit:
                        OnControlUnit();
                        break;
                    case EType.eControlUnitAndCam:
                        OnControlUnitAndCam();
                        break;
                    default:
                        break;
                }                
                break;
            default:
                break;
        }
    }

    void OnPressBtn()
    {
        m_eState = EState.eUpdateTouchPosition;
        // Takes the first touch in the Began phase; if none is found, m_touchID is left unchanged,
        // and while it is -1 GetTouchPos yields zero.
        for(int i = 0;i!=Input.touchCount;++i)
        {
            if(Input.touches[i].phase == TouchPhase.Began)
            {
                m_touchID = Input.touches[i].fingerId;
                break;
            }
        }
    }

    void OnReleaseBtn()
    {
        m_eState = EState.eIdle;
        m_touchBtnTrans.localPosition = Vector3.zero;
        m_touchID = -1;
        // Clearing these flags stops any camera rotation started during the drag from continuing
        // after release.
        if (m_eType == EType.eControlUnitAndCam)
        {
            KRTSCamera rtsCam = KGameManager.Get().m_combatState.m_rtsCam;
            rtsCam.OnRotCamCW(false);
            rtsCam.OnRotCamCCW(false);
        }
    }

    void OnDisable()
    {
        // A pad hidden mid-drag therefore leaves neither the knob offset nor the camera rotating.
        OnReleaseBtn();
    }

    /// <summary>
    /// Returns the tracked finger's screen position with z set to 0, or the zero vector when that
    /// finger is not among the current touches.
    /// </summary>
    Vector3 GetTouchPos()
    {
        Vector3 touchPos = Vector3.zero;

        for(int i = 0;i!= Input.touches.Length;++i)
        {
            if(Input.touches[i].fingerId == m_touchID)
            {
                touchPos = Input.touches[i].position;
                break;
            }
        }
        return touchPos;
    }

    void OnControlUnit()
    {
        float scale = m_scaleTrans.localScale.x;

        float scaledRadius = m_touchBtnR * scale;
        Vector3 touchPos = GetTouchPos();

        Vector3 offset = m_offsetTrans.localPosition * scale;

        Vector3 fromCenter = touchPos - offset;

        // Beyond the scaled radius, the knob is pinned to the rim along the drag direction.
        if (fromCenter.magnitude > scaledRadius)
        {
            m_touchBtnTrans.localPosition = fromCenter.normalized * m_touchBtnR;
        }
        else
        {
            m_touchBtnTrans.localPosition = fromCenter;
        }

        float angle = Vector3.Angle(m_offsetTrans.up, fromCenter);
        Vector3 cross = Vector3.Cross(m_offsetTrans.up, fromCenter);
        // Turns the unsigned 0..180 angle into a clockwise 0..360 heading from up. If
        // m_offsetTrans.up is world up, a drag to the right gives cross.z -1 and a heading of 90,
        // and a drag to the left gives cross.z 1 and 360 - 90 = 270.
        if(cross.z <= 0)
        {
            angle = Vector3.Angle(Vector3.up, fromCenter);
        }
        else
        {
            angle = 360f - Vector3.Angle(Vector3.up, fromCenter);
        }

        KRTSCamera rtsCam = KGameManager.Get().m_combatState.m_rtsCam;
        Quaternion rot;
        rot = new Quaternion();
        // Rotates the camera's forward about Y by the heading, so 0 moves along the camera's
        // forward and 90 moves to its right as seen from above.
        rot.eulerAngles = new Vector3(0f, angle, 0f);
        Vector3 camForward = rot * rtsCam.m_selfTrans.forward;
        KGameManager.Get().m_combatState.MoveToDirection(camForward);
    }

    void OnControlUnitAndCam()
    {
        float scale = m_scaleTrans.localScale.x;

        float scaledRadius = m_touchBtnR * scale;
        Vector3 touchPos = GetTouchPos();

        Vector3 offset = m_offsetTrans.localPosition * scale;

        Vector3 fromCenter = touchPos - offset;

        if (fromCenter.magnitude > scaledRadius)
        {
            m_touchBtnTrans.localPosition = fromCenter.normalized * m_touchBtnR;
        }
        else
        {
            m_touchBtnTrans.localPosition = fromCenter;
        }

        float angle = Vector3.Angle(m_offsetTrans.up, fromCenter);
        Vector3 cross = Vector3.Cross(m_offsetTrans.up, fromCenter);
        if (cross.z <= 0)
        {
            angle = Vector3.Angle(Vector3.up, fromCenter);
        }
        else
        {
            angle = 360f - Vector3.Angle(Vector3.up, fromCenter);
        }
        // Builds a 45-degree window around the heading, with each edge wrapped into 0..360; for
        // example, heading 10 gives edges 347.5 and 32.5.
        float leftAngle = angle - 22.5f;
        if (leftAngle < 0)
        {
            leftAngle = leftAngle + 360f;
        }
        float rightAngle = angle + 22.5f;
        if (rightAngle > 360f)
        {
            rightAngle = rightAngle - 360f;
        }

        bool isForward = false;
        bool isReverse = false;
        bool isCamLeft = false;
        bool isCamRight = false;

        // Each edge falls into one of four 90-degree sectors centred on 0, 90, 180 and 270, and a
        // flag is set if either edge hits its sector, so headings within 22.5 of a sector boundary
        // set two flags. Heading 40 gives edges 17.5 and 62.5, setting isForward and isCamLeft;
        // heading 90 gives 67.5 and 112.5, setting only isCamLeft.
        if(leftAngle < 45f || leftAngle >= 315)
        {
            isForward = true;
        }
        if (rightAngle < 45f || rightAngle >= 315)
        {
            isForward = true;
        }

        if (leftAngle >= 45 && leftAngle < 135)
        {
            isCamLeft = true;            
        }
        if (rightAngle >= 45 && rightAngle < 135)
        {
            isCamLeft = true;
        }

        if (leftAngle >= 135 && leftAngle < 225)        
        {
            isReverse = true;            
        }
        if (rightAngle >= 135 && rightAngle < 225)
        {
            isReverse = true;
        }

        if (leftAngle >= 225 && leftAngle < 315)
        {
            isCamRight = true;
        }
        if (rightAngle >= 225 && rightAngle < 315)
        {
            isCamRight = true;
        }

        // Forward and reverse are issued again every frame while the drag holds them, and the
        // camera flags below are written every frame too, so moving out of a sector turns that
        // rotation off.
        if (isForward)
        {
            KGameManager.Get().m_combatState.ForwardUnit();
        }
        if (isReverse)
        {
            KGameManager.Get().m_combatState.ReverseUnit();
        }

        KRTSCamera rtsCam = KGameManager.Get().m_combatState.m_rtsCam;
        rtsCam.OnRotCamCW(isCamLeft);
        rtsCam.OnRotCamCCW(isCamRight);
    }

    void ShowTouchPad(bool _showFlag)
    {
        // Shows or hides the pad visuals and, if a camera exists, clears every rotate and zoom
        // flag so none stays on across the toggle.
        m_scaleTrans.gameObject.SetActive(_showFlag);
        KRTSCamera rtsCam = KGameManager.Get().m_combatState.m_rtsCam;
        if (rtsCam != null)
        {
            rtsCam.OnRotCamCCW(false);
            rtsCam.OnRotCamCW(false);
            rtsCam.OnCamZoomIn(false);
            rtsCam.OnCamZoomOut(false);          
        }
    }
}
