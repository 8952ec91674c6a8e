/*
 * An instant-hit laser shot. On start it parents itself to the launcher, raycasts forward against
 * the game's hit mask, and stretches its LineRenderer and hit-info point to the hit distance, or
 * to 1000 units on a miss. The state machine skips flight: init goes straight to hit, hit calls
 * m_hitInfo.OnHit and moves to dead, and dead fades the tint alpha over m_attenuationTimer before
 * destroying the object.
 */
using UnityEngine;

public class KLaser : KProjectile
{
	private Material m_laserMtl = null;
	private LineRenderer m_lineRdrer = null;

	private Color m_orgClr;

	public KTimer m_attenuationTimer = new KTimer(0.2f);

	protected override void OnStart()
	{
		base.OnStart();
		m_selfTrans.parent = m_launchTrans;
		m_lineRdrer = this.GetComponent<LineRenderer>();
		m_laserMtl = m_lineRdrer.material;
		m_orgClr = m_laserMtl.GetColor("_TintColor");

		RaycastHit hit;
		Ray ray = new Ray();
		ray.origin = m_selfTrans.position;
		ray.direction = m_selfTrans.forward;
		if ( Physics.Raycast(ray, out hit, Mathf.Infinity, KGameManager.Get().m_hitLayerMask.value ) )
		{
			Vector3 dir = hit.point - m_selfTrans.position;
			// The end point lies on local z at the hit distance, so a hit 35 units away gives (0,
			// 0, 35).
			Vector3 hitPos = new Vector3(0.0f, 0.0f, dir.magnitude);
			m_lineRdrer.SetPosition(1, hitPos);
			this.m_hitInfo.transform.localPosition = hitPos;
		}
		else
		{
			m_lineRdrer.SetPosition(1, new Vector3(0.0f, 0.0f, 1000.0f));
			this.m_hitInfo.transform.localPosition = new Vector3(0.0f, 0.0f, 1000.0f);
		}
	}

	protected override void OnInitState()
	{
		m_eState = EState.eHit;
	}
	
	protected override void OnFlyingState()
	{
	}

	protected override void OnHitState()
	{
		m_eState = EState.eDead;
		m_hitInfo.OnHit();
	}

	protected override void OnDeadState()
	{
		if ( m_attenuationTimer.Update() )
		{
			Destroy(this.gameObject);
		}
		else
		{
			// Alpha falls from 1 toward 0 as the timer's rate rises, fading the beam until the
			// timer completes.
			m_orgClr.a = 1.0f - m_attenuationTimer.GetRate();
			m_laserMtl.SetColor("_TintColor", m_orgClr);
		}
	}

	public override void SetEjectSpeed(float _ejectSpd)
	{
		// Does not need to set eject speed.
		// This intance is directly attached to weapon
	}
}
