/*
 * A point-defence laser. A 50-unit trigger sphere collects enemy projectiles that enter it. A
 * two-state loop in OnUpdate waits for m_reloadTimer, locks onto the first listed projectile, and
 * redraws the beam to it each frame. It detonates the projectile when m_interceptTimer elapses.
 * Projectiles that are destroyed, hit or dead are pruned every frame and abort an intercept in
 * progress. Units without the interceptor mounted deactivate its GameObject at init.
 */
using UnityEngine;
using System.Collections.Generic;

public class KLaserInterceptor : KUnitComponent
{
    public enum EState
    {
        ePrepareForIntercept = 0,
        eIntercept,
    }

	private LineRenderer m_lineRdr = null;
	private SphereCollider m_sphereCollider = null;
	public AudioSource m_laserFireSnd = null;
	private AudioSource m_as = null;
	private Transform m_selfTrans = null;

	private KProjectile m_curProj = null;
    public EState m_eState = EState.ePrepareForIntercept; 

	private List< KProjectile > m_projectileList = new List<KProjectile>();

	private KTimer m_reloadTimer = new KTimer(0.2f);
	private KTimer m_interceptTimer = new KTimer(0.1f);

	private float m_laserRadius = 0.15f;

	protected override void OnAwake()
	{
		base.OnAwake();
		m_selfTrans = this.transform;
		m_lineRdr = this.GetComponent<LineRenderer>();
		m_sphereCollider = this.GetComponent<SphereCollider>();
		m_sphereCollider.radius = 50.0f;
		m_as = this.GetComponent<AudioSource>();
		m_lineRdr.SetWidth(m_laserRadius, m_laserRadius);
	}

	public override void OnInitUnitComponent(KUnit _unit)
	{
		base.OnInitUnitComponent(_unit);
		if ( !_unit.m_mountLaserInterceptor )
		{
			this.gameObject.SetActive(false);
			return;
		}
		_unit.m_laserInterceptorCpt = this;
	}

#region Auxiliary methord of projectile interception
	protected override void OnUpdate()
	{
		// Drops destroyed projectiles, which compare equal to null in Unity, and those already in
		// eHit or eDead.
		m_projectileList.RemoveAll(this.IsInvalid);
		
		switch ( m_eState )
		{
		case EState.ePrepareForIntercept:
			if ( m_projectileList.Count == 0 )
			{
                return;
			}
			// The reload timer advances only while something is in range.
			if ( m_reloadTimer.Update() )
			{
				// Index 0 is the earliest-added projectile still valid, since Add appends and
				// RemoveAll keeps order.
				m_curProj = m_projectileList[0];
				m_lineRdr.enabled = true;
				m_laserFireSnd.PlayOneShot(m_laserFireSnd.clip, KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
				m_eState = EState.eIntercept;
				this.m_unit.ShutdownStealth();
			}
			break;
		case EState.eIntercept:
			if ( IsInvalid(m_curProj) )
			{
				m_eState = EState.ePrepareForIntercept;
				m_lineRdr.enabled = false;
				// Reset so the next intercept gets the full 0.1 seconds of beam time.
				m_interceptTimer.Reset();
                return;
			}
			if ( m_interceptTimer.Update() )
			{
				m_eState = EState.ePrepareForIntercept;
				m_lineRdr.enabled = false;
				m_interceptTimer.Reset();
				m_curProj.DetonateProjectile();
			}
			else
			{
				m_lineRdr.SetPosition(0, m_selfTrans.position);
				m_lineRdr.SetPosition(1, this.m_curProj.transform.position);
			}
			break;
		default:
			break;
		}
	}

	private void OnTriggerEnter(Collider _otherCollider)
	{
		KProjectile proj = _otherCollider.GetComponent<KProjectile>();
		if ( proj == null || this.m_unit == null)
		{
			return;
		}

		// Projectiles fired from this unit's own layer are not intercepted.
		if ( proj.m_hitInfo.m_wpnUserLayer == this.m_unit.gameObject.layer )
		{
			return;
		}
        
		m_projectileList.Add(proj);
	}
	
	private void OnTriggerExit(Collider _otherCollider)
	{
		KProjectile proj = _otherCollider.GetComponent<KProjectile>();
		if ( proj == null)
		{
			return;
		}
		// Removing a projectile that is not listed does nothing.
		m_projectileList.Remove(proj);
	}

	private bool IsInvalid(KProjectile _proj)
	{
		if ( _proj == null )
		{
			return true;
		}
		if ( _proj.m_eState == KProjectile.EState.eHit ||
		    _proj.m_eState == KProjectile.EState.eDead )
		{
			return true;
		}
		return false;
	}
#endregion

	public void EnableLaserInterceptor()
	{
		m_sphereCollider.enabled = true;
		m_as.enabled = true;
		enabled = true;
	}

	public void DisableLaserInterceptor()
	{
		m_sphereCollider.enabled = false;
		m_as.enabled = false;
		enabled = false;
	}

	public void OnDeactive()
	{
		this.gameObject.SetActive(false);
	}
}
