/*
 * On enable, collects every unit of faction m_facID built from m_enemyPrefabName. Each frame it
 * checks them, and once none is alive it emits the next tutorial step and deactivates.
 */
using UnityEngine;
using System.Collections.Generic;

public class KTutorialCheckEnemyUnitDead : MonoBehaviour
{
	public string m_enemyPrefabName;
	public int m_facID;
	public string m_tutorialChannel;
	public string m_nextStepName;
	private List<KUnit> m_unitList = new List<KUnit>();

	void OnEnable()
	{
		KUnit[] units = GameObject.FindObjectsOfType(typeof(KUnit)) as KUnit[];
		for(int i=0; i!=units.Length; ++i)
		{
			if (units[i].m_pi.m_facID == this.m_facID && units[i].m_prefabName == this.m_enemyPrefabName)
			{
				this.m_unitList.Add(units[i]);
			}
		}
	}

	void Update()
	{
		bool isAllDead = true;
		for(int i=0; i!=this.m_unitList.Count; ++i)
		{
			// Destroyed units read as null and count as dead, so with no matching units the step
			// fires on the first Update.
			if (this.m_unitList[i] != null && this.m_unitList[i].m_eUnitState == KUnit.EUnitState.eAlive)
				isAllDead = false;
		}

		if (isAllDead)
		{
			KMsg1 msg = new KMsg1("ShowTutorial", this.m_nextStepName);
			msg.Emit(this.m_tutorialChannel, true);
			this.gameObject.SetActive(false);
		}
	}
}
