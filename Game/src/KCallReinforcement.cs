/*
 * Spawns one AI unit per entry in m_callUnits when the component is enabled. Each unit gets its
 * own new AI player, built from the entry's faction and the name of its rank, and takes its health
 * and detection range from the entry.
 */
using UnityEngine;

[System.Serializable]
public class KCallUnit
{
	public int m_facID;
	public int m_rankLevel;
	public string m_unitName;
	public float m_maxHealth = 100f;
	public float m_detectRange = 50f;
}

public class KCallReinforcement : MonoBehaviour
{
	public KCallUnit[] m_callUnits;

	void OnEnable()
	{
		for (int i = 0; i != this.m_callUnits.Length; i++)
		{
			KCallUnit units = this.m_callUnits[i];
			KPlayerInfo pi = KGameManager.Get().m_combatState.CreateAIPlayerInfo(units.m_facID, KGameManager.Get().m_dbUserInfo.GetRank(units.m_rankLevel).m_rankName);
			KUnit unit = KGameManager.Get().m_combatState.CreateAIUnit(pi, units.m_unitName, null);
			pi.m_canBuyUnit = false;
			// Current and maximum health are both set from m_maxHealth, so each unit starts at
			// full health.
			unit.m_healthCpt.m_curHealth = units.m_maxHealth;
			unit.m_healthCpt.m_maxHealth = units.m_maxHealth;
			unit.m_detectCpt.ChangeDetectRange(units.m_detectRange);
		}
	}
}
