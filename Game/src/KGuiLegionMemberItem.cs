/*
 * Fills one row of the legion member list with the name prefixed by its one-based position, the
 * rank icon, the localized post, the scores and the win and loss counts. Example: _idx 0 with name
 * "A" gives "[1] A".
 */
using UnityEngine;

public class KGuiLegionMemberItem : MonoBehaviour 
{
	public KDBLegionMember m_member;

	public UILabel			m_nameLabel;
	public UISprite			m_rankSprite;
	public UILabel 			m_militaryPostLabel;
	public UILabel 			m_combatScoreLabel;
	public UILabel 			m_denoteScoreLabel;
	public UILabel 			m_victoryLabel;
	public UILabel 			m_failureLabel;

	public UIButton			m_managerBtn;
	
	public void UpdateMemberItem(int _idx, KDBLegionMember _member)
	{
		m_member = _member;
		m_nameLabel.text = "[" + (_idx+1).ToString() + "] " + _member.m_name;
		m_rankSprite.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(_member.m_rank);
		m_militaryPostLabel.text = KLocalizeManager.GetLocalizeText(_member.m_eIdentity.ToString());
		m_combatScoreLabel.text = _member.m_score.ToString();
		m_denoteScoreLabel.text = _member.m_denote.ToString();
		m_victoryLabel.text = _member.m_victory.ToString();
		m_failureLabel.text = _member.m_failure.ToString();
		// The manage button depends on the viewing player's own identity, not on this row's
		// member, so every row gets the same state; it is enabled for any identity except
		// no-legion.
		if ((int)KGameManager.Get().m_dbUserInfo.m_myLegion.m_myself.m_eIdentity != (int)KDBLegionMember.EIdentity.eIdentity_NoLegion)
		{
			m_managerBtn.isEnabled = true;
		}
		else
		{
			m_managerBtn.isEnabled = false;
		}
	}
}
