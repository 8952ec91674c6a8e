/*
 * At Start, creates one AI player on faction 0 for each entry of m_rankFac0List and one on faction
 * 1 for each entry of m_rankFac1List, and preorders an AI-chosen unit for each.
 */
using UnityEngine;

public class KTutorialCreateUnits : MonoBehaviour
{
	public string[] m_rankFac0List;
	public string[] m_rankFac1List;

	void Start()
	{
		for(int i=0; i!=this.m_rankFac0List.Length; ++i)
		{
			KPlayerInfo pi = KGameManager.Get().m_combatState.CreateAIPlayerInfo(0, "PVT");
			KDBUnit unit = KGameManager.Get().m_combatState.ChooseUnitByAI(pi);
			pi.SetPreorderUnit(unit);
		}
		for(int i=0; i!=this.m_rankFac1List.Length; ++i)
		{
			KPlayerInfo pi = KGameManager.Get().m_combatState.CreateAIPlayerInfo(1, "PVT");
			KDBUnit unit = KGameManager.Get().m_combatState.ChooseUnitByAI(pi);
			pi.SetPreorderUnit(unit);
		}
	}
}
