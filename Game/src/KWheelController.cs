/*
 * Spins a wheel mesh about its local x axis by the distance it moved along the reference
 * transform's forward direction, once per physics step, while it is visible and flagged close. The
 * radius is half the height of the mesh bounds, and the close flag is set from outside through
 * SetCloseFlag.
 */
using UnityEngine;

public class KWheelController : MonoBehaviour
{
	public Transform m_refTrans;

	[SerializeField]
	private Transform m_trans;
	[SerializeField]
	private float m_radius;
	[SerializeField]
	private Vector3 m_lastPos;
	[SerializeField]
	private Vector3 m_lastForward;

	[SerializeField]
	private bool m_isVisible;
	private bool m_isClose = true;



	void Start ()
	{
		m_trans = transform;
		m_lastPos = m_trans.position;
		// Forward is normalised so the dot product below yields world-unit distance. Later updates
		// store m_refTrans.forward, which Unity already returns at unit length.
		m_lastForward = m_refTrans.forward.normalized;
		m_radius = gameObject.GetComponent<MeshFilter>().sharedMesh.bounds.extents.y;
	}

	void OnBecameVisible()
	{
		m_isVisible = true;
	}

	void OnBecameInvisible()
	{
		m_isVisible = false;
	}

	public void SetCloseFlag(bool _isClose)
	{
		m_isClose = _isClose;
	}

	void FixedUpdate ()
	{
		// While invisible or not close, m_lastPos is not updated, so the first step after
		// returning turns the wheel by all movement made in between.
		if(!m_isVisible)
		{
			return;
		}

		if(m_isClose == false)
		{
			return;
		}

		if(m_trans.position != m_lastPos)
		{
			Vector3 deltaMove = m_trans.position - m_lastPos;
			
			if(deltaMove != Vector3.zero)
			{
				// Projecting onto forward ignores sideways motion, and backward motion gives a
				// negative value, so the wheel spins the other way.
				float posMove = Vector3.Dot(deltaMove, m_lastForward);
				// Distance over circumference gives turns, then 360 scales them; e.g. radius
				// 0.5 and move 3.14 gives 1 turn, 360 degrees.
				float angleMove = posMove / (2f * Mathf.PI * m_radius);
				float eulerAngle = angleMove * 360f;

				m_trans.Rotate(Vector3.right, eulerAngle, Space.Self);
			}
			
			m_lastPos = m_trans.position;
			m_lastForward = m_refTrans.forward;
		}
	}
}
