/*
 * Fills a management popup for one legion member: the name, the post localized by the identity
 * enum's name, and the rank icon. It keeps the member in m_dbMember and shows only the appoint
 * button for a member with the no-legion identity, and only the dismiss button for any other
 * identity.
 */
using UnityEngine;

public class KGuiLegionManagePanel : MonoBehaviour 
{
	private KDBLegionMember 	m_dbMember;

	public UISprite 			m_rankIcon;
	public UILabel				m_militaryPostLabel;
	public UILabel				m_nameLabel;

	public GameObject m_appointBtn;
	public GameObject m_dismissBtn;
	
	public void OnInitManagePanel(KDBLegionMember _dbMember)
	{
		m_dbMember = _dbMember;
		m_nameLabel.text = _dbMember.m_name;
		m_militaryPostLabel.text = KLocalizeManager.GetLocalizeText(_dbMember.m_eIdentity.ToString());
		m_rankIcon.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(_dbMember.m_rank);

		if (_dbMember.m_eIdentity == KDBLegionMember.EIdentity.eIdentity_NoLegion)
		{
			m_appointBtn.SetActive(true);
			m_dismissBtn.SetActive(false);
		}
		else
		{
			m_appointBtn.SetActive(false);
			m_dismissBtn.SetActive(true);
		}
	}	
	
	
	void OnAppointMember()
	{
	}
	
	void OnDismissMember()
	{
	}
}
