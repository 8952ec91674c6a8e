/*
 * Inspector references for one ammo entry's name, icon, count, background, button and buy hint,
 * with no logic.
 */
using UnityEngine;

public class KGuiUnitAmmoItem : MonoBehaviour
{
    public UILabel m_ammoNameLabel;
    public UISprite m_ammoIcon;
    public UILabel m_ammoCntLabel;
    public UISprite m_bkIcon;
    public UIButton m_btn;

    public KGuiString m_ammoNameParam;

    public UISprite m_buyHintIcon;
    public UILabel m_buyHintText;
}
