/*
 * On spawn, shakes the RTS camera with a strength that falls off with squared distance, and does
 * nothing when there is no camera or it is beyond the radius.
 */
using UnityEngine;

public class KShake : MonoBehaviour
{
	public int		m_numOfShake = 2;
	public Vector3	m_shakeAmount = Vector3.one;
	public Vector3	m_rotAmount = Vector3.one;
	public float	m_dist = 1.0f;
	public float	m_speed = 50.0f;
	public float	m_decay = 0.5f;

  private float m_shakeRadiusSq = 22500; //150*150, manual define fly distances camera can sence

	// Use this for initialization
	void Start ()
	{
    KRTSCamera rtsCam = KGameManager.Get().m_combatState.m_rtsCam;
    if (rtsCam == null)
    {
      return;
    }

    //check distance
    Vector3 camOffset = rtsCam.m_camSelfTrans.position - transform.position;
    if (camOffset.sqrMagnitude > m_shakeRadiusSq)
    {
      return;
    }

    //ratio
    float shakeRatio = 1.0f - camOffset.sqrMagnitude / m_shakeRadiusSq;

		// Example: a camera 75 units away gives 5625/22500, so the shake amounts and the distance
		// are scaled by 0.75; speed and decay are passed unscaled.
		rtsCam.ShakeCam( m_numOfShake, shakeRatio * m_shakeAmount, shakeRatio * m_rotAmount, shakeRatio * m_dist, m_speed, m_decay );
	}
}
