/*
 * On enable, jumps to m_jumpNextStep if the player already has a name, otherwise fires m_nextGO,
 * then deactivates itself.
 */
using UnityEngine;

public class KTutorialCheckAccountModify : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;
	public KMsgGO m_nextGO;
	public string m_jumpNextStep;

	void OnEnable()
	{
		if (KGameManager.Get().m_dbUserInfo.m_hasName)
			this.m_gtp.ShowTutorial(this.m_jumpNextStep);
		else
			this.m_nextGO.SendMsg();
		this.gameObject.SetActive(false);
	}
}
