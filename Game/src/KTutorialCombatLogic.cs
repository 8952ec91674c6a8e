/*
 * Sets up and drives the scripted enemy in the combat tutorial through broadcast messages. Awake
 * subscribes three handlers and announces "CombatTutorialStart". "InitTutorialCombatLogic" then
 * sets unit health, records faction 1's defensive units and HQ, and makes them all unlockable. The
 * two "TurnOn" messages later re-enable locking on the cannons and on the HQ.
 * InitTutorialCombatLogic must run before either TurnOn handler, because both use the list and HQ
 * it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class KTutorialCombatLogic : MonoBehaviour
{
	public KUnit m_enemyHQ;
	public List<KUnit> m_enemyCannonList = new List<KUnit>();
	private KMsgHandler0 m_msgInitTutorialCombatLogic;
	private KMsgHandler0 m_msgTurnOnAllEnemyCannonLockFlag;
	private KMsgHandler0 m_msgTurnOnEnemyHQLockFlag;

	void Awake()
	{
		this.m_msgInitTutorialCombatLogic = new KMsgHandler0(this.InitTutorialCombatLogic);
		this.m_msgInitTutorialCombatLogic.SubscribeMsg("InitTutorialCombatLogic", -1);

		this.m_msgTurnOnAllEnemyCannonLockFlag = new KMsgHandler0(this.TurnOnAllEnemyCannonLockFlag);
		this.m_msgTurnOnAllEnemyCannonLockFlag.SubscribeMsg("TurnOnAllEnemyCannonLockFlag", -1);

		this.m_msgTurnOnEnemyHQLockFlag = new KMsgHandler0(this.TurnOnEnemyHQLockFlag);
		this.m_msgTurnOnEnemyHQLockFlag.SubscribeMsg("TurnOnEnemyHQLockFlag", -1);

		KMsg msg = new KMsg("CombatTutorialStart");
		msg.Emit(-1, true);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgInitTutorialCombatLogic);
		KMessageManager.UnSubscribeMsg(this.m_msgTurnOnAllEnemyCannonLockFlag);
		KMessageManager.UnSubscribeMsg(this.m_msgTurnOnEnemyHQLockFlag);
	}

	public void InitTutorialCombatLogic()
	{
		KGameManager.Get().m_combatState.m_localPI.m_canBuyUnit = false;

		// Faction 1 is handled as the enemy, and every other faction as the player's side.
		KUnit[] units = GameObject.FindObjectsOfType(typeof(KUnit)) as KUnit[];
		for(int i=0; i!=units.Length; ++i)
		{
			if (units[i].m_pi.m_facID == 1)
			{
				if (units[i].m_pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.eDefensiveUnit)
				{
					units[i].m_healthCpt.m_curHealth = 500;
					units[i].m_healthCpt.m_maxHealth = 500;
					this.m_enemyCannonList.Add(units[i]);
					// The explicit cast needs each defensive unit's first weapon to be a
					// KLauncherLOS and throws if it is not.
					KLauncherLOS launcher = (KLauncherLOS)units[i].m_fireCtlSysCpt.m_weaponList[0];
					// Only the first ammo type of that weapon gets zero scatter.
					launcher.m_ammoList[0].m_scatterCoef = 0;
				}
				if (units[i].m_pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.eHQUnit)
				{
					this.m_enemyHQ = units[i];
					units[i].m_healthCpt.m_curHealth = 1000;
					units[i].m_healthCpt.m_maxHealth = 1000;
				}
			}
			else
			{
				if (units[i].m_pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.eHQUnit)
				{
					// HQs outside faction 1 get 1,000,000 health, against 1000 for the faction 1
					// HQ.
					units[i].m_healthCpt.m_curHealth = 1000000;
					units[i].m_healthCpt.m_maxHealth = 1000000;
				}
			}
		}
		// This needs a faction 1 HQ to have been found above, because m_enemyHQ is used directly.
		this.TurnOffAllEnemyLockFlag();
	}

	public void TurnOffAllEnemyLockFlag()
	{
		for (int i=0; i!=this.m_enemyCannonList.Count; ++i)
		{
			this.m_enemyCannonList[i].m_detectCpt.SetAimColliderLockFlag(false);
		}
		
		// The HQ's lock flag lives on each KUnitCollider in its hierarchy, while cannons set
		// theirs through their detect component.
		KUnitCollider[] unitColliders = this.m_enemyHQ.GetComponentsInChildren<KUnitCollider>();
		for(int i=0; i!=unitColliders.Length; ++i)
		{
			unitColliders[i].m_canLock = false;
		}
	}

	public void TurnOnAllEnemyCannonLockFlag()
	{
		for (int i=0; i!=this.m_enemyCannonList.Count; ++i)
		{
			this.m_enemyCannonList[i].m_detectCpt.SetAimColliderLockFlag(true);
		}
	}

	public void TurnOnEnemyHQLockFlag()
	{
		KUnitCollider[] unitColliders = this.m_enemyHQ.GetComponentsInChildren<KUnitCollider>();
		for(int i=0; i!=unitColliders.Length; ++i)
		{
			unitColliders[i].m_canLock = true;
		}
	}
}
