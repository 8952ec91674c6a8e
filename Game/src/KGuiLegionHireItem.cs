/*
 * Fills one row of the recruitment list from a hire record: the legion's stats, the required rank
 * as text and icon, and the pay. It then shows exactly one of three widgets by comparing the local
 * player's rank level with the required level. The record stays in m_dbHireInfo so the join panel
 * can read its IDs and redraw the row later.
 */
using UnityEngine;

public class KGuiLegionHireItem : MonoBehaviour 
{
	public UILabel m_legionNameLabel;
	public UILabel m_legionSizeLevelLabel;
	public UILabel m_regionCntLabel;
	public UILabel m_militaryPowerLabel;
	public UILabel m_wealthLabel;
	public UILabel m_scoreLabel;
	public UILabel m_reputationLabel;
	public UILabel m_recruitRequireLabel;
	public UISprite m_rankIcon;
	public UILabel m_recruitBonusLabel;

	public GameObject m_applyBtn;
	public GameObject m_dissatisfyDesc;
	public GameObject m_alreadyApplyFor;

	/// <summary>
	/// Record shown last; the join panel sets its applied flag and passes it back in to redraw the
	/// row.
	/// </summary>
	public KDBHireInfo	m_dbHireInfo;	


	// 根据数据结构HireInfo中的数据显示到招募item上
	public void UpdateHireItem(KDBHireInfo _dbHireInfo)
	{
		m_dbHireInfo = _dbHireInfo;
		KDBUserInfo kMyInfo = KGameManager.Get().m_dbUserInfo;
		// 1. 军团信息
		m_legionNameLabel.text = m_dbHireInfo.m_legionName;
		m_legionSizeLevelLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Member) + ": " + m_dbHireInfo.m_legionSize.ToString()
									+ " " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Level) + ": " + m_dbHireInfo.m_legionLevel.ToString();
		m_regionCntLabel.text = m_dbHireInfo.m_regionCnt.ToString();
		m_militaryPowerLabel.text = m_dbHireInfo.m_militaryPower.ToString();
		m_wealthLabel.text = m_dbHireInfo.m_wealth.ToString();
		m_scoreLabel.text = m_dbHireInfo.m_score.ToString();
		m_reputationLabel.text = m_dbHireInfo.m_reputation.ToString();
		
		// 2. 招募信息
		m_recruitRequireLabel.text = kMyInfo.GetRankLocalizeID(m_dbHireInfo.m_requireLevel);
        m_rankIcon.spriteName = kMyInfo.GetRankSpriteID(m_dbHireInfo.m_requireLevel);
		m_recruitBonusLabel.text = m_dbHireInfo.m_payCoins.ToString();

		// 3. 设置按扭Visible属性
		if(m_dbHireInfo.m_alreadyApplyFor)
		{
			m_alreadyApplyFor.SetActive(true);
			m_applyBtn.SetActive(false);
			m_dissatisfyDesc.SetActive(false);
		}
		else
		{
			m_alreadyApplyFor.SetActive(false);
			// Example: a player rank level of 3 against a required level of 3 shows the apply
			// button, while a required level of 4 shows the not-qualified note instead.
			if (kMyInfo.GetRankLevel(kMyInfo.m_rank) >= m_dbHireInfo.m_requireLevel)
			{
				m_applyBtn.SetActive(true);
				m_dissatisfyDesc.SetActive(false);
			}
			else
			{
				m_applyBtn.SetActive(false);
				m_dissatisfyDesc.SetActive(true);
			}
		}
	}
}
