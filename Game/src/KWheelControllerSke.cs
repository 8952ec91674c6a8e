/*
 * Rolls a wheel bone about its local x axis by the forward distance it moved. Every half-second
 * timer tick it rechecks whether the main camera is within 40 units, which overrides any value
 * given through SetCloseFlag. The radius comes from the inspector, and the reference transform
 * defaults to the parent.
 */
using UnityEngine;

public class KWheelControllerSke : MonoBehaviour
{
    public Transform m_refTrans;
	public float m_radius;
	
	[SerializeField]
	private Transform m_trans;
	[SerializeField]
	private Vector3 m_lastPos;
	[SerializeField]
	private Vector3 m_lastForward;
	private bool m_isClose = true;
	
	private KTimer m_updateTimer = new KTimer(0.5f);
	

	void Start ()
	{
		if (m_refTrans == null)
        {
			m_refTrans = transform.parent;
		}
		
		m_trans = transform;
		m_lastPos = m_trans.position;
		m_lastForward = m_refTrans.forward.normalized;
	}

	void OnDeactive()
	{
		enabled = false;
	}
	
	public void SetCloseFlag(bool _isClose)
	{
		m_isClose = _isClose;
	}

	void Update ()
	{
		if (m_updateTimer.Update())
		{
			Vector3 deltaPos = m_trans.position - Camera.main.transform.position;
			
			// Comparing squared distance avoids a square root; 1600 is 40 squared.
			if (deltaPos.sqrMagnitude <= 1600f)
			{
				m_isClose = true;
			}
			else
			{
				m_isClose = false;
			}
		}
		
		if (m_isClose == false)
		{
			return;
		}
		
		if (m_trans.position != m_lastPos)
		{
			Vector3 deltaMove = m_trans.position - m_lastPos;
			
			if (deltaMove != Vector3.zero)
			{
				float posMove = Vector3.Dot(deltaMove, m_lastForward);
				// Arc length divided by radius gives radians. For example, radius 0.5 and a move
				// of 1 give 2 radians, about 114.6 degrees.
				float angleMove = posMove / m_radius;
				float eulerAngle = angleMove * Mathf.Rad2Deg;

				m_trans.Rotate(Vector3.right, eulerAngle, Space.Self);
			}
			
			m_lastPos = m_trans.position;
			m_lastForward = m_refTrans.forward;
		}
	}
}
