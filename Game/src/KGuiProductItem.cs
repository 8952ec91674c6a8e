using UnityEngine;

/// <summary>
/// Holds the widgets and settings of one production entry; it has no behaviour of its own.
/// </summary>
public class KGuiProductItem : MonoBehaviour
{
    // item id for request
    public string m_productName;

    // item info GO
    public GameObject m_productInfoGO;

    // require tech
    public string m_requireTech;

    // current production count
    public UILabel m_countLabel;

    // one click to product ore cost
    public UILabel m_oreConsumeLabel;

    public UISprite m_ammoSprite;

    public GameObject m_InProgressGO;

    public bool m_antiAir = false;
	public bool m_antiArmor = true;
}
