/*
 * Turns a touch held on the right half of a mobile screen into a virtual pad that steers the RTS
 * camera. Update first claims one finger when none is tracked, and releases everything when that
 * finger lifts. In eCheckTouchTimer the finger must stay right of centre and must not belong to
 * the combat touch pad until the KTimer fires; the pad then appears at the touch point. After
 * that, each frame clamps the knob to a radius and turns its direction into rotate and zoom flags
 * on KRTSCamera.
 */
using UnityEngine;

public class KGuiTouchPadCam : MonoBehaviour
{
	public bool m_canUpdate;

	public Transform m_refTrans;

	public Vector3 m_orgTouchPos;

	public Transform m_offsetTrans;

	public Transform m_touchBtnTrans;

	/// <summary>
	/// Knob travel radius before it is scaled by m_touchBtnTrans's local x scale; for example, 88
	/// at scale 0.5 limits the knob to 44 units.
	/// </summary>
	public float m_touchBtnR = 88f;

	/// <summary>
	/// fingerId of the tracked touch, or -1 when no touch is tracked.
	/// </summary>
	public int m_touchID;

	public EState m_eState;

	private KTimer m_touchTimer = new KTimer(0.2f);

	void Awake()
	{
		this.ShowTouchPad(false);

		this.m_touchID = -1;
	}


	void Start()
	{
		if (!KGameManager.GetGuiPlayerSetting().m_isMobile)
		{
			base.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		for (int i = 0; i != Input.touchCount; i++)
		{
			Touch touch = Input.touches[i];
			if (this.m_touchID == -1)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// A new touch restarts the hold timer, and the loop stops so that only one
					// finger is claimed per frame.
					this.m_eState = EState.eCheckTouchTimer;
					this.m_touchTimer.Reset();
					this.m_touchID = this.GetTouchID();
					break;
				}
			}
			else if (touch.fingerId == this.m_touchID)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					this.ShowTouchPad(false);
					this.m_eState = EState.eIdle;
					this.m_touchID = -1;
				}
				break;
			}
		}

		switch (this.m_eState)
		{
			case EState.eCheckTouchTimer:
				if (this.m_canUpdate && this.m_touchTimer.Update())
				{
					this.m_eState = EState.eUpdateTouchPosition;
					this.ShowTouchPad(true);

					Vector3 orgLocalPos = this.m_refTrans.localPosition * this.m_refTrans.parent.localScale.x;
					orgLocalPos.x = Screen.width + orgLocalPos.x;
					// Touch pixels count from the bottom-left corner. Subtracting half the screen
					// size (integer division) moves the origin to the centre, so (1500, 300) on a
					// 1920x1080 screen becomes (540, -240).
					Vector3 localPos = GetTouchPos();

					this.m_eState = EState.eUpdateTouchPosition;
					// change position of touch pad
					localPos.x -= Screen.width / 2;
					localPos.y -= Screen.height / 2;
					this.m_offsetTrans.localPosition = localPos;
					this.m_orgTouchPos = localPos;
				}
				else
				{
					// Until the timer fires, the candidate touch is dropped if it lies on the left
					// half or if the combat touch pad already tracks the same finger.
					Vector3 localPos = GetTouchPos();
					if (localPos.x < Screen.width / 2)
					{
						this.ShowTouchPad(false);
						this.m_eState = EState.eIdle;
						this.m_touchID = -1;
					}
					else if (KGameManager.Get().m_combatState.m_guiTouchPad.m_touchID == m_touchID)
					{
						this.ShowTouchPad(false);
						this.m_eState = EState.eIdle;
						this.m_touchID = -1;
					}
				}
				break;

			case EState.eUpdateTouchPosition_H:
				// Horizontal-only mode: y is pinned to the pad centre, so only rotation is
				// decided.
				float scale = this.m_touchBtnTrans.localScale.x;
				float maxMagnitude = this.m_touchBtnR * scale;
				Vector3 touchPos = GetTouchPos();
				touchPos.x -= Screen.width / 2;
				touchPos.y = this.m_orgTouchPos.y;
				Vector3 touchBtnPos = (touchPos - this.m_offsetTrans.localPosition);
				if (touchBtnPos.magnitude > maxMagnitude)
				{
					this.m_touchBtnTrans.localPosition = touchBtnPos.normalized * maxMagnitude;
				}
				else
				{
					this.m_touchBtnTrans.localPosition = touchBtnPos;
				}
				float ang = Vector3.Angle(this.m_offsetTrans.up, touchBtnPos);
				Vector3 cross = Vector3.Cross(this.m_offsetTrans.up, touchBtnPos);
				// The z sign of the cross product picks the side, which gives an angle from
				// straight up between 0 and 360. With the pad unrotated, a knob pointing right
				// gives 90 and one pointing left gives 270.
				if (cross.z <= 0)
				{
					// degree
					ang = Vector3.Angle(Vector3.up, touchBtnPos);
				}
				else
				{
					ang = 360 - Vector3.Angle(Vector3.up, touchBtnPos);
				}

				// determine rotation
				KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
				float startDegree = 0f;
				float endDegree = 360f - startDegree;
				float minHorDegree = 180 - startDegree;
				float maxHorDegree = 180 + startDegree;
				// With startDegree at 0, angles from 0 to 180 rotate clockwise and angles from 180
				// to 360 rotate counter-clockwise; exactly 180 sets both flags.
				if (ang >= startDegree && ang <= minHorDegree)
				{
					cam.OnRotCamCW(true);
				}
				else
				{
					cam.OnRotCamCW(false);
				}

				if (ang >= maxHorDegree && ang <= endDegree)
				{
					cam.OnRotCamCCW(true);
				}
				else
				{
					cam.OnRotCamCCW(false);
				}
				break;

			case EState.eUpdateTouchPosition_V:
				float vscale = this.m_touchBtnTrans.localScale.x;
				float vmag = m_touchBtnR * vscale;
				Vector3 vtouchPos = GetTouchPos();
				vtouchPos.x = this.m_orgTouchPos.x;
				vtouchPos.y -= Screen.height / 2;
				Vector3 vtouchBtnPos = (vtouchPos - this.m_offsetTrans.localPosition);
				if (vtouchBtnPos.magnitude > vmag)
				{
					this.m_touchBtnTrans.localPosition = vtouchBtnPos.normalized * vmag;
				}
				else
				{
					this.m_touchBtnTrans.localPosition = vtouchBtnPos;
				}
				float vang = Vector3.Angle(this.m_offsetTrans.up, vtouchBtnPos);
				Vector3 vcross = Vector3.Cross(this.m_offsetTrans.up, vtouchBtnPos);
				if (vcross.z <= 0)
				{
					// degree
					vang = Vector3.Angle(Vector3.up, vtouchBtnPos);
				}
				else
				{
					vang = 360 - Vector3.Angle(Vector3.up, vtouchBtnPos);
				}

				// determine zoom
				KRTSCamera vcam = KGameManager.Get().m_combatState.m_rtsCam;
				// With 90, a knob pointing up (below 90 or above 270) zooms out and one pointing
				// down (between 90 and 270) zooms in; exactly 90 or 270 sets neither flag.
				float vstartDegrees = 90f;
				float vendDegrees = 360 - vstartDegrees;
				float vminVerDegree = 180 - vstartDegrees;
				float vmaxVerDegree = 180 + vstartDegrees;

				// zoom in/out
				if (vang < vstartDegrees || vang > vendDegrees)
				{
					vcam.OnCamZoomOut(true);
				}
				else
				{
					vcam.OnCamZoomOut(false);
				}

				if (vang > vminVerDegree && vang < vmaxVerDegree)
				{
					vcam.OnCamZoomIn(true);
				}
				else
				{
					vcam.OnCamZoomIn(false);
				}
				break;

			case EState.eUpdateTouchPosition:
				float sscale = this.m_touchBtnTrans.localScale.x;
				float smaxMagnitude = m_touchBtnR * sscale;
				Vector3 stouchPos = GetTouchPos();
				stouchPos.x -= Screen.width / 2;
				stouchPos.y -= Screen.height / 2;
				Vector3 stouchBtnPos = (stouchPos - this.m_offsetTrans.localPosition);
				if (stouchBtnPos.magnitude > smaxMagnitude)
				{
					this.m_touchBtnTrans.localPosition = stouchBtnPos.normalized * smaxMagnitude;
				}
				else
				{
					this.m_touchBtnTrans.localPosition = stouchBtnPos;
				}
				float sang = Vector3.Angle(this.m_offsetTrans.up, stouchBtnPos);
				Vector3 scross = Vector3.Cross(this.m_offsetTrans.up, stouchBtnPos);
				if (scross.z <= 0)
				{
					// degree
					sang = Vector3.Angle(Vector3.up, stouchBtnPos);
				}
				else
				{
					sang = 360 - Vector3.Angle(Vector3.up, stouchBtnPos);
				}

				// determine zoom
				KRTSCamera scam = KGameManager.Get().m_combatState.m_rtsCam;
				// With 22.5, zoom out covers a 45-degree cone around straight up, zoom in covers
				// one around straight down, and the sides in between rotate. For example, 60 only
				// turns clockwise and 350 only zooms out.
				float sstartDegrees = 22.5f;
				float sendDegrees = 360 - sstartDegrees;
				float sminVerDegree = 180 - sstartDegrees;
				float smaxVerDegree = 180 + sstartDegrees;

				// zoom in/out
				if (sang < sstartDegrees || sang > sendDegrees)
				{
					scam.OnCamZoomOut(true);
				}
				else
				{
					scam.OnCamZoomOut(false);
				}

				if (sang > sminVerDegree && sang < smaxVerDegree)
				{
					scam.OnCamZoomIn(true);
				}
				else
				{
					scam.OnCamZoomIn(false);
				}

				// determine rotation
				if (sang >= sstartDegrees && sang <= sminVerDegree)
				{
					scam.OnRotCamCW(true);
				}
				else
				{
					scam.OnRotCamCW(false);
				}

				if (sang >= smaxVerDegree && sang <= sendDegrees)
				{
					scam.OnRotCamCCW(true);
				}
				else
				{
					scam.OnRotCamCCW(false);
				}

				break;
		}
	}

	void OnDisable()
	{
		this.ShowTouchPad(false);
		this.m_eState = EState.eIdle;
	}

	private int GetTouchID()
	{
		int touchID = -1;

		for (int i = 0; i != Input.touchCount; i++)
		{
			if (Input.touches[i].phase == TouchPhase.Began)
			{
				touchID = Input.touches[i].fingerId;
				break;
			}
		}

		return touchID;
	}

	private Vector3 GetTouchPos()
	{
		// Returns Vector3.zero when the tracked finger is not among the current touches. Zero lies
		// on the left half, so eCheckTouchTimer then drops the touch.
		Vector3 touchPos = Vector3.zero;
		for (int i = 0; i != Input.touches.Length; i++)
		{
			if (Input.touches[i].fingerId == this.m_touchID)
			{
				touchPos = Input.touches[i].position;
				break;
			}
		}
		return touchPos;
	}

	private void ShowTouchPad(bool _showFlag)
	{
		// Each show or hide also switches off all four camera flags, so no rotation or zoom
		// carries over from the previous state.
		this.m_offsetTrans.gameObject.SetActive(_showFlag);

		KRTSCamera cam = KGameManager.Get().m_combatState.m_rtsCam;
		if (cam != null)
		{
			cam.OnRotCamCCW(false);
			cam.OnRotCamCW(false);
			cam.OnCamZoomIn(false);
			cam.OnCamZoomOut(false);
		}
	}

	public enum EState
	{
		eIdle,
		eCheckTouchTimer,
		eUpdateTouchPosition,
		eUpdateTouchPosition_H,
		eUpdateTouchPosition_V
	}
}
