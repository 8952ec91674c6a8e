/*
 * On enable, shows m_upgradeStep if the entry state asks for the rank-upgrade UI and
 * m_notUpgradeStep otherwise, then deactivates itself.
 */
using UnityEngine;

public class KTutorialCheckRankUpgrade : MonoBehaviour
{
	public KGuiTutorialPanel m_gtp;
	public string m_upgradeStep;
	public string m_notUpgradeStep;

	void OnEnable()
	{
		if (KGameManager.Get().m_entryState.m_needShowUpgradeRankUI)
			this.m_gtp.ShowTutorial(this.m_upgradeStep);
		else
			this.m_gtp.ShowTutorial(this.m_notUpgradeStep);
		this.gameObject.SetActive(false);
	}
}
