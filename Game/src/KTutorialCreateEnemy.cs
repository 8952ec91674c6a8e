/*
 * On enable, creates an AI player on faction 1 with one unit named m_unitName, stops it from
 * buying units, and applies the configured health and detect range. On every frame that unit is
 * counting down to destruction, the next tutorial step is emitted.
 */
using UnityEngine;

public class KTutorialCreateEnemy : MonoBehaviour
{
	public string m_unitName;
	public float m_maxHealth = 100;
	public float m_detectRange = 50;
	private KPlayerInfo m_pi;
	private KUnit m_unit;
	public string m_tutorialChannel;
	public string m_nextStepName;

	void OnEnable()
	{
		// create enemy pi
		this.m_pi = KGameManager.Get().m_combatState.CreateAIPlayerInfo(1, "PVT");
		this.m_unit = KGameManager.Get().m_combatState.CreateAIUnit(this.m_pi, this.m_unitName, null);
		this.m_pi.m_canBuyUnit = false;
		// Current health is set along with max health so the unit starts full.
		this.m_unit.m_healthCpt.m_curHealth = this.m_maxHealth;
		this.m_unit.m_healthCpt.m_maxHealth = this.m_maxHealth;
		this.m_unit.m_detectCpt.ChangeDetectRange(this.m_detectRange);
	}

	void Update()
	{
		if (this.m_unit != null && this.m_unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
			msg.Emit(this.m_tutorialChannel, true);
		}
	}
}
