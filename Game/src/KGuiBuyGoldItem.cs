/*
 * Inspector references and dollar price for one gold purchase entry.
 */
using UnityEngine;

public class KGuiBuyGoldItem : MonoBehaviour
{
    public UILabel m_goldCountLabel;
    public UILabel m_priceLabel;
    public float m_dollar;
    public UIButton m_btn;
}
