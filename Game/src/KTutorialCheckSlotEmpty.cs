/*
 * On enable, goes on through m_nextGO only when the named unit's first slot is empty and the
 * required technology exists in state eAlreadyResearch. In any other case it jumps to
 * m_jumpNextStep, and either way it then deactivates itself.
 */
using UnityEngine;

public class KTutorialCheckSlotEmpty : MonoBehaviour
{
	public string m_unitName;
	public string m_requireTech;
	public KGuiTutorialPanel m_gtp;
	public KMsgGO m_nextGO;
	public string m_jumpNextStep;
	
	void OnEnable()
	{
		KDBUnit unit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_unitName);
		KDBTechnology taken = unit.m_slots[0];
		KDBTechnology req = KGameManager.Get().m_dbUserInfo.GetTechnology(this.m_requireTech);
		if (taken == null && req != null && req.m_eResearchState == KDBTechnology.EResearchState.eAlreadyResearch)
		{
			this.m_nextGO.SendMsg();
		}
		else
		{
			this.m_gtp.ShowTutorial(this.m_jumpNextStep);
		}
		this.gameObject.SetActive(false);
	}
}
