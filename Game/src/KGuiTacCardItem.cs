/*
 * Binds a tactical card to a list widget and shows its localized type name, remaining count and
 * star-level background.
 */
using UnityEngine;

public class KGuiTacCardItem : MonoBehaviour
{
	public KDBTacticalCard m_dbTacCard;
	public UILabel m_cardNameLabel;
	public UILabel m_amountLabel;
	public UISprite m_bk;

	public void BindTacCard(KDBTacticalCard _dbTacCard)
	{
		m_dbTacCard = _dbTacCard;
		m_cardNameLabel.text = KLocalizeManager.GetLocalizeText(_dbTacCard.m_eCardType.ToString());
		// The shown count is the amount minus the cards already selected; for example, 5 owned
		// with 2 selected shows 3.
		m_amountLabel.text = (_dbTacCard.m_amount - _dbTacCard.m_selCnt).ToString();
		m_bk.spriteName = _dbTacCard.m_cardLevel + "starCard";
	}
}
