/*
 * Sets up a synthesis card slot with a star-level background, a tint and a localized name, and
 * leaves no card bound.
 */
using UnityEngine;

public class KGuiSynthesisItem : MonoBehaviour
{
	public KDBTacticalCard m_dbTacCard;
	public UILabel m_cardNameLabel;
	public UISprite m_cardBK;

	public void OnInitSynthesisCard(int _cardLevel, string _text, Color _clr)
	{
		// For example, level 3 selects the sprite "3starCard".
		m_cardBK.spriteName = _cardLevel + "starCard";
		m_cardBK.color		= _clr;

		m_dbTacCard			= null;
		m_cardNameLabel.text = KLocalizeManager.GetLocalizeText(_text);
	}
}
