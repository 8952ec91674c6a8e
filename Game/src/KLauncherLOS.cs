/*
 * Fires projectiles from a list of ammo types and drives the ready, trigger, fire and reload
 * states inherited from KWeapon. OnInitUnitComponent fills each ammo's damage, count and scatter
 * from the unit's database record, and GenerateWeaponTargetType sorts the loaded ammo into surface
 * and sky lists that AIChooseRandomAmmo draws from. m_chooseAmmoID holds the ammo to fire next and
 * m_curAmmoID the ammo being fired, and both stay -1 when the list is empty. Trigger sends
 * SyncTrigger so other peers enter the fire state with the same ammo. Synced ammo is aimed on the
 * owner and the direction is broadcast through LaunchSingleAmmo, while other ammo is aimed
 * separately on each instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RPCMode = GameClient.RPCMode;

public class KLauncherLOS : KWeapon
{
	public Transform m_mainLaunchTrans;
	public KAmmoInfo[] m_ammoList;
	protected GameObject m_curLaunchAmmo;
	public Collider[] m_ignoreColliders;
	public KMuzzleFlash[] m_muzzleFlashList;
	public float m_barrelRotSpd;
	public bool m_isInStrikeRange;
	/// <summary>
	/// Cached square of m_strikeRange so range checks avoid a square root.
	/// </summary>
	protected float m_strikeRangeSqr;
	public float m_strikeRange = 50f;
	/// <summary>
	/// Ammo picked by the player or AI. It is copied into m_curAmmoID only when the weapon is
	/// ready.
	/// </summary>
	protected int m_chooseAmmoID = -1;
	protected int m_curAmmoID = -1;
	/// <summary>
	/// Filled by GenerateWeaponTargetType with loaded ammo that can hit surface or sky units, as
	/// the AI's random pool.
	/// </summary>
	public List<KAmmoInfo> m_surfaceTargetAmmoList = new List<KAmmoInfo>();
	public List<KAmmoInfo> m_skyTargetAmmoList = new List<KAmmoInfo>();
	private KTimer m_hintOutOfAmmoTimer = new KTimer(1f);
	private KMsgHandler1<int> m_rpcSyncTrigger;
	private KMsgHandler1<Vector3> m_rpcLaunchSingleAmmo;

	protected override void OnAwake()
	{
		base.OnAwake();
		// Binds the two RPC names to their handlers on this game object. OnDestroy removes both
		// subscriptions.
		this.m_rpcSyncTrigger = new KMsgHandler1<int>(new KMsgHandler1<int>.Func(this.SyncTrigger));
		this.m_rpcSyncTrigger.SubscribeMsg("SyncTrigger", base.gameObject);
		this.m_rpcLaunchSingleAmmo = new KMsgHandler1<Vector3>(new KMsgHandler1<Vector3>.Func(this.LaunchSingleAmmo));
		this.m_rpcLaunchSingleAmmo.SubscribeMsg("LaunchSingleAmmo", base.gameObject);
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_rpcSyncTrigger);
		KMessageManager.UnSubscribeMsg(this.m_rpcLaunchSingleAmmo);
	}

	public override void OnInitUnitComponent(KUnit _unit)
	{
		base.OnInitUnitComponent(_unit);
		// Preselects the first ammo. With an empty list both IDs stay -1 and OnUpdate does
		// nothing.
		if (this.m_ammoList.Length > 0)
		{
			this.m_chooseAmmoID = 0;
			this.m_curAmmoID = 0;
		}
		// Rank level of the unit's owner, used below to deny AI units ammo whose required rank is
		// higher.
		int rankLevel = KGameManager.Get().m_dbUserInfo.GetRankLevel(_unit.m_pi.m_rank);
		this.m_strikeRangeSqr = this.m_strikeRange * this.m_strikeRange;
		if (this.m_unit.m_dbUnit != null)
		{
			for (int i = 0; i != this.m_ammoList.Length; i++)
			{
				KAmmoInfo kAmmoInfo = this.m_ammoList[i];
				KDBUnitAmmo unitAmmo = this.m_unit.m_dbUnit.GetUnitAmmo(kAmmoInfo.m_ammo.m_prefabGO.name);
				// Each pass overwrites the one shared reload interval, so the last ammo in the
				// list decides it.
				this.m_reloadTimer.m_fInterval = (double)unitAmmo.m_reloadTime;
				if (unitAmmo.m_dbAmmo != null)
				{
					kAmmoInfo.m_decHealth = unitAmmo.m_dbAmmo.m_damage;
					// The local player gets their stored quantity. AI reinforcements get
					// int.MaxValue. Other AI get int.MaxValue, or 0 when their rank is too low for
					// that ammo.
					if (this.m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
					{
						kAmmoInfo.m_ammoCnt.EncryptVar = unitAmmo.m_dbAmmo.m_quantity.EncryptVar;
					}
					else if (this.m_unit.m_isAI)
					{
						if (this.m_unit.m_pi.m_isReinforce)
						{
							kAmmoInfo.m_ammoCnt.EncryptVar = int.MaxValue;
						}
						else
						{
							int ammoRequireRankLevel = KGameManager.Get().m_dbUserInfo.GetAmmoRequireRankLevel(kAmmoInfo.m_ammo.m_prefabGO.name);
							if (ammoRequireRankLevel > rankLevel)
							{
								kAmmoInfo.m_ammoCnt.EncryptVar = 0;
							}
							else
							{
								kAmmoInfo.m_ammoCnt.EncryptVar = int.MaxValue;
							}
						}
					}
				}
				else
				{
					// Ammo without a database entry starts with the unit's minimum load.
					kAmmoInfo.m_ammoCnt.EncryptVar = unitAmmo.m_minLoad;
				}
				kAmmoInfo.m_eTargetType = unitAmmo.m_eTargetType;
				kAmmoInfo.m_scatterCoef = unitAmmo.m_scatterCoef;
				kAmmoInfo.m_targetSkyUnitScatterRatio = unitAmmo.m_targetSkyUnitScatterRatio;
			}
		}
	}

	public override void OnBonusFire(float _totalBonusReloadSpeed, float _totalBonusHitRate)
	{
		// One third of the reload time is fixed and two thirds shrink with the percentage bonus.
		// For example, 6 s at 50% gives 2 + 4 × 0.5 = 4 s. Bonuses above 150% would go negative,
		// hence the clamp. The change applies to the current values, so repeated calls compound.
		float thirdInterval = (float)this.m_reloadTimer.m_fInterval / 3f;
		this.m_reloadTimer.m_fInterval = (double)(thirdInterval + thirdInterval * 2f * (1f - _totalBonusReloadSpeed * 0.01f));
		if (this.m_reloadTimer.m_fInterval < 0.0)
		{
			this.m_reloadTimer.m_fInterval = 0.0;
		}
		for (int i = 0; i != this.m_ammoList.Length; i++)
		{
			KAmmoInfo kAmmoInfo = this.m_ammoList[i];
			// Half the scatter is fixed and half shrinks with the hit-rate bonus. For example, 1.0
			// at 40% gives 0.5 + 0.5 × 0.6 = 0.8.
			float scatterCoef = kAmmoInfo.m_scatterCoef * 0.5f;
			kAmmoInfo.m_scatterCoef = scatterCoef + scatterCoef * (1f - _totalBonusHitRate * 0.01f);
			if (kAmmoInfo.m_scatterCoef < 0f)
			{
				kAmmoInfo.m_scatterCoef = 0f;
			}
		}
	}

	protected override void OnUpdate()
	{
		if (this.m_curAmmoID == -1)
		{
			return;
		}
		base.OnUpdate();
	}

	public override bool IsInStrikeRange()
	{
		Vector3 toTarget = this.m_targetInfo.m_uc.GetAimPos() - this.m_mainLaunchTrans.position;
		float distanceSqr = 0f;
		// A target with a collider radius is measured to its surface. For example, a target 55
		// away with radius 10 is 45 away, and 2025 ≤ 2500 puts it in range for the default strike
		// range of 50.
		if (this.m_targetInfo.m_uc.m_colliderR == 0f)
		{
			distanceSqr = toTarget.sqrMagnitude;
		}
		else
		{
			float surfaceDistance = toTarget.magnitude - this.m_targetInfo.m_uc.m_colliderR;
			distanceSqr = surfaceDistance * surfaceDistance;
		}
		if (distanceSqr <= this.m_strikeRangeSqr)
		{
			this.m_isInStrikeRange = true;
		}
		else
		{
			this.m_isInStrikeRange = false;
		}
		return this.m_isInStrikeRange;
	}

	public override void OnBeginFire(bool _isContiueFire, bool _isAutoDetermineFire)
	{
		// An AI unit owned here picks a fresh random ammo each time firing starts.
		if (this.m_nv.isMine && this.m_unit.m_isAI)
		{
			this.m_chooseAmmoID = this.AIChooseRandomAmmo();
		}
		this.m_isAutoDetermineFire = _isAutoDetermineFire;
		this.m_isContiueFire = _isContiueFire;
		// Clearing m_cannotFire lets the out-of-ammo hint show again on the next ready check.
		this.m_cannotFire = false;
		this.m_isHoldFire = false;
	}

	public override void OnEndFire()
	{
		this.m_isHoldFire = true;
	}

	protected override void OnWeaponReady()
	{
		if (this.m_isLockWpn)
		{
			return;
		}
		if (this.m_isHoldFire)
		{
			return;
		}
		if (this.m_chooseAmmoID != -1)
		{
			this.m_curAmmoID = this.m_chooseAmmoID;
			KAmmoInfo kAmmoInfo = this.m_ammoList[this.m_curAmmoID];
			// There is too little ammo for a full burst. The hint appears only for the local
			// player, and only on the first failed check after m_cannotFire was cleared.
			if (kAmmoInfo.m_ammoCnt.EncryptVar < kAmmoInfo.m_burstCnt)
			{
				if (this.m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
				{
					if (!this.m_cannotFire)
					{
						this.m_unit.m_uiHeadInfo.HintOutOfAmmo();
					}
				}
				if (this.m_nv.isMine)
				{
					if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
					{
						KGameManager.Get().m_combatState.OnChangeWeapon();
					}
				}
				this.m_cannotFire = true;
			}
			else
			{
				this.m_cannotFire = false;
			}
			if (this.m_cannotFire)
			{
				return;
			}
			if (this.m_targetInfo.m_targetGO != null)
			{
				// Ammo target type and unit type are compared as bit flags. Without a shared bit
				// the weapon stays ready and does not trigger.
				int ammoTargetType = (int)this.m_ammoList[this.m_curAmmoID].m_eTargetType;
				int eUnitType = (int)this.m_targetInfo.m_uc.m_unit.m_eUnitType;
				if ((ammoTargetType & eUnitType) == 0)
				{
					return;
				}
			}
			this.m_eWpnState = KWeapon.EWeaponState.eTrigger;
		}
	}

	protected override void OnWeaponTrigger()
	{
		if (this.m_isAutoDetermineFire)
		{
			// If the target is lost while firing automatically, the weapon drops back to ready and
			// holds fire.
			if (this.m_targetInfo.m_targetGO == null)
			{
				this.m_eWpnState = KWeapon.EWeaponState.eReady;
				this.OnEndFire();
				return;
			}
			// High-trajectory ammo fires without waiting for the launcher to face the target.
			// Other ammo waits until the target is within the tolerance angle.
			if (this.m_ammoList[this.m_curAmmoID].m_useHighTrajectory)
			{
				this.Trigger();
			}
			else if (this.IsInTolerateTriggerAngle())
			{
				this.Trigger();
			}
		}
		else
		{
			this.Trigger();
		}
	}

	protected override bool IsInTolerateTriggerAngle()
	{
		Vector3 toTarget = this.m_targetInfo.m_uc.GetAimPos() - this.m_mainLaunchTrans.position;
		// Unsigned angle between the launcher's forward axis and the aim point. It must be
		// strictly below m_tolerateFireAngle.
		float angle = Vector3.Angle(this.m_mainLaunchTrans.forward, toTarget);
		return angle < this.m_tolerateFireAngle;
	}

	protected override void Trigger()
	{
		this.m_eWpnState = KWeapon.EWeaponState.eFire;
		this.m_nv.RPC("SyncTrigger", RPCMode.Others, new object[]
		{
			this.m_curAmmoID
		});
		KMuzzleFlash[] muzzleFlashList = this.m_muzzleFlashList;
		for (int i = 0; i != muzzleFlashList.Length; i++)
		{
			KMuzzleFlash kMuzzleFlash = muzzleFlashList[i];
			kMuzzleFlash.OnBeginEffect();
		}
	}

	[RPC]
	private void SyncTrigger(int _curAmmoIdx)
	{
		// Rejects an ammo index that does not fit this instance's ammo list.
		if (_curAmmoIdx < 0 || _curAmmoIdx >= this.m_ammoList.Length)
		{
			return;
		}
		this.m_eWpnState = KWeapon.EWeaponState.eFire;
		this.m_curAmmoID = _curAmmoIdx;
		KMuzzleFlash[] muzzleFlashList = this.m_muzzleFlashList;
		for (int i = 0; i != muzzleFlashList.Length; i++)
		{
			KMuzzleFlash kMuzzleFlash = muzzleFlashList[i];
			kMuzzleFlash.OnBeginEffect();
		}
	}

	protected override void OnWeaponFire()
	{
		// Spins the barrel while firing, at m_barrelRotSpd degrees per second around its local
		// forward axis.
		if (this.m_barrelRotSpd != 0f)
		{
			this.m_selfTrans.RotateAroundLocal(Vector3.forward, this.m_barrelRotSpd * Time.deltaTime);
		}
		KAmmoInfo kAmmoInfo = this.m_ammoList[this.m_curAmmoID];
		if (kAmmoInfo.m_syncAmmo)
		{
			if (this.m_nv.isMine)
			{
				// The first shot of a burst fires at once and later shots wait on the burst timer.
				// With m_burstCnt 3, shots go out at indices 0, 1 and 2, then the index resets and
				// the weapon reloads.
				if (kAmmoInfo.m_curBurstIdx != 0 && !kAmmoInfo.m_burstTimer.Update())
				{
					return;
				}
				// Only the owner launches synced ammo. Other peers receive the shot through the
				// LaunchSingleAmmo RPC.
				this.LaunchSyncAmmo();
				kAmmoInfo.m_curBurstIdx++;
				if (kAmmoInfo.m_curBurstIdx == kAmmoInfo.m_burstCnt)
				{
					kAmmoInfo.m_curBurstIdx = 0;
					this.m_eWpnState = KWeapon.EWeaponState.eReload;
					// Only the local player's ammo use is recorded in the user database and shown
					// in the GUI. An AI unit owned here just lowers its count.
					if (this.m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
					{
						KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmo(kAmmoInfo.m_ammo.m_prefabGO.name);
						if (ammo != null)
						{
							ammo.AddConsume(kAmmoInfo.m_burstCnt);
						}
						kAmmoInfo.m_ammoCnt.EncryptVar -= kAmmoInfo.m_burstCnt;
						KGameManager.GetGuiCombatUser().UpdateAmmoCount();
						KGameManager.GetGuiCombatUser().m_guiReload.OnShowUIReloadProgress();
					}
					else if (this.m_nv.isMine && this.m_unit.m_isAI)
					{
						kAmmoInfo.m_ammoCnt.EncryptVar -= kAmmoInfo.m_burstCnt;
					}
					KMuzzleFlash[] muzzleFlashList = this.m_muzzleFlashList;
					for (int i = 0; i != muzzleFlashList.Length; i++)
					{
						KMuzzleFlash kMuzzleFlash = muzzleFlashList[i];
						kMuzzleFlash.OnEndEffect();
					}
					// Ammo flagged m_canSuicide hands itself to the health component once its
					// burst is done.
					if (kAmmoInfo.m_canSuicide)
					{
						this.m_unit.m_healthCpt.OnSuicide(kAmmoInfo);
					}
				}
			}
		}
		else
		{
			// Unsynced ammo has no ownership check, so every instance in the fire state launches
			// its own shots with its own scatter.
			if (kAmmoInfo.m_curBurstIdx != 0 && !kAmmoInfo.m_burstTimer.Update())
			{
				return;
			}
			this.LaunchAsyncAmmo();
			kAmmoInfo.m_curBurstIdx++;
			if (kAmmoInfo.m_curBurstIdx == kAmmoInfo.m_burstCnt)
			{
				kAmmoInfo.m_curBurstIdx = 0;
				this.m_eWpnState = KWeapon.EWeaponState.eReload;
				if (this.m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
				{
					KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmo(kAmmoInfo.m_ammo.m_prefabGO.name);
					if (ammo != null)
					{
						ammo.AddConsume(kAmmoInfo.m_burstCnt);
					}
					kAmmoInfo.m_ammoCnt.EncryptVar -= kAmmoInfo.m_burstCnt;
					KGameManager.GetGuiCombatUser().UpdateAmmoCount();
					KGameManager.GetGuiCombatUser().m_guiReload.OnShowUIReloadProgress();
				}
				else if (this.m_nv.isMine && this.m_unit.m_isAI)
				{
					kAmmoInfo.m_ammoCnt.EncryptVar -= kAmmoInfo.m_burstCnt;
				}
				KMuzzleFlash[] muzzleFlashList = this.m_muzzleFlashList;
				for (int i = 0; i != muzzleFlashList.Length; i++)
				{
					KMuzzleFlash kMuzzleFlash = muzzleFlashList[i];
					kMuzzleFlash.OnEndEffect();
				}
			}
		}
	}

	protected override void OnWeaponReload()
	{
		// Once the reload timer elapses, the weapon returns to ready. An AI owner first rerolls
		// its ammo.
		if (this.m_reloadTimer.Update())
		{
			if (this.m_nv.isMine && this.m_unit.m_isAI)
			{
				this.m_chooseAmmoID = this.AIChooseRandomAmmo();
			}
			if (this.m_unit.m_pi == KGameManager.Get().m_combatState.m_localPI)
			{
				// The local player's auto-fire setting decides whether firing continues on its own
				// after each reload.
				if (KGameManager.GetGuiPlayerSetting().m_useAutoFire)
				{
					this.m_isContiueFire = true;
					this.m_isAutoDetermineFire = true;
					if (this.m_nv.isMine)
					{
						if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
						{
							KGameManager.Get().m_combatState.OnChangeWeapon();
						}
					}
				}
				else
				{
					this.m_isContiueFire = false;
					this.m_isAutoDetermineFire = false;
				}
			}
			// Without continuous fire the weapon holds, so OnWeaponReady waits for the next
			// OnBeginFire.
			if (!this.m_isContiueFire)
			{
				this.OnEndFire();
			}
			this.m_eWpnState = KWeapon.EWeaponState.eReady;
		}
	}

	private int AIChooseRandomAmmo()
	{
		// Returns -1 when there is no target, when the unit type is neither surface nor sky, or
		// when the matching list is empty. A -1 choice makes OnWeaponReady do nothing. The
		// returned m_ammoIdx values come from GenerateWeaponTargetType.
		int result = -1;
		if (this.m_targetInfo.m_targetGO != null)
		{
			switch (this.m_targetInfo.m_uc.m_unit.m_eUnitType)
			{
			case EUnitType.eSurfaceUnit:
				if (this.m_surfaceTargetAmmoList.Count == 0)
				{
					return -1;
				}
				result = this.m_surfaceTargetAmmoList[UnityEngine.Random.Range(0, this.m_surfaceTargetAmmoList.Count)].m_ammoIdx;
				break;
			case EUnitType.eSkyUnit:
				if (this.m_skyTargetAmmoList.Count == 0)
				{
					return -1;
				}
				result = this.m_skyTargetAmmoList[UnityEngine.Random.Range(0, this.m_skyTargetAmmoList.Count)].m_ammoIdx;
				break;
			}
		}
		return result;
	}

	private Vector3 GenerateLaunchDir()
	{
		KAmmoInfo kAmmoInfo = this.m_ammoList[this.m_curAmmoID];
		// Picks the launch transform for this shot before reading it.
		kAmmoInfo.m_ammo.SelectTransform();
		Transform selectTransform = kAmmoInfo.m_ammo.GetSelectTransform();
		Vector3 launchDir = selectTransform.forward;
		if (this.m_targetInfo.m_targetGO != null)
		{
			// With a target, the shot aims straight at its aim point when the ammo uses an aim
			// line or is not NLOS. NLOS ammo without an aim line keeps the transform's forward
			// direction.
			if (kAmmoInfo.m_useAimLineTrans)
			{
				launchDir = this.m_targetInfo.m_uc.GetAimPos() - selectTransform.position;
			}
			if (!kAmmoInfo.m_isNLOS)
			{
				launchDir = this.m_targetInfo.m_uc.GetAimPos() - selectTransform.position;
			}
		}
		if (kAmmoInfo.m_scatterCoef != 0f)
		{
			if (this.m_targetInfo.m_targetGO == null)
			{
				launchDir = KAuxLib.GetScatterDir(selectTransform.position, launchDir, kAmmoInfo.m_scatterCoef);
			}
			else if (this.m_targetInfo.m_uc.m_unit.m_eUnitType == EUnitType.eSkyUnit)
			{
				launchDir = KAuxLib.GetScatterDir(selectTransform.position, launchDir, kAmmoInfo.m_scatterCoef * kAmmoInfo.m_targetSkyUnitScatterRatio);
			}
			else
			{
				launchDir = KAuxLib.GetScatterDir(selectTransform.position, launchDir, kAmmoInfo.m_scatterCoef);
			}
		}
		// Normalized because LaunchSingleAmmo multiplies it by a distance offset and builds a
		// rotation from it.
		launchDir.Normalize();
		return launchDir;
	}

	protected void LaunchSyncAmmo()
	{
		// The direction is computed once so the local shot and the remote shots share it.
		Vector3 scatterDir = this.GenerateLaunchDir();
		this.LaunchSingleAmmo(scatterDir);
		this.m_nv.RPC("LaunchSingleAmmo", RPCMode.Others, new object[]
		{
			scatterDir
		});
	}

	[RPC]
	protected void LaunchSingleAmmo(Vector3 _scatterDir)
	{
		KAmmoInfo kAmmoInfo = this.m_ammoList[this.m_curAmmoID];
		// Uses whichever transform was last selected on this instance. This method does not select
		// one itself.
		Transform selectTransform = kAmmoInfo.m_ammo.GetSelectTransform();
		Vector3 launchPos = selectTransform.position;
		if (kAmmoInfo.m_offsetZFromLaunchTrans != 0f)
		{
			// Moves the spawn point forward along the shot direction by the ammo's offset.
			launchPos += _scatterDir * kAmmoInfo.m_offsetZFromLaunchTrans;
		}
		Quaternion q = Quaternion.LookRotation(_scatterDir);
		this.m_curLaunchAmmo = (UnityEngine.Object.Instantiate(kAmmoInfo.m_ammo.m_prefabGO, launchPos, q) as GameObject);
		KProjectile projectile = this.m_curLaunchAmmo.GetComponent<KProjectile>();
		if (this.m_targetInfo.m_targetGO != null)
		{
			projectile.m_targetTrans = this.m_targetInfo.m_uc.transform;
		}
		// Ownership and the shooter's identity, layer and damage travel with the projectile's hit
		// info.
		projectile.m_isOwner = this.m_nv.isMine;
		projectile.m_hitInfo.m_isOwner = projectile.m_isOwner;
		projectile.m_hitInfo.m_wpnUserPI = this.m_unit.m_pi;
		projectile.m_hitInfo.m_wpnUserLayer = this.m_unit.gameObject.layer;
		projectile.m_hitInfo.m_decHealth = kAmmoInfo.m_decHealth;
		projectile.SetEjectSpeed(kAmmoInfo.m_ejectSpd);
		projectile.IgnoreCollider(this.m_ignoreColliders);
		projectile.m_launchTrans = selectTransform;
		if (kAmmoInfo.m_recoil != null)
		{
			kAmmoInfo.m_recoil.AddRecoil();
		}
		foreach (KInstantiateInfo kInstantiateInfo in kAmmoInfo.m_fireEffectList)
		{
			kInstantiateInfo.SelectTransform();
			UnityEngine.Object.Instantiate(kInstantiateInfo.m_prefabGO, kInstantiateInfo.GetSelectTransform().position, kInstantiateInfo.GetSelectTransform().rotation);
		}
		if (kAmmoInfo.m_sndLaunch != null)
		{
			kAmmoInfo.m_sndLaunch.PlayOneShot(kAmmoInfo.m_sndLaunch.clip, KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
		}
		// Called on every launch, on each instance that spawns a projectile.
		this.m_unit.ShutdownStealth();
	}

	protected void LaunchAsyncAmmo()
	{
		Vector3 scatterDir = this.GenerateLaunchDir();
		this.LaunchSingleAmmo(scatterDir);
	}

	public override ETargetType GetFirstAmmoTargetType()
	{
		// Reads entry 0 without checking, so it needs a non-empty list.
		return this.m_ammoList[0].m_eTargetType;
	}

	public override bool SelectNextAmmo()
	{
		// Cycles through the ammo and returns false on wrapping. With 3 ammo: 0→1 true, 1→2 true,
		// 2→0 false.
		this.m_chooseAmmoID++;
		if (this.m_chooseAmmoID == this.m_ammoList.Length)
		{
			this.m_chooseAmmoID = 0;
			this.m_curAmmoID = this.m_chooseAmmoID;
			return false;
		}
		this.m_curAmmoID = this.m_chooseAmmoID;
		return true;
	}

	public override void UpdateTargetType()
	{
		if (this.m_unit.m_detectCpt != null)
		{
			// Uses the chosen ammo, not the one currently firing.
			this.m_unit.m_detectCpt.ChangeTargetType(this.m_ammoList[this.m_chooseAmmoID].m_eTargetType);
		}
	}

	public KAmmoInfo GetCurrentAmmoInfo()
	{
		if (this.m_ammoList.Length == 0)
		{
			return null;
		}
		return this.m_ammoList[this.m_curAmmoID];
	}

	public override string GetCurrentAmmoName()
	{
		if (this.m_ammoList.Length == 0)
		{
			return string.Empty;
		}
		return this.m_ammoList[this.m_curAmmoID].m_ammo.m_prefabGO.name;
	}

	public override string GetCurrentAmmoTypeName()
	{
		if (this.m_ammoList.Length == 0)
		{
			return string.Empty;
		}
		return this.m_ammoList[this.m_curAmmoID].m_ammo.m_prefabGO.name;
	}

	public override int GetCurrentAmmoCount()
	{
		if (this.m_ammoList.Length == 0)
		{
			return 0;
		}
		return this.m_ammoList[this.m_curAmmoID].m_ammoCnt.EncryptVar;
	}

	public override KTimer GetCurrentAmmoReloadInterval()
	{
		return this.m_reloadTimer;
	}

	public override int GenerateWeaponTargetType()
	{
		int targetType = 0;
		// Also stamps each ammo with its index. Only ammo with a nonzero count adds its target
		// bits. Ammo that hits both surface and sky goes into both lists, which are appended to
		// and not cleared.
		for (int i = 0; i != this.m_ammoList.Length; i++)
		{
			KAmmoInfo kAmmoInfo = this.m_ammoList[i];
			kAmmoInfo.m_ammoIdx = i;
			if (kAmmoInfo.m_ammoCnt.EncryptVar != 0)
			{
				targetType |= (int)kAmmoInfo.m_eTargetType;
				if (((int)ETargetType.eTargetSurface & (int)kAmmoInfo.m_eTargetType) != 0)
				{
					this.m_surfaceTargetAmmoList.Add(kAmmoInfo);
				}
				if (((int)ETargetType.eTargetSky & (int)kAmmoInfo.m_eTargetType) != 0)
				{
					this.m_skyTargetAmmoList.Add(kAmmoInfo);
				}
			}
		}
		return targetType;
	}

	public override void AddAmmo(string _ammoName, int _count)
	{
		for (int i = 0; i != this.m_ammoList.Length; i++)
		{
			KAmmoInfo kAmmoInfo = this.m_ammoList[i];
			// Adds the count to the first ammo whose prefab name matches. Unknown names change
			// nothing.
			if (kAmmoInfo.m_ammo.m_prefabGO.name == _ammoName)
			{
				kAmmoInfo.m_ammoCnt.EncryptVar += _count;
				break;
			}
		}
	}
}
