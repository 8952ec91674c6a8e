/*
 * Explosive projectile driven either by a ConstantForce or by a one-time Rigidbody velocity. On
 * its first collision, or on DetonateProjectile, it hides its renderer and light, stops rear
 * smoke, disables its collider and calls m_hitInfo.OnHit. It then stays in eHit until
 * m_destroyTimer (5 s) runs out before destroying itself. If it never hits, the object is
 * destroyed when m_maxFlyTimer runs out.
 */
using UnityEngine;

public class KProjectileExp : KProjectile
{
    protected ConstantForce m_cf;
    protected Rigidbody m_rb;
    protected Renderer m_render;
    protected Collider m_collider;

    public bool m_usePhysic = true;

    public GameObject m_rearSmokeGO;
    public ParticleSystem[] m_psRearSmokes;
    protected Light m_lit;
    public KTimer m_destroyTimer = new KTimer(5.0f);

    protected override void OnAwake()
    {
        base.OnAwake();

        m_render = GetComponent<Renderer>();
        m_rb = GetComponent<Rigidbody>();
        m_collider = GetComponent<Collider>();
        m_lit = GetComponentInChildren<Light>();
        m_cf = GetComponent<ConstantForce>();
        // With m_usePhysic off the constant force is switched off, and this needs a ConstantForce
        // on the object. The guided subclass then moves the transform directly.
        if (m_usePhysic == false)
        {
            m_cf.enabled = false;
        }
    }

    protected override void OnInitState()
    {
        m_eState = EState.eFlying;
    }

    protected override void OnFlyingState()
    {
        if (m_maxFlyTimer.Update())
        {
            m_eState = KProjectile.EState.eDead;
            Destroy(gameObject);            
        }
    }

    protected override void OnHitState()
    {
        if (m_destroyTimer.Update())
        {
            m_eState = KProjectile.EState.eDead;
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision _collision)
    {
        // The eHit guard makes detonation one-shot: a later contact or DetonateProjectile call
        // cannot fire OnHit twice.
        if (m_eState == EState.eHit)
        {
            return;
        }

        OnProjectileHit();
        m_eState = EState.eHit;
        m_hitInfo.OnHit();
    }

    public override void DetonateProjectile()
    {
        if (m_eState == EState.eHit)
        {
            return;
        }

        OnProjectileHit();
        m_eState = EState.eHit;
        m_hitInfo.OnHit();
    }

    public override void SetEjectSpeed(float _ejectSpd)
    {
        m_ejectSpd = _ejectSpd;
        if (m_cf != null)
        {
            // The force is in local z, so it pushes along the projectile's forward axis. A
            // Rigidbody velocity is set only when there is no ConstantForce.
            Vector3 _force = new Vector3(0.0f, 0.0f, _ejectSpd);
            m_cf.relativeForce = _force;
        }
        else if (m_rb != null)
        {
            m_rb.velocity = m_selfTrans.forward * _ejectSpd;
        }
    }

    void OnProjectileHit()
    {
        if (m_render != null)
        {
            m_render.enabled = false;
        }

        if (m_lit != null)
        {
            m_lit.enabled = false;
        }

        if (m_rearSmokeGO != null)
        {
            m_rearSmokeGO.SetActive(false);
        }

        // Stops emission on every rear smoke system in the array, and needs the array to be
        // assigned.
        for (int i = 0; i != m_psRearSmokes.Length; ++i)
        {
            m_psRearSmokes[i].enableEmission = false;
        }

        // Disabling the collider prevents further contacts after the hit.
        if (m_collider != null)
        {
            m_collider.enabled = false;
        }
    }
}
