/*
 * Shows a region's owner, name and guard slots, and switches between itself and a hire-AI panel.
 * Its message handlers are bound in OnInitMapInfoPanel, not in Awake, so that method must run
 * before the open, close and hire messages reach it; OnDestroy unbinds all three. If the player's
 * legion name equals the region's owner, each slot's hire button shows, the attack button hides
 * and the name turns green; otherwise the reverse happens and the name turns red.
 */
using UnityEngine;

public class KGuiLegionMapInfoPanel : MonoBehaviour 
{
	public GameObject 		m_hireAIPanel;

	public UILabel 			m_ownerLabel;
	public UILabel 			m_mapNameLabel;
	public GameObject		m_attackBtn;

	public KGuiGuardAIItem[]m_guiGuardAIList;

	/// <summary>
	/// Slot index from the last open-hire message.
	/// </summary>
	private int				m_curHireSlot;

	private KMsgHandler1<int>	m_msgOnOpenHireAIPanel;
	private KMsgHandler0		m_msgOnCloseHireAIPanel;
	private KMsgHandler2<int, int>	m_msgOnHireAI;
		
	public void OnInitMapInfoPanel()
	{
		m_msgOnOpenHireAIPanel = new KMsgHandler1<int>(OnOpenHireAIPanel);
		m_msgOnOpenHireAIPanel.SubscribeMsg("OnOpenHireAIPanel");
		
		m_msgOnCloseHireAIPanel = new KMsgHandler0(OnCloseHireAIPanel);
		m_msgOnCloseHireAIPanel.SubscribeMsg("OnCloseHireAIPanel");
		
		m_msgOnHireAI = new KMsgHandler2<int, int>(OnHireAI);
		m_msgOnHireAI.SubscribeMsg("OnHireAI");
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgOnOpenHireAIPanel);
		KMessageManager.UnSubscribeMsg(m_msgOnCloseHireAIPanel);
		KMessageManager.UnSubscribeMsg(m_msgOnHireAI);
	}

	public void OnOpenMapInfoPanel(KGuiRegionItem _guiRI)
	{
		gameObject.SetActive(true);

		m_ownerLabel.text = _guiRI.m_ower.text;
		m_mapNameLabel.text = _guiRI.m_regionName.text;
		KDBRegion dbRegion = _guiRI.m_dbRegion;
		KDBUserInfo myInfo = KGameManager.Get().m_dbUserInfo;
		if (myInfo.m_myLegion.m_name == dbRegion.m_ower)
		{
			for (int i = 0; i != m_guiGuardAIList.Length; ++i)
			{
				m_guiGuardAIList[i].m_hireAIBtn.gameObject.SetActive(true);
			}
			m_attackBtn.SetActive(false);
			m_mapNameLabel.color = Color.green;
		}
		else
		{
			for (int i = 0; i != m_guiGuardAIList.Length; ++i)
			{
				m_guiGuardAIList[i].m_hireAIBtn.gameObject.SetActive(false);
			}
			m_attackBtn.SetActive(true);
			m_mapNameLabel.color = Color.red;
		}
		// The region's guard rank array is read by slot index, so it needs at least as many
		// entries as there are guard slots.
		for (int i = 0; i != m_guiGuardAIList.Length; ++i)
		{
			m_guiGuardAIList[i].m_rankIcon.spriteName = myInfo.GetRankSpriteID(dbRegion.m_hireAIRank[i].m_rankLevel);
			m_guiGuardAIList[i].m_rankLabel.text = myInfo.GetRankLocalizeID(dbRegion.m_hireAIRank[i].m_rankLevel);
		}
	}
	
	public void OnCloseMapInfoPanel()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides this panel while the hire panel is up and remembers which slot it was opened for.
	/// </summary>
	void OnOpenHireAIPanel(int _slot)
	{
		gameObject.SetActive(false);
		m_hireAIPanel.SetActive(true);
		m_curHireSlot = _slot;
	}

	/// <summary>
	/// Restores this panel and hides the hire panel, reversing OnOpenHireAIPanel.
	/// </summary>
	void OnCloseHireAIPanel()
	{
		gameObject.SetActive(true);
		m_hireAIPanel.SetActive(false);
	}

	void OnHireAI(int _rankLevel, int _costGold)
	{
		KDBRank rank = KGameManager.Get().m_dbUserInfo.GetRank(_rankLevel);
	}
}
