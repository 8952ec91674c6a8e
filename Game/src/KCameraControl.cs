/*
 * Turns this object about its local up axis by horizontal drag while the left mouse button or the
 * first touch is held.
 */
using UnityEngine;

public class KCameraControl : MonoBehaviour
{
	//默认不一直旋转
	public bool m_startRot = false;
	private Transform m_selfTrans; 

	void Start()
	{
		m_selfTrans = transform;
	}
		
	//间接的控制building旋转，实现以自己为中心旋转视觉效果，
	void Update()
	{
		if(KGameManager.GetGuiPlayerSetting().m_useTouch == false)
		{
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				m_startRot = true;
			}
			
			if(Input.GetKeyUp(KeyCode.Mouse0))
			{
				m_startRot = false;
			}
			
			if(m_startRot == true)
			{
				float deltaX = Input.GetAxis("Mouse X");
				// The mouse path uses a fixed gain: a "Mouse X" of 1.5 turns 3 degrees.
				float nRotation = deltaX * 2;
				m_selfTrans.Rotate(Vector3.up, nRotation);
			}
		}
		else
		{
			// With no touches the flag keeps its last value. Only the first touch is read, and its
			// pixel delta is scaled by the player's m_slideHCoef.
			if(Input.touchCount < 1)
			{
				return;
			}

			if(Input.touches[0].phase == TouchPhase.Began)
			{
				m_startRot = true;
			}
			
			if(Input.touches[0].phase == TouchPhase.Ended)
			{
				m_startRot = false;
			}
			
			if(m_startRot == true)
			{
				float deltaX = Input.touches[0].deltaPosition.x;
				float nRotation = deltaX * KGameManager.GetGuiPlayerSetting().m_slideHCoef;
				m_selfTrans.Rotate(Vector3.up, nRotation);
			}
		}
	}
}
