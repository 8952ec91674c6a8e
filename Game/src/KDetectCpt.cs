using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Target detection of a unit. The owning peer looks for the nearest lockable enemy collider
/// within m_detectRange on m_targetLayerMask (the unit's enemy factions) whose unit type shares a
/// bit with m_eTargetType, and tells its fire control (which tells the other peers' weapons) when
/// a target is found or lost. m_targetInfo is shared by reference with the weapons;
/// m_lastTargetInfo keeps where the last target was seen. m_aimColliderList holds this unit's
/// own aim colliders (they add themselves), whose lock flag stealth turns off.
/// </summary>
public class KDetectCpt : KUnitComponent
{
    public KTargetInfo          m_targetInfo = new KTargetInfo();
    public KTargetInfo          m_lastTargetInfo = new KTargetInfo();
    public ETargetType          m_eTargetType = ETargetType.eTargetAll;
    public LayerMask            m_targetLayerMask;
    public List<KUnitCollider>  m_aimColliderList = new List<KUnitCollider>();
    public float                m_detectRange = 50.0f;

    private bool                m_isUserSelectTarget = false;
    private KTimer              m_detectTimer = new KTimer(0.5f);

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);
        _unit.m_detectCpt = this;
        m_targetLayerMask = _unit.m_enemyFaction;
        if (_unit.m_dbUnit != null && _unit.m_dbUnit.m_detectRange > 0)
        {
            m_detectRange = _unit.m_dbUnit.m_detectRange;
        }
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
        m_targetInfo.Clear();
        m_isUserSelectTarget = false;
    }

    /// <summary>
    /// Bonus in percent, as shown by the unit panels: 20 makes a range of 50 into 60.
    /// </summary>
    public void OnBonusDetect(float _bonusDetectRange)
    {
        m_detectRange *= 1.0f + _bonusDetectRange * 0.01f;
    }

    public void ChangeDetectRange(float _detectRange)
    {
        m_detectRange = _detectRange;
    }

    /// <summary>
    /// A target the new ammo type cannot hit is dropped at once.
    /// </summary>
    public void ChangeTargetType(ETargetType _eTargetType)
    {
        m_eTargetType = _eTargetType;
        if (m_targetInfo.m_targetGO != null && !IsMatchTargetType(m_targetInfo.m_uc.m_unit))
        {
            LostTarget();
        }
    }

    /// <summary>
    /// false while stealthed: enemies can neither pick nor keep this unit as their target.
    /// </summary>
    public void SetAimColliderLockFlag(bool _canLock)
    {
        for (int i = 0; i != m_aimColliderList.Count; ++i)
        {
            m_aimColliderList[i].m_canLock = _canLock;
        }
    }

    /// <summary>
    /// The player picked an enemy unit; it stays the target for as long as it can be locked.
    /// </summary>
    public void OnUserSelectTarget(KUnit _targetUnit)
    {
        if (_targetUnit == null || _targetUnit == m_unit || !IsMatchTargetType(_targetUnit))
        {
            return;
        }

        KUnitCollider uc = GetAimCollider(_targetUnit);
        if (uc == null || !CanLock(uc))
        {
            return;
        }

        m_isUserSelectTarget = true;
        SelectTarget(uc);
    }

    protected override void OnUpdate()
    {
        if (m_targetInfo.m_targetGO != null && m_targetInfo.m_uc != null)
        {
            m_targetInfo.m_lastTargetPos = m_targetInfo.m_uc.GetAimPos();
            m_lastTargetInfo.m_uc = m_targetInfo.m_uc;
            m_lastTargetInfo.m_targetGO = m_targetInfo.m_targetGO;
            m_lastTargetInfo.m_lastTargetPos = m_targetInfo.m_lastTargetPos;
        }

        if (m_nv != null && !m_nv.isMine)
        {
            return;
        }

        // A destroyed, dead or stealthed target is dropped at once; a new search runs twice a
        // second.
        if (m_targetInfo.m_uc != null && (m_targetInfo.m_targetGO == null || !CanLock(m_targetInfo.m_uc)))
        {
            LostTarget();
        }

        if (!m_detectTimer.Update())
        {
            return;
        }

        if (m_isUserSelectTarget && m_targetInfo.m_targetGO != null)
        {
            return;
        }
        m_isUserSelectTarget = false;

        KUnitCollider nearest = FindNearestTarget();
        if (nearest == null)
        {
            if (m_targetInfo.m_uc != null)
            {
                LostTarget();
            }
        }
        else if (nearest.m_unit != GetTargetUnit())
        {
            SelectTarget(nearest);
        }
    }

    private KUnitCollider FindNearestTarget()
    {
        Vector3 center = m_unit.m_selfTrans.position;
        float nearestSqr = m_detectRange * m_detectRange;
        KUnitCollider nearest = null;

        Collider[] colliders = Physics.OverlapSphere(center, m_detectRange, m_targetLayerMask.value);
        for (int i = 0; i != colliders.Length; ++i)
        {
            KUnitCollider uc = colliders[i].GetComponent<KUnitCollider>();
            if (uc == null || !uc.m_canAim || !CanLock(uc) || !IsMatchTargetType(uc.m_unit))
            {
                continue;
            }

            float distSqr = (uc.GetAimPos() - center).sqrMagnitude;
            if (distSqr <= nearestSqr)
            {
                nearestSqr = distSqr;
                nearest = uc;
            }
        }
        return nearest;
    }

    private bool CanLock(KUnitCollider _uc)
    {
        return _uc != null
            && _uc.m_canLock
            && _uc.m_unit != null
            && _uc.m_unit != m_unit
            && _uc.m_unit.m_eUnitState == KUnit.EUnitState.eAlive;
    }

    private bool IsMatchTargetType(KUnit _unit)
    {
        return ((int)m_eTargetType & (int)_unit.m_eUnitType) != 0;
    }

    private KUnit GetTargetUnit()
    {
        if (m_targetInfo.m_targetGO == null || m_targetInfo.m_uc == null)
        {
            return null;
        }
        return m_targetInfo.m_uc.m_unit;
    }

    private static KUnitCollider GetAimCollider(KUnit _unit)
    {
        if (_unit.m_detectCpt != null)
        {
            for (int i = 0; i != _unit.m_detectCpt.m_aimColliderList.Count; ++i)
            {
                if (_unit.m_detectCpt.m_aimColliderList[i] != null)
                {
                    return _unit.m_detectCpt.m_aimColliderList[i];
                }
            }
        }
        return _unit.GetComponentInChildren<KUnitCollider>();
    }

    private void SelectTarget(KUnitCollider _uc)
    {
        SetTarget(_uc);
        if (m_unit.m_fireCtlSysCpt != null)
        {
            m_unit.m_fireCtlSysCpt.OnDetectTarget();
        }
    }

    private void LostTarget()
    {
        m_targetInfo.Clear();
        m_isUserSelectTarget = false;
        if (m_unit.m_fireCtlSysCpt != null)
        {
            m_unit.m_fireCtlSysCpt.OnLostTarget();
        }
    }

    private void SetTarget(KUnitCollider _uc)
    {
        m_targetInfo.m_uc = _uc;
        m_targetInfo.m_targetGO = _uc.m_mainGO != null ? _uc.m_mainGO : _uc.m_unit.gameObject;
        m_targetInfo.m_lastTargetPos = _uc.GetAimPos();
        m_lastTargetInfo.m_uc = _uc;
        m_lastTargetInfo.m_targetGO = m_targetInfo.m_targetGO;
        m_lastTargetInfo.m_lastTargetPos = m_targetInfo.m_lastTargetPos;
        m_unit.m_isNewTarget = true;
    }
}
