/*
 * Shows one map region. While a region record is bound, Update refreshes the name, owner, resource
 * icon, count and production countdown every frame, and clicking emits OnOpenMapInfoPanel with
 * this item.
 */
using UnityEngine;

public class KGuiRegionItem : MonoBehaviour
{
	public string m_regionID;
	public UILabel m_regionName;
	public UILabel m_ower;
	public UISprite m_gold;
	public UISprite m_ore;
	public UISprite m_tacticalCard;
	public UILabel m_count;
	public UILabel m_clock;
	public KDBRegion m_dbRegion;

	void OnClick()
	{
		KMsg1 msg = new KMsg1("OnOpenMapInfoPanel", this);
		msg.Emit();
	}
	
	void Update()
	{
		if (m_dbRegion == null)
		{
			return;
		}

		m_regionName.text = m_dbRegion.m_regionName;
        // The name is green when the player's own legion owns the region and red otherwise,
        // including when it has no owner.
        if (KGameManager.Get().m_dbUserInfo.m_myLegion.m_name == m_dbRegion.m_ower)
		{
			m_regionName.color = Color.green;
		}
		else
		{
			m_regionName.color = Color.red;
		}

		// An empty owner is shown as the localized rebel legion.
		if (m_dbRegion.m_ower.Length == 0)
		{
			m_ower.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eRebelLegion);
		}
		else
		{
			m_ower.text = m_dbRegion.m_ower;
		}

		// Shows exactly one of the three resource icons for the codes "C", "O" and "K"; any other
		// code leaves the icons as they were.
		if (m_dbRegion.m_resType == "C")
		{
			m_gold.gameObject.SetActive(true);
			m_ore.gameObject.SetActive(false);
			m_tacticalCard.gameObject.SetActive(false);
		}
		else if (m_dbRegion.m_resType == "O")
		{
			m_gold.gameObject.SetActive(false);
			m_ore.gameObject.SetActive(true);
			m_tacticalCard.gameObject.SetActive(false);
		}
		else if (m_dbRegion.m_resType == "K")
		{
			m_gold.gameObject.SetActive(false);
			m_ore.gameObject.SetActive(false);
			m_tacticalCard.gameObject.SetActive(true);
		}

		m_count.text = m_dbRegion.m_resCnt.ToString();
        // The remaining time is truncated to whole seconds before formatting.
        m_clock.text = KAuxLib.FormatSeconds((int)(m_dbRegion.m_produceTime.GetRemainingTime()), true);
	}
}
