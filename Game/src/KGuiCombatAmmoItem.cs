/*
 * Holds one ammo row's labels and buy button; ShowBuyBtn and ShowNoNeedBuy switch between an
 * enabled button with the buy label and a disabled button with the no-need label.
 */
using UnityEngine;

public class KGuiCombatAmmoItem : MonoBehaviour
{
    public UILabel m_ammoNameLabel;
    public UILabel m_ammoDamageLabel;
    public UILabel m_ammoCountLabel;

    public KGuiString m_ammoName;
    public UIImageButton m_btn;
    public UILabel m_buy;
    public UILabel m_noNeedBuy;

    public void ShowBuyBtn()
    {
        m_btn.isEnabled = true;
        m_buy.enabled = true;
        m_noNeedBuy.enabled = false;
    }

    public void ShowNoNeedBuy()
    {
        m_btn.isEnabled = false;
        m_buy.enabled = false;
        m_noNeedBuy.enabled = true;
    }
}
