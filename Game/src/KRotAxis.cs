/*
 * Base for rotating parts, run as a three-state machine in LateUpdate: stand-by, update and
 * recovery. SetUpdateFlag(true) enters update and disables each behaviour in m_disableMonoBeh.
 * SetUpdateFlag(false) enters recovery and resets m_recoveryTimer. In update, losing the target's
 * GameObject switches to recovery automatically. Subclasses fill in the per-state handlers, and
 * OnEndRecovery re-enables the behaviours for them to call.
 */
using UnityEngine;

public class KRotAxis : MonoBehaviour
{
    public enum EState
    {
        eStandBy,
        eUpdate,
        eRecovery,
    }

    public Transform m_refTrans = null;
    public Transform m_selfTrans = null;

    public KTargetInfo m_targetInfo = null;

    protected Transform m_fakeTargetTrans = null;
    public EState m_eState = EState.eStandBy;

    public MonoBehaviour[] m_disableMonoBeh = null;

    /// <summary>
    /// Recovery duration, reset each time recovery begins.
    /// </summary>
    public KTimer m_recoveryTimer = new KTimer(5.0f);

    void Awake()
    {
        OnAwake();
    }

    void OnDeactive()
    {
        enabled = false;
    }

    void LateUpdate()
    {
        switch (m_eState)
        {
            case EState.eStandBy:
                OnStandBy();
                break;
            case EState.eUpdate:
                // m_targetInfo must be set while in the update state.
                if (m_targetInfo.m_targetGO == null)
                {
                    SetUpdateFlag(false);
                    return;
                }

                OnUpdate();
                break;
            case EState.eRecovery:
                OnRecovery();
                break;
        }
    }

    protected virtual void OnAwake()
    {
        m_selfTrans = transform;

        // Without a reference transform, the object's own transform is used.
        if (m_refTrans == null)
        {
            m_refTrans = m_selfTrans;
        }
    }

    protected virtual void OnStandBy() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnRecovery() { }

    protected void OnBeginUpdate()
    {
        // m_disableMonoBeh must be assigned, since its entries are toggled here and in
        // OnEndRecovery.
        for (int i = 0; i != m_disableMonoBeh.Length; ++i)
        {
            m_disableMonoBeh[i].enabled = false;
        }
    }

    protected void OnEndRecovery()
    {
        for (int i = 0; i != m_disableMonoBeh.Length; ++i)
        {
            m_disableMonoBeh[i].enabled = true;
        }
    }

    public void SetUpdateFlag(bool _bUpdate)
    {
        if (_bUpdate)
        {
            m_eState = EState.eUpdate;
            OnBeginUpdate();
        }
        else
        {
            m_eState = EState.eRecovery;
            m_recoveryTimer.Reset();
        }
    }

    /// <summary>
    /// Stores a transform in m_fakeTargetTrans for subclasses to use.
    /// </summary>
    public void OnBindFakeTarget(Transform _fakeTargetTrans)
    {
        m_fakeTargetTrans = _fakeTargetTrans;
    }
}
