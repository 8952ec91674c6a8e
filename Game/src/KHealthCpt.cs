/*
 * Tracks a unit's health and replicates damage over the network. Hits arrive as
 * SyncOnHitWithPlayerInfo sent to m_nv.owner. The owning peer validates and clamps the amount,
 * then sends SyncDecHealth with RPCMode.All, so every copy subtracts the same value and updates
 * its head bar and damage effects. The owner alone awards hit experience. On death the owner
 * deactivates the unit, respawns it through its player info, spawns the wreck and broadcasts kill
 * info. Between hits, OnUpdate regenerates health at m_recoverySpd per second once m_recoveryTimer
 * reports true while health is below max.
 */
using UnityEngine;
using Network = GameClient.Network;
using RPCMode = GameClient.RPCMode;

public class KHealthCpt : KUnitComponent
{
	// sync data
	public bool m_startRecovery = false;
	public float m_maxHealth = 100.0f;
	public float m_curHealth = 100.0f;
	/// <summary>
	/// Damage that must accumulate in m_curHealthLoss before an owned AI unit starts its avoid
	/// task.
	/// </summary>
	public float m_maxHealthLoss = 50.0f;

    // wreck
    public GameObject m_wreckage = null;
	public KDamageEffect[] m_damageEffects = null;

	// private data
	private float m_recoverySpd = 10.0f;
	private KTimer m_recoveryTimer = new KTimer(1.0f);
	/// <summary>
	/// Running damage total compared against m_maxHealthLoss; it is reset to zero each time the
	/// threshold is reached.
	/// </summary>
	private float m_curHealthLoss = 0.0f;
	/// <summary>
	/// Cleared when health reaches zero in SyncDecHealth; the hit handlers ignore hits once it is
	/// false.
	/// </summary>
	private bool m_isAlive = true;

	private KMsgHandler1<float> m_rpcSyncDecHealth = null;
	private KMsgHandler3<GameClient.NetworkViewID, float, int> m_rpcSyncOnHitWithPlayerInfo = null;
	private KMsgHandler2<int, float> m_rpcSyncOnHit = null;
	private KMsgHandler0 m_rpcSyncRespawnWreck = null;
	private KMsgHandler3<GameClient.NetworkViewID, int, GameClient.NetworkViewID> m_rpcSyncBroadcastKillInfo = null;
	
	protected override void OnAwake()
    {
		base.OnAwake();
		m_rpcSyncDecHealth = new KMsgHandler1<float>(this.SyncDecHealth);
		m_rpcSyncDecHealth.SubscribeMsg("SyncDecHealth", this.gameObject);

		m_rpcSyncOnHitWithPlayerInfo = new KMsgHandler3<GameClient.NetworkViewID, float, int>(this.SyncOnHitWithPlayerInfo);
		m_rpcSyncOnHitWithPlayerInfo.SubscribeMsg("SyncOnHitWithPlayerInfo", this.gameObject);

		m_rpcSyncOnHit = new KMsgHandler2<int, float>(this.SyncOnHit);
		m_rpcSyncOnHit.SubscribeMsg("SyncOnHit", this.gameObject);

		m_rpcSyncRespawnWreck = new KMsgHandler0(this.SyncRespawnWreck);
		m_rpcSyncRespawnWreck.SubscribeMsg("SyncRespawnWreck", this.gameObject);

		m_rpcSyncBroadcastKillInfo = new KMsgHandler3<GameClient.NetworkViewID, int, GameClient.NetworkViewID>(this.SyncBroadcastKillInfo);
		m_rpcSyncBroadcastKillInfo.SubscribeMsg("SyncBroadcastKillInfo", this.gameObject);
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_rpcSyncDecHealth);
		KMessageManager.UnSubscribeMsg(m_rpcSyncOnHitWithPlayerInfo);
		KMessageManager.UnSubscribeMsg(m_rpcSyncOnHit);
		KMessageManager.UnSubscribeMsg(m_rpcSyncRespawnWreck);
		KMessageManager.UnSubscribeMsg(m_rpcSyncBroadcastKillInfo);
	}

	public override void OnInitUnitComponent(KUnit _unit)
	{
		base.OnInitUnitComponent(_unit);
		_unit.m_healthCpt = this;
		if ( m_unit.m_dbUnit != null)
		{
			// Database values replace the inspector defaults, and health starts full.
			m_maxHealth = m_unit.m_dbUnit.m_health;
			m_curHealth = m_maxHealth;
			m_recoverySpd = m_unit.m_dbUnit.m_repairSpeed;
		}
	}

    public override void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
    {
		// Sends the amount already lost. For example, max 100 and current 70 sends 30, which the
		// receiving copy subtracts through SyncDecHealth.
		m_nv.RPC("SyncDecHealth", _np, m_maxHealth - m_curHealth);
    }

    public void OnBonusHealth(float _healthRate, float _repairRate)
    {
        // Rates are percentages. A _healthRate of 20 turns max 100 into 120, and current health is
        // refilled to the new max.
        m_maxHealth *= 1.0f + _healthRate * 0.01f;
        m_curHealth = m_maxHealth;
        m_recoverySpd *= 1.0f + _repairRate * 0.01f;
    }

	protected override void OnUpdate()
    {
        if (m_startRecovery)
        {
            // Health grows by m_recoverySpd per second. The slider and effects are refreshed every
            // frame while recovering.
            m_curHealth += m_recoverySpd * Time.deltaTime;
            float rate = m_curHealth / m_maxHealth;
            m_unit.m_uiHeadInfo.m_bloodSlider.sliderValue = rate;
            float damageRate = 1.0f - rate;
            foreach (KDamageEffect damageEffect in m_damageEffects)
            {
                damageEffect.OnDamage(damageRate);
            }
            // Once health passes the max it is clamped and recovery stops until the timer triggers
            // it again.
            if (m_curHealth > m_maxHealth)
            {
                m_curHealth = m_maxHealth;
                m_startRecovery = false;
            }
        }
        else
        {
            // The timer is polled only while not recovering, and recovery starts only if health is
            // below max.
            if (m_recoveryTimer.Update() && m_curHealth < m_maxHealth)
            {
                m_startRecovery = true;
            }
        }
    }

    private void DecHealth(float _decHealth)
    {
        // RPCMode.All makes the sender apply the damage through the same SyncDecHealth path as
        // every other peer.
        m_nv.RPC("SyncDecHealth", RPCMode.All, _decHealth);
    }

    [RPC]
    private void SyncDecHealth(float _decHealth)
	{
        // Any damage ends stealth.
        m_unit.ShutdownStealth();
        m_unit.m_uiHeadInfo.DecHealth((int)_decHealth);
        m_curHealth -= _decHealth;

        if (m_curHealth <= 0.0f)
        {
            m_curHealth = 0.0f;
            m_isAlive = false;
        }
        else
        {
            // With a threshold of 50, hits of 20, 20 and 15 bring the total to 55. The third hit
            // resets it to 0 and, for an owned AI with a task manager, starts taskAvoid.
            m_curHealthLoss += _decHealth;
			if ( m_curHealthLoss >= m_maxHealthLoss )
			{
				m_curHealthLoss = 0.0f;
				if ( m_unit.m_isAI && m_nv.isMine && m_unit.m_taskMgrCpt != null )
				{
					m_unit.m_taskMgrCpt.StartTask("taskAvoid");
				}
			}
        }

        float rate = m_curHealth / m_maxHealth;
        m_unit.m_uiHeadInfo.m_bloodSlider.sliderValue = rate;
        float damageRate = 1.0f - rate;
        for (int i = 0; i != m_damageEffects.Length; i++)
        {
            m_damageEffects[i].OnDamage(damageRate);
        }

		// Only for an HQ-role unit on the local player's faction, and only when the local player
		// has a unit. hitPct is the remaining-health percent, so rate 0.35 gives 35.
		if ( m_unit.m_pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.eHQUnit &&
		    m_unit.m_pi.m_facID == KGameManager.Get().m_combatState.m_localPI.m_facID &&
		    KGameManager.Get().m_combatState.m_localPI.m_unit != null )
		{
			int hitPct = (int)(rate * 100.0f);
			//Hint our hq unit is under attack
			KGameManager.Get().m_combatState.m_localPI.m_unit.m_uiHeadInfo.HintHQUnderAttack(hitPct);
		}
	}

    public void OnBulletHit(KOnBulletHitInfo _bhi)
    {
        // Hits without a weapon user are dropped; the rest are sent to the owning peer, which
        // alone processes them.
        if (_bhi.m_wpnUserPI != null)
        {
            m_nv.RPC("SyncOnHitWithPlayerInfo", m_nv.owner, _bhi.m_wpnUserPI.m_nv.viewID, _bhi.m_decHealth, (int)_bhi.m_eAmmoType);
        }
    }

    public void OnExplosionHit(KOnExplosionHitInfo _ehi)
    {
		if (_ehi.m_wpnUserPI != null)
		{
            m_nv.RPC("SyncOnHitWithPlayerInfo", m_nv.owner, _ehi.m_wpnUserPI.m_nv.viewID, _ehi.m_decHealth, (int)_ehi.m_eAmmoType );
		}
    }

    /// <summary>
    /// Removes the unit and spawns its wreck without any damage, experience or kill-info path.
    /// </summary>
    public void OnSuicide(KAmmoInfo _ammoInfo)
    {
        KOnExplosionHitInfo ehi = _ammoInfo.m_ammo.m_prefabGO.GetComponent<KOnExplosionHitInfo>();

        // Deactive the body
        m_unit.DeactiveUnit();

        // Add suicide panelty
        m_unit.m_pi.RespawnUnit();

        // Respawn wrecked shell
        RespawnWreck();
    }

    /// <summary>
    /// Experience scales with damage over the database health, times unit price, times a rank
    /// factor. Damage 50 of 500 on a 1000-price unit at rank level 11 gives 0.1 × 1000 × 1.1 = 110.
    /// m_dbUnit must be set.
    /// </summary>
    private float ComputeExp(float _decHealth)
    {
        float damageRatio = _decHealth / m_unit.m_dbUnit.m_health;
        float exp = m_unit.m_pi.m_curUnitPrice * damageRatio * ((KGameManager.Get().m_dbUserInfo.GetRankLevel(m_unit.m_pi.m_rank) - 1) * 0.01f + 1.0f);
        return exp;
    }

	[RPC]
    private void SyncOnHitWithPlayerInfo(GameClient.NetworkViewID _nvi, float _decHealth, int _ammoType)
    {
		if ( !m_nv.isMine )
		{
			return;
		}

		// never allow dead to show up on others' screen
		if ( !m_isAlive )
		{
			return;
		}

		// A hit never puts health back
		if ( float.IsNaN(_decHealth) || _decHealth < 0.0f )
		{
			return;
		}

        KPlayerInfo pi = KPlayerInfo.CovertFromNetworkViewID(_nvi);
		// Hits from a shooter on the same faction layer are ignored.
		if ( m_unit.m_pi.m_facLayer == pi.m_facLayer )
		{
			return;
		}

        if (m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
        {
			m_unit.m_uiHeadInfo.ShowBloodBar();
			KGameManager.Get().m_combatState.m_guiHitDir.ShowHitDirection( pi );
        }

		// Make sure cliet side don't put more health back
		// in case it has unreliable network environment
		if ( m_curHealth < _decHealth )
		{
			// Clamps the damage to what is left. With 30 health and a 45 hit, 30 is applied and
			// experience is computed from 30.
			_decHealth = m_curHealth;
		}

        // The death check below depends on this call having applied the damage to this copy and
        // updated m_isAlive.
        DecHealth(_decHealth);

        // Bonus experience here
        float exp = ComputeExp(_decHealth);
        pi.BonusHit((int)exp);

        // Check if it has been dead
        if (!m_isAlive)
        {
            // Deactive the body
            m_unit.DeactiveUnit();

            // Add kill respawn info
            m_unit.m_pi.RespawnUnit();

            // Respawn wrecked shell
            RespawnWreck();

            // Add kill money if the unit is killed
            float price = m_unit.m_pi.m_curUnitPrice * ((KGameManager.Get().m_dbUserInfo.GetRankLevel(m_unit.m_pi.m_rank) - 1) * 0.01f + 1.0f) * 0.25f;
            
            // deal with the KnockOut

			float rate = KGameManager.Get().m_dbUserInfo.GetRankLevel(pi.m_rank) / 22.0f;
            
            // The killer's rank level over 22 is lerped onto 0 to 0.42, and Lerp clamps so levels
            // above 22 cap at 0.42. With price 1000 and both ranks at level 11: 1000 × 1.1 × 0.25
            // = 275, then 275 × 1.21 = 332.75, sent as 332.
            float knockOutRate = Mathf.Lerp(0.0f, 0.42f, rate);

            price = (1.0f + knockOutRate) * price;

            pi.BonusKill((int)price, m_unit.m_pi.m_nv.viewID);

            BroadcastKillInfo(pi, _ammoType, m_unit.m_pi);
        }
    }

    // Broadcast kill information to all players
    private void BroadcastKillInfo(KPlayerInfo _killerPI, int _ammoType, KPlayerInfo _deadPI)
    {
        // Shown locally, then sent to Others only, so each peer shows it once. The ammo type int
        // selects the prefab whose name is displayed.
        KGameManager.Get().m_combatState.m_guiKillInfoPanel.ShowInfo(_killerPI,
            KGameManager.Get().m_ammoPrefabLibrary.GetSpecificPrefab(_ammoType).name, _deadPI);

        m_nv.RPC("SyncBroadcastKillInfo", Network.RPCMode.Others, _killerPI.m_nv.viewID, _ammoType, _deadPI.m_nv.viewID);
    }

    [RPC]
    private void SyncBroadcastKillInfo(GameClient.NetworkViewID _killerID, int _ammoType, GameClient.NetworkViewID _deadID)
    {
        // Both ids are converted back to player info on the receiving peer before display.
        KPlayerInfo killerPI = KPlayerInfo.CovertFromNetworkViewID(_killerID);
        KPlayerInfo deadPI = KPlayerInfo.CovertFromNetworkViewID(_deadID);

        KGameManager.Get().m_combatState.m_guiKillInfoPanel.ShowInfo(killerPI,
            KGameManager.Get().m_ammoPrefabLibrary.GetSpecificPrefab(_ammoType).name, deadPI);
        
    }

	[RPC]
    private void SyncOnHit(int _wpnUserLayer, float _decHealth)
    {
		if ( !m_nv.isMine )
		{
			return;
		}

		// never allow dead to show up on others' screen
		if ( !m_isAlive )
		{
			return;
		}

        // Hits from a weapon user on this unit's own layer are ignored.
        if (m_unit.gameObject.layer == _wpnUserLayer)
        {
            return;
        }

        if (!m_isAlive)
        {
            // Deactive the body
            m_unit.DeactiveUnit();

            // Add suicide panelty
            m_unit.m_pi.RespawnUnit();

            // Respawn wrecked shell
            RespawnWreck();
        }
    }

    public void OnMeleeHit(KOnMeleeHitInfo _mhi)
    {
    }

    private void RespawnWreck()
    {
		// No wreck spawns without a prefab. Non-AI units point the RTS camera at their wreck.
		// Peers instantiate their own copy at their view of the unit's transform.
		if ( m_wreckage != null )
		{
			GameObject wreckageGO = (GameObject)Instantiate(m_wreckage, m_unit.m_selfTrans.position, m_unit.m_selfTrans.rotation);
			if (!m_unit.m_isAI)
			{
				//Make camera bound to wreckage
				KGameManager.Get().m_combatState.m_rtsCam.m_watchTrans = wreckageGO.transform;
			}
			m_nv.RPC("SyncRespawnWreck", Network.RPCMode.Others);
		}
	}

    [RPC]
    private void SyncRespawnWreck()
    {
        Instantiate(m_wreckage, m_unit.m_selfTrans.position, m_unit.m_selfTrans.rotation);
    }
}
