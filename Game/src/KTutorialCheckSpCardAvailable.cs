/*
 * On enable, jumps to m_jumpNextStep when m_freeSpNum is zero and otherwise fires m_nextActGO,
 * then deactivates itself.
 */
using UnityEngine;

public class KTutorialCheckSpCardAvailable : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;
	public KMsgGO m_nextActGO;
	public string m_jumpNextStep;
	
	void OnEnable()
	{
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		if (userInfo.m_freeSpNum == 0)
		{
			this.m_gtp.ShowTutorial(this.m_jumpNextStep);
		}
		else
		{
			this.m_nextActGO.SendMsg();
		}
		this.gameObject.SetActive(false);
	}
}
