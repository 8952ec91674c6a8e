/*
 * Holds what is shown for a unit on sale. ShowUnitAttr looks up the unit named in
 * m_labelUnitName's text, binds it to the attribute panel and opens that panel.
 */
using UnityEngine;

public class KGuiUnitBuyInfo : MonoBehaviour
{
	public enum EPurchaseState
	{
		eRequireRank,
		eNeedUnlock,
		eCanPurchase,
		eNotEnoughMoney,
		eNotEnoughAmmo,
	}

	public UILabel m_labelUnitName;
	public UILabel m_priceLabel;
	public KGuiUnitAttrPanel m_unitAttrPanel;
	public EPurchaseState m_ePurchaseState = EPurchaseState.eCanPurchase;

	public void ShowUnitAttr()
	{
		KDBUnit dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(this.m_labelUnitName.text);
		this.m_unitAttrPanel.OnBindUnit(dbUnit);
		this.m_unitAttrPanel.gameObject.SetActive(true);
	}
}
