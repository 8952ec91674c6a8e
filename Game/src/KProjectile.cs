/*
 * Base projectile run as a state machine in FixedUpdate through init, flying, hit and dead, with
 * one overridable handler per state. Awake and Start forward to OnAwake and OnStart. OnAwake
 * caches the transform and the starting position that guidance later reads. Subclasses own the
 * state transitions, the reaction through m_hitInfo, and how launch speed is applied.
 */
using UnityEngine;

public abstract class KProjectile : MonoBehaviour
{
    public enum EState
    {
        eInit,
        eFlying,
        eHit,
        eDead,
    }

    public KOnHitInfo m_hitInfo = null;

    public EState m_eState = EState.eInit;
    /// <summary>
    /// Flight lifetime; subclasses end the projectile when it runs out.
    /// </summary>
    public KTimer m_maxFlyTimer = new KTimer(20.0f);
    public Transform m_targetTrans = null;

    public float m_ejectSpd = 100.0f;

    protected Transform m_selfTrans;
    public bool m_isOwner = false;

    public Transform m_launchTrans;
    /// <summary>
    /// Position from the previous step, which the guided subclass uses to face along its motion.
    /// </summary>
    public Vector3 m_lastPos = new Vector3();

    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void FixedUpdate()
    {
        switch (m_eState)
        {
            case EState.eInit:
                OnInitState();
                break;

            case EState.eFlying:
                OnFlyingState();
                break;

            case EState.eHit:
                OnHitState();
                break;

            case EState.eDead:
                OnDeadState();
                break;
        }
    }

    /// <summary>
    /// Stops this projectile's collider from colliding with each given collider. Without a collider
    /// the call does nothing.
    /// </summary>
    public void IgnoreCollider(Collider[] _ignoreColliders)
    {
        Collider _collider = GetComponent<Collider>();
        if (_collider == null)
        {
            return;
        }

        foreach (Collider _ignore in _ignoreColliders)
        {
            Physics.IgnoreCollision(_collider, _ignore);
        }
    }

    protected virtual void OnAwake()
    {
        m_selfTrans = transform;
        m_lastPos = m_selfTrans.position;
    }

    protected virtual void OnStart() { }

    protected abstract void OnInitState();
    protected abstract void OnFlyingState();
    protected abstract void OnHitState();
    protected virtual void OnDeadState() { }

    public virtual void DetonateProjectile() { }

    public abstract void SetEjectSpeed(float _ejectSpd);
}
