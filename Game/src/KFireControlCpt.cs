/*
 * Coordinates a unit's weapons as one fire-control system. On init it creates a child "FakeTarget"
 * transform 1000 units out and binds it to every weapon. It ORs each weapon's target-type bits
 * into m_eTargetType and pushes a target type to the detect component. Target detection and loss
 * are applied locally, then relayed by RPC, so every peer's copy fans the event out to all
 * weapons. m_curWpnID indexes the selected weapon and stays -1 when the list is empty. Auto-fire
 * helpers read the unit's current and last strike-range flags to begin or end fire.
 */
using UnityEngine;
using Network = GameClient.Network;

public class KFireControlCpt : KUnitComponent
{
	public KWeapon[] m_weaponList = null;
	public ETargetType m_eTargetType = ETargetType.eTargetAll;

	protected Transform m_fakeTargetTrans = null;
	private int m_curWpnID = -1;

	private KMsgHandler0 m_rpcSyncDetectTarget = null;
	private KMsgHandler0 m_rpcSyncLostTarget = null;

	protected override void OnAwake()
    {
		base.OnAwake();
		m_rpcSyncDetectTarget = new KMsgHandler0(this.SyncDetectTarget);
		m_rpcSyncDetectTarget.SubscribeMsg("SyncDetectTarget", this.gameObject);
		m_rpcSyncLostTarget = new KMsgHandler0(this.SyncLostTarget);
		m_rpcSyncLostTarget.SubscribeMsg("SyncLostTarget", this.gameObject);
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_rpcSyncDetectTarget);
		KMessageManager.UnSubscribeMsg(m_rpcSyncLostTarget);
	}

	public override void OnInitUnitComponent(KUnit _unit)
    {
		base.OnInitUnitComponent(_unit);
		_unit.m_fireCtlSysCpt = this;

        GameObject fakeTarget = new GameObject();
        fakeTarget.name = "FakeTarget";
        m_fakeTargetTrans = fakeTarget.transform;
        m_fakeTargetTrans.parent = this.transform;
        // Places the fake target 1000 units along the forward vector read at this moment; the
        // rotation is reset to identity only afterwards.
        m_fakeTargetTrans.localPosition = m_fakeTargetTrans.forward* 1000.0f;
        m_fakeTargetTrans.localRotation = Quaternion.identity;

        // With no weapons this returns early, leaving m_curWpnID at -1 and the enabled flag
        // untouched; IsInStrikeRange relies on that -1.
        if (m_weaponList.Length == 0)
        {
            return;
        }
        m_curWpnID = 0;
		// The component stays enabled only on the peer where m_nv.isMine is true.
		this.enabled = m_nv.isMine;
	}

	public override void OnLateInitUnitComponent ()
	{
		base.OnLateInitUnitComponent ();
		int targetType = 0;
		// Target types are bit flags, so one weapon returning 0b01 and another 0b10 give a
		// combined 0b11. Binding happens here because OnInitUnitComponent must already have
		// created m_fakeTargetTrans.
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			targetType |= m_weaponList[i].GenerateWeaponTargetType();
			m_weaponList[i].OnBindFakeTarget(m_fakeTargetTrans);
		}
		m_eTargetType = (ETargetType)targetType;

		// The local player's unit detects only the first weapon's first ammo type. An AI unit
		// owned on this peer detects everything in the combined mask.
		if ( m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI )
		{
			if ( m_unit.m_detectCpt!= null && m_weaponList.Length > 0 )
			{
				m_unit.m_detectCpt.m_eTargetType = m_weaponList[0].GetFirstAmmoTargetType();
			}
		}
		else if ( m_nv.isMine && m_unit.m_isAI && m_unit.m_detectCpt != null )
		{
			m_unit.m_detectCpt.m_eTargetType = m_eTargetType;
			
		}
	}

    public override void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
    {
		// Sends SyncDetectTarget to the given player only when a target GameObject is currently
		// held, so that peer's weapons enter the same detected state.
		if ( m_unit.m_detectCpt != null && m_unit.m_detectCpt.m_targetInfo.m_targetGO != null )
		{
			m_nv.RPC("SyncDetectTarget", _np);
		}
	}

    public void OnBonusFire(float _totalBonusReloadSpeed, float _totalBonusHitRate)
    {
        for (int i = 0; i != m_weaponList.Length; ++i)
        {
            m_weaponList[i].OnBonusFire(_totalBonusReloadSpeed, _totalBonusHitRate);
        }
    }

	protected override void OnUpdate()
	{
	
	}

	/// <summary>
	/// Applies the event locally first, then sends it to Others only, so this peer does not handle
	/// it twice.
	/// </summary>
	public void OnDetectTarget()
	{
		SyncDetectTarget();
		m_nv.RPC("SyncDetectTarget", Network.RPCMode.Others);
	}

	[RPC]
	private void SyncDetectTarget()
	{
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].OnDetectTarget();
		}			
	}

	public void OnLostTarget()
	{
		SyncLostTarget();
		m_nv.RPC("SyncLostTarget", Network.RPCMode.Others);
	}

	[RPC]
	private void SyncLostTarget()
	{
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].OnLostTarget();
		}
	}

	public bool IsInStrikeRange()
	{
        if (m_curWpnID == -1)
        {
            return false;
        }
		return m_weaponList[m_curWpnID].IsInStrikeRange();
	}

	// <-- Below is methords associated with the _UHH_15C

	public void PrepareAutoFire()
	{
		// Reset all weapon turning and fire flag
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].OnEndFire();
		}
		TryEngageTarget();
	}

	public void TryEngageTarget()
	{
		// Both checks run independently. Being in range fires and clears m_isNewTarget, and only
		// an in-to-out transition stops fire; staying out of range does nothing.
		if ( m_unit.m_curIsInStrikeRange )
		{
			EngageTarget();
			m_unit.m_isNewTarget = false;
		}

		if ( m_unit.m_lastIsInStrikeRange && !m_unit.m_curIsInStrikeRange )
		{
			DisengageTarget();
		}
	}

	public void EngageTarget()
	{
		// The local player with auto-fire on fires only the selected weapon. AI, remote units, or
		// auto-fire off fire every weapon.
		if ( m_unit.m_pi == KGameManager.Get ().m_combatState.m_localPI && KGameManager.GetGuiPlayerSetting().m_useAutoFire )
		{
			m_weaponList[m_curWpnID].OnBeginFire(true, true);
		}
		else
		{
			for ( int i = 0; i != m_weaponList.Length; ++i )
			{
				m_weaponList[i].OnBeginFire(true, true);
			}
		}
	}

	public void DisengageTarget()
	{
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].OnEndFire();
		}
	}

	public void ManualFire()
	{
        if (m_weaponList.Length == 0)
        {
            return;
        }
		m_weaponList[m_curWpnID].OnBeginFire(false, false);
	}

	public void SelectNextWeapon()
	{
        if (m_weaponList.Length == 0)
        {
            return;
        }

        // Switching is refused while the current weapon is in its trigger or fire state.
        if (m_weaponList[m_curWpnID].m_eWpnState == KWeapon.EWeaponState.eTrigger ||
            m_weaponList[m_curWpnID].m_eWpnState == KWeapon.EWeaponState.eFire)
        {
            return;
        }

        // Ammo is cycled within the current weapon first. Only when SelectNextAmmo returns false
        // does selection move on, wrapping around: with 3 weapons, index 2 becomes 3 and then 0.
        if (!m_weaponList[m_curWpnID].SelectNextAmmo())
        {
            if (KGameManager.GetGuiPlayerSetting().m_useAutoFire)
            {
                // Under auto-fire the old weapon stops and TryEngageTarget restarts fire with the
                // newly selected one.
                m_weaponList[m_curWpnID].OnEndFire();
            }
            m_curWpnID++;
            if (m_curWpnID == m_weaponList.Length)
            {
                m_curWpnID = 0;
            }

            if (KGameManager.GetGuiPlayerSetting().m_useAutoFire)
            {
                TryEngageTarget();
            }
        }

        // Runs in both branches, so the weapon left selected always refreshes its target type.
        m_weaponList[m_curWpnID].UpdateTargetType();
	}
	// End ---> of methords associated with the _UHH_15C

	// <-- Below is methords associated with the weapon system

	public string GetCurrentAmmoName()
	{
        if (m_weaponList.Length == 0)
        {
            return string.Empty;
        }

		return m_weaponList[m_curWpnID].GetCurrentAmmoName();
	}

	public int GetCurrentAmmoCount()
	{
        if (m_weaponList.Length == 0)
        {
            return 0;
        }

		return m_weaponList[m_curWpnID].GetCurrentAmmoCount();
	}

	public string GetCurrentAmmoTypeName()
	{
        if (m_weaponList.Length == 0)
        {
            return string.Empty;
        }

		return m_weaponList[m_curWpnID].GetCurrentAmmoTypeName();
	}

	/// <summary>
	/// Returns the current weapon's reload-interval timer, or null when there are no weapons.
	/// </summary>
	public KTimer GetCurrentAmmoReloadTimer()
	{
        if (m_weaponList.Length == 0)
        {
            return null;
        }

		return m_weaponList[m_curWpnID].GetCurrentAmmoReloadInterval();
	}

	public void AddAmmo(string _ammoName, int _count)
	{
		// Every weapon receives the same name and count; it is left to each weapon to decide
		// whether the ammo applies.
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].AddAmmo(_ammoName, _count);
		}
	}

	public KWeapon GetCurrentWeapon()
	{
        return m_weaponList[m_curWpnID];
	}

	public void LockWeapon(bool _isLockWpn)
	{
		for ( int i = 0; i != m_weaponList.Length; ++i )
		{
			m_weaponList[i].LockWeapon(_isLockWpn);
		}
	}
	// End ---> of methords associated with the weapon system
}
