/*
 * When enabled, ends the tutorial with step "-1" if Refinery, HEFactory and PowerLab are all out
 * of the idle state; otherwise it moves the panel on to m_nextStep.
 */
using UnityEngine;

public class KCanSkipConstructTutorial : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;
	public string m_nextStep;
	public string m_allSkipStep = "-1";

	void OnEnable()
	{
		KDBUserInfo userDB = KGameManager.Get().m_dbUserInfo;
		if (userDB.GetBuilding("Refinery").m_eState != KDBBuilding.EState.eIdle
			&& userDB.GetBuilding("HEFactory").m_eState != KDBBuilding.EState.eIdle
			&& userDB.GetBuilding("PowerLab").m_eState != KDBBuilding.EState.eIdle)
		{
			this.m_gtp.ShowTutorial("-1");
		}
		else
		{
			this.m_gtp.ShowTutorial(this.m_nextStep);
		}
	}
}
