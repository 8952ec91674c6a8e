/*
 * On enable, picks the next tutorial action from a building's state and an optional technology,
 * then deactivates itself. A building that is not idle jumps to m_jumpNextStep. An idle one goes
 * on through m_nextActGO when no technology is named or the named one is done researching, and
 * jumps otherwise.
 */
using UnityEngine;

public class KTutorialCheckBuildingState : MonoBehaviour
{
	public string m_buildingName;
	public string m_researchTech;
	public KGuiTutorialPanel m_gtp;
	public KMsgGO m_nextActGO;
	public string m_jumpNextStep;

	void OnEnable()
	{
		KDBBuilding building = KGameManager.Get().m_dbUserInfo.GetBuilding(this.m_buildingName);
		if (building.m_eState != KDBBuilding.EState.eIdle)
		{
			this.m_gtp.ShowTutorial(this.m_jumpNextStep);
			this.gameObject.SetActive(false);
			return;
		}

		if (this.m_researchTech == string.Empty)
		{
			this.m_nextActGO.SendMsg();
			this.gameObject.SetActive(false);
			return;
		}

		KDBTechnology tech = KGameManager.Get().m_dbUserInfo.GetTechnology(this.m_researchTech);
		if (tech.m_eResearchState == KDBTechnology.EResearchState.eDone)
		{
			this.m_nextActGO.SendMsg();
		}
		else
		{
			this.m_gtp.ShowTutorial(this.m_jumpNextStep);
		}
		this.gameObject.SetActive(false);
	}
}
