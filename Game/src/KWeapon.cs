/*
 * Abstract weapon component for a unit. Initialisation shares the unit's detection target info
 * with every line-of-sight and non-line-of-sight rotation axis. Each late update dispatches on the
 * weapon state to the ready, trigger, fire or reload handler that subclasses implement. Detecting
 * or losing a target switches updates on or off for both kinds of axis, while deactivation
 * disables only the line-of-sight axes.
 */
using UnityEngine;

public abstract class KWeapon : KUnitComponent
{
	public enum EWeaponState
	{
		eReady,	// 等待开火
		eTrigger,	// 触发
		eFire,		// 开火
		eReload	// 重新装填
	}

	protected Transform m_selfTrans;
	public KTargetInfo m_targetInfo;
	public KRotAxisLOS[] m_rotAxisLOSList;
	public KRotAxisNLOS[] m_rotAxisNLOSList;

	/// <summary>
	/// The weapon starts in eReady, so the first late update calls OnWeaponReady; all later state
	/// changes happen inside the subclass handlers.
	/// </summary>
	public KWeapon.EWeaponState m_eWpnState = KWeapon.EWeaponState.eReady;

	public bool m_cannotFire = false;
	public bool m_isLockWpn = false;
	public float m_tolerateFireAngle = 30f;

	public KTimer m_reloadTimer = new KTimer(1f);

    //供AI使用的变量
    #region VAR_FOR_AI
    public bool m_isContiueFire = true;
    public bool m_isAutoDetermineFire = true;
    public bool m_isHoldFire = true;
    #endregion

	/// <summary>
	/// 产生武器类型指示ID，用于效果显示或者其他
	/// </summary>
	/// <returns></returns>
	public abstract int GenerateWeaponTargetType();

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);

        m_selfTrans = transform;

        if (m_unit.m_detectCpt != null)
        {
            // Without a detection component, m_targetInfo keeps its current value, and every axis
            // receives that same value.
            m_targetInfo = m_unit.m_detectCpt.m_targetInfo;
        }

        // Both axis arrays are iterated without null checks, so each must be assigned, even if
        // empty, before initialisation.
        foreach (KRotAxisLOS rotAxisLOS in m_rotAxisLOSList)
        {
            rotAxisLOS.m_targetInfo = m_targetInfo;
        }

        foreach (KRotAxisNLOS rotAxisNLOS in m_rotAxisNLOSList)
        {
            rotAxisNLOS.m_targetInfo = m_targetInfo;
        }

        //供AI使用的变量
        #region VAR_FOR_AI
        m_isHoldFire = true;
        m_cannotFire = false;
        m_isContiueFire = true;
        m_isAutoDetermineFire = true;
        #endregion
    }

	public override void OnDeactive()
	{
		base.OnDeactive();

		foreach (KRotAxisLOS rotAxisLOS in m_rotAxisLOSList)
		{
			rotAxisLOS.enabled = false;
		}
	}

	public abstract void OnBeginFire(bool _isContiueFire, bool _isAutoDetermineFire);
	public abstract void OnEndFire();
	public abstract bool IsInStrikeRange();
	protected abstract bool IsInTolerateTriggerAngle();
	
	public virtual void OnBonusFire(float _totalBonusReloadSpeed, float _totalBonusHitRate) {}
	
	protected override void OnLateUpdate()
	{
		switch(m_eWpnState)
        {
		case KWeapon.EWeaponState.eReady:
			OnWeaponReady();
			break;
		case KWeapon.EWeaponState.eTrigger:
			OnWeaponTrigger();
			break;
		case KWeapon.EWeaponState.eFire:
			OnWeaponFire();
			break;
		case KWeapon.EWeaponState.eReload:
			OnWeaponReload();
			break;
		}
	}

    protected abstract void OnWeaponReady();
    protected abstract void OnWeaponTrigger();
    protected abstract void OnWeaponFire();
	protected abstract void Trigger();
    protected abstract void OnWeaponReload();

	public virtual void OnDetectTarget()
    {
		foreach (KRotAxisLOS rotAxisLOS in m_rotAxisLOSList)
        {
			rotAxisLOS.SetUpdateFlag(true);
		}

		foreach (KRotAxisNLOS rotAxisNLOS in m_rotAxisNLOSList)
		{
			rotAxisNLOS.SetUpdateFlag(true);
		}
	}

	public virtual void OnLostTarget()
    {
		foreach (KRotAxisLOS rotAxisLOS in m_rotAxisLOSList)
        {
			rotAxisLOS.SetUpdateFlag(false);
		}

		foreach (KRotAxisNLOS rotAxisNLOS in m_rotAxisNLOSList)
		{
			rotAxisNLOS.SetUpdateFlag(false);
		}
	}

	/// <summary>
	/// A fake target is bound only to the line-of-sight axes; the non-line-of-sight axes are not
	/// told about it.
	/// </summary>
	public virtual void OnBindFakeTarget(Transform _fakeTargetTrans)
    {
		foreach (KRotAxisLOS rotAxisLOS in m_rotAxisLOSList)
        {
			rotAxisLOS.OnBindFakeTarget(_fakeTargetTrans);
		}
	}

    public abstract ETargetType GetFirstAmmoTargetType();

	public abstract bool SelectNextAmmo();
	
	public abstract void UpdateTargetType();

    public abstract string GetCurrentAmmoName();

    public abstract int GetCurrentAmmoCount();

    public abstract string GetCurrentAmmoTypeName();

    public abstract KTimer GetCurrentAmmoReloadInterval();
	
	public void LockWeapon(bool _isLockWpn)
	{
		// This only stores the flag; nothing in this class reads m_isLockWpn.
		m_isLockWpn = _isLockWpn;
	}
	
	public abstract void AddAmmo(string _ammoName, int _count);
}
