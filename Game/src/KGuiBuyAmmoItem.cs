/*
 * Inspector data for one ammo purchase entry; tab and page indices default to -1 and anti-armor
 * defaults on.
 */
using UnityEngine;

public class KGuiBuyAmmoItem : MonoBehaviour
{
    public string m_ammoName;
    public UISprite m_ammoSprite;
    public string m_requireTechName;
    public UILabel m_labelQuantity;
    public UILabel m_labelUnitPrice;
    public GameObject m_ammoInfo;
    public KGuiTab m_ammoTabBtn;
    public int m_tabIdx = -1;
    public int m_pageIdx = -1;
    public bool m_antiArmor = true;
    public bool m_antiAir;
}
