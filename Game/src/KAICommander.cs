/*
 * Runs one AI faction's commander. Start wraps every resource building under m_rbsGrp in a
 * KCmdRBInfo slot, and Update drives two timed loops. In the friend cooperation and challenge
 * modes, every 30 s it sums the production bonus of buildings held by non-local factions, scales
 * that by the size of the opposing team, and credits it to each AI player. Every 5 s it first
 * clears finished capture and assault records for units whose network view is not local. It then
 * hands at most one idle registered unit a capture or assault task, which it sends as a message to
 * the unit's GameObject. RegisterUnit and UnRegisterUnit keep m_units in step with the units that
 * exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KCmdRBInfo
{
	/// <summary>
	/// The building this slot tracks; Start fills it and it does not change afterwards.
	/// </summary>
	public KResourceBuilding m_rb;
	/// <summary>
	/// The unit currently sent to capture this building, or null. AssignCaptureTask skips slots
	/// where this is set, so each building has at most one capturer at a time.
	/// </summary>
	public KUnit m_assignUnit;
}

[Serializable]
public class KCmdUnitInfo
{
	public KUnit m_unit;
	/// <summary>
	/// Update gives tasks only to units in eUnAssign, which is also the default value of a new
	/// KCmdUnitInfo.
	/// </summary>
	public enum ETaskType
	{
		eUnAssign,
		eCapture,
		eDefend,
		eAssult,
		ePatrol,
	}
	public ETaskType m_eTaskType;
	/// <summary>
	/// Starts false. The first assault therefore goes to a random building's capture point, and
	/// this flag is then set so every later assault targets the enemy base.
	/// </summary>
	public bool m_assignGuardRes;
}

/// <summary>
/// Kept only for units whose network view is not mine; Update polls these records to notice when
/// the capture has finished.
/// </summary>
[Serializable]
public class KCaptureInfo
{
	public KCmdRBInfo m_rbi;
	public KCmdUnitInfo m_ui;
}

/// <summary>
/// Same as KCaptureInfo for assaults; Update treats the assault as finished once the unit's
/// navigation stops.
/// </summary>
[Serializable]
public class KAssaultInfo
{
	public Vector3 m_destPos;
	public KCmdUnitInfo m_ui;
}

public class KAICommander : MonoBehaviour
{
	/// <summary>
	/// KAICommanderGroup.Awake sets this to the commander's array index. Update uses it to pick
	/// which opposing team size scales income.
	/// </summary>
	public int m_facID = -1;

	public GameObject m_rbsGrp;
	private KCmdRBInfo[] m_cris;
	public List<KCmdUnitInfo> m_units = new List<KCmdUnitInfo>();

	public Transform m_ownBaseTrans;
	public Transform m_enemyBaseTrans;

	/// <summary>
	/// Drives both the cleanup of records and task assignment.
	/// </summary>
	public KTimer m_updateTimer = new KTimer(5.0f);

	public List<KPlayerInfo> m_aiMobilePI = new List<KPlayerInfo>();
	/// <summary>
	/// The income tick interval; m_addMoney holds the last amount paid per AI player.
	/// </summary>
	private KTimer m_addMoneyTimer = new KTimer(30.0f);
	public int m_addMoney = 0;

	public List<KCaptureInfo> m_clientCI = new List<KCaptureInfo>();
    public List<KAssaultInfo> m_clientAI = new List<KAssaultInfo>();

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Inactive children are not returned here, so only active buildings get slots.
		KResourceBuilding[] arrRB = m_rbsGrp.GetComponentsInChildren<KResourceBuilding>();
		m_cris = new KCmdRBInfo[arrRB.Length];

		for (int i = 0; i != m_cris.Length; ++i)
		{
			KCmdRBInfo cri = new KCmdRBInfo();
			cri.m_rb = arrRB[i];
			cri.m_assignUnit = null;
			m_cris[i] = cri;
		}
	}

	/// <summary>
	/// Predicate for RemoveAll. Update first nulls out finished entries, then removes them all at
	/// once, so indices do not shift inside the loop.
	/// </summary>
	static bool IsNullCaptureInfo(KCaptureInfo _ci)
	{
		if (_ci == null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	static bool IsNullAssaultInfo(KAssaultInfo _ai)
	{
		if (_ai == null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	// Update is called once per frame
	void Update()
	{
		KCombatState combatState = KGameManager.Get().m_combatState;
		if (combatState.m_ePlayMode == KCombatState.EPlayMode.eFriendCooperationMode || combatState.m_ePlayMode == KCombatState.EPlayMode.eFriendChallengeMode)
		{
			if (m_addMoneyTimer.Update())
			{
				m_addMoney = 0;
				for (int i = 0; i != m_cris.Length; ++i)
				{
					KResourceBuilding rb = m_cris[i].m_rb;
					// A layer of -1 means the building is unowned. Buildings held by the local
					// player's faction layer add nothing.
					if (rb.m_ownFacLayer != -1 && rb.m_ownFacLayer != combatState.m_localPI.m_facLayer)
					{
						m_addMoney += rb.m_productionBonus;
					}
				}

				// A faction-0 commander reads fac1's team size and a faction-1 commander reads
				// fac0's. For example, bonuses of 30 and 20 with an opposing team of 5 give a
				// divisor of 2, so each AI player gets 25. A team under 4 leaves the divisor at 0
				// and pays nothing.
				int incomeDivisor = 0;
				if (m_facID == 0)
				{
					if (combatState.m_fac1TeamSize >= 7)
					{
						incomeDivisor = 1;
					}
					else if (combatState.m_fac1TeamSize >= 5)
					{
						incomeDivisor = 2;
					}
					else if (combatState.m_fac1TeamSize >= 4)
					{
						incomeDivisor = 4;
					}
				}
				else if (m_facID == 1)
				{
					if (combatState.m_fac0TeamSize >= 7)
					{
						incomeDivisor = 1;
					}
					else if (combatState.m_fac0TeamSize >= 5)
					{
						incomeDivisor = 2;
					}
					else if (combatState.m_fac0TeamSize >= 4)
					{
						incomeDivisor = 4;
					}
				}
				if (incomeDivisor == 0)
				{
					m_addMoney = 0;
				}
				else
				{
					m_addMoney /= incomeDivisor;
				}
				
				for (int i = 0; i != m_aiMobilePI.Count; ++i)
				{
					m_aiMobilePI[i].m_money.EncryptVar += m_addMoney;
				}
			}
		}

		if (m_updateTimer.Update())
		{
			for (int i = 0; i != m_clientCI.Count; ++i)
			{
				KCaptureInfo ci = m_clientCI[i];
				// The capture is done once the building's owner layer matches the unit's layer.
				// This frees both the building slot and the unit for a new task.
				if (ci.m_rbi.m_rb.m_ownFacLayer == ci.m_ui.m_unit.gameObject.layer)
				{
					ci.m_rbi.m_assignUnit = null;
					ci.m_ui.m_eTaskType = KCmdUnitInfo.ETaskType.eUnAssign;
					m_clientCI[i] = null;
				}
			}
			m_clientCI.RemoveAll(IsNullCaptureInfo);

			for (int i = 0; i != m_clientAI.Count; ++i)
			{
				KAssaultInfo ai = m_clientAI[i];
				// Integer division drops any remainder, so a small total can round down to 0.
				if (ai.m_ui.m_unit.m_navCpt.IsStop())
				{
					ai.m_ui.m_eTaskType = KCmdUnitInfo.ETaskType.eUnAssign;
					m_clientAI[i] = null;
				}
			}
            m_clientAI.RemoveAll(IsNullAssaultInfo);

			for (int i = 0; i != m_units.Count; ++i)
			{
				KCmdUnitInfo cui = m_units[i];
				// Any assignment returns out of Update, so each 5 s tick assigns at most one unit.
				// Surface units try capture first and fall back to assault.
				if (cui.m_eTaskType == KCmdUnitInfo.ETaskType.eUnAssign)
				{
					switch (cui.m_unit.m_eUnitType)
					{
					case EUnitType.eSurfaceUnit:
						// first, check whether there's capture required resource building.
						if (AssignCaptureTask(cui))
						{
							return;
						}

						if (AssignAssultTask(cui))
						{
							return;
						}
						break;
					case EUnitType.eSkyUnit:
						if (AssignAssultTask(cui))
						{
							return;
						}
						break;
					// Underwater units never receive a task.
					case EUnitType.eUnderWaterUnit:
						break;
					}
				}
			}
		}
	}

	public void RegisterUnit(KUnit _unit)
	{
		KCmdUnitInfo cui = new KCmdUnitInfo();
		cui.m_unit = _unit;
		m_units.Add(cui);
	}

	/// <summary>
	/// Only the first matching entry in each list is removed. For non-local units, their pending
	/// capture and assault records are dropped too, so Update never polls a removed unit.
	/// </summary>
	public void UnRegisterUnit(KUnit _unit)
	{
		KCmdUnitInfo deleteCUInfo = null;
		for (int i = 0; i != m_units.Count; ++i)
		{
			if (m_units[i].m_unit == _unit)
			{
				deleteCUInfo = m_units[i];
				break;
			}
		}

		if (deleteCUInfo != null)
		{
			m_units.Remove(deleteCUInfo);
		}

		if (!_unit.m_nv.isMine)
		{
			KCaptureInfo deleteCI = null;
			for (int i = 0; i != m_clientCI.Count; ++i)
			{
				if (m_clientCI[i].m_ui.m_unit == _unit)
				{
					deleteCI = m_clientCI[i];
					break;
				}
			}
			if (deleteCI != null)
			{
				m_clientCI.Remove(deleteCI);
			}

			KAssaultInfo deleteAI = null;
			for (int i = 0; i != m_clientAI.Count; ++i)
			{
				if (m_clientAI[i].m_ui.m_unit == _unit)
				{
					deleteAI = m_clientAI[i];
					break;
				}
			}
			if (deleteAI != null)
			{
				m_clientAI.Remove(deleteAI);
			}
		}
	}

	/// <summary>
	/// Returns the first unit in eUnAssign, or null when every unit is busy or none are registered.
	/// </summary>
	public KCmdUnitInfo GetIdleUnit()
	{
		for (int i = 0; i != m_units.Count; ++i)
		{
			KCmdUnitInfo cui = m_units[i];
			if (cui.m_eTaskType == KCmdUnitInfo.ETaskType.eUnAssign)
			{
				return cui;
			}
		}

		return null;
	}

	/// <summary>
	/// Picks the closest building, by squared distance, that is neither owned by this commander's
	/// layer nor already assigned. A path is computed only for a candidate closer than the current
	/// best, and the candidate is kept only if NavMesh.CalculatePath returns true.
	/// </summary>
	bool AssignCaptureTask(KCmdUnitInfo _cui)
	{
		KCmdRBInfo nearestCRI = null;
		float minDist = float.MaxValue;
		for(int i = 0; i != m_cris.Length; ++i)
		{
			KCmdRBInfo cri = m_cris[i];
			if(cri.m_rb.m_ownFacLayer == this.gameObject.layer)
			{
				continue;
			}

			if(cri.m_assignUnit != null)
			{
				continue;
			}

			Vector3 vecDist = (_cui.m_unit.m_selfTrans.position - cri.m_rb.m_captureTrans.position);
			float dist = vecDist.sqrMagnitude;
			if (dist < minDist)
			{
				NavMeshPath path = new NavMeshPath();
				if (NavMesh.CalculatePath(_cui.m_unit.m_selfTrans.position, cri.m_rb.m_captureTrans.position, 65535, path))
				{
					nearestCRI = cri;
					minDist = dist;
				}
			}
		}

		if (nearestCRI == null)
		{
			return false;
		}
		else
		{
			_cui.m_eTaskType = KCmdUnitInfo.ETaskType.eCapture;
			// The unit's own components react to OnTaskCapture; the message carries both the unit
			// info and the chosen building slot.
			KMsg2 msg = new KMsg2("OnTaskCapture", _cui, nearestCRI);
			msg.Emit(_cui.m_unit.gameObject);
			nearestCRI.m_assignUnit = _cui.m_unit;

			// Moving the unit to the end of the list lets other units come first in later scans.
			m_units.Remove(_cui);
			m_units.Add(_cui);

			// For units whose network view is not mine, a record lets Update detect completion and
			// release the building.
			if (!_cui.m_unit.m_nv.isMine)
			{
				KCaptureInfo ci = new KCaptureInfo();
				ci.m_rbi = nearestCRI;
				ci.m_ui = _cui;
				m_clientCI.Add(ci);
			}
			return true;
		}
	}

	/// <summary>
	/// Always assigns a task and returns true. The destination is a random building's capture point
	/// the first time, and the enemy base after that.
	/// </summary>
	bool AssignAssultTask(KCmdUnitInfo _cui)
	{
		Vector3 pos = m_enemyBaseTrans.position;
		if (!_cui.m_assignGuardRes)
		{
			// The int overload of Random.Range excludes its upper bound, so idx always falls
			// inside m_cris.
			int idx = UnityEngine.Random.Range(0, m_cris.Length);
			pos = m_cris[idx].m_rb.m_captureTrans.position;
			_cui.m_assignGuardRes = true;
		}
		_cui.m_eTaskType = KCmdUnitInfo.ETaskType.eAssult;
		KMsg2 msg = new KMsg2("OnTaskAssult", _cui, pos);
        msg.Emit(_cui.m_unit.gameObject);

		m_units.Remove(_cui);
		m_units.Add(_cui);

		if (!_cui.m_unit.m_nv.isMine)
		{
			KAssaultInfo ai = new KAssaultInfo();
			ai.m_destPos = pos;
			ai.m_ui = _cui;
			m_clientAI.Add(ai);
		}

		return true;
	}

	bool AssignDefendTask(KCmdUnitInfo _cui)
	{
		return false;
	}
}
