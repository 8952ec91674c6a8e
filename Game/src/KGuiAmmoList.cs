/*
 * Mirrors a unit's ammo list into a fixed array of slot widgets. The first slots are filled from
 * the unit data and the remaining slots are blanked and disabled. After the first
 * UpdateUnitAmmoListUI call the unit is remembered. Update then redraws it whenever m_updateTimer
 * fires, and RefreshUnitAmmoListUI forces an immediate redraw.
 */
using UnityEngine;

public class KGuiAmmoList : MonoBehaviour
{
	public string 				m_defaultSpriteName;
	public string 				m_ammoBKName;

	public KGuiUnitAmmoItem[]	m_guiUnitAmmoItemList;

	/// <summary>
	/// Throttles Update's redraws and is built with interval 0.5.
	/// </summary>
	private KTimer				m_updateTimer = new KTimer(0.5f);

	/// <summary>
	/// Null until UpdateUnitAmmoListUI first runs, which keeps both Update and
	/// RefreshUnitAmmoListUI idle.
	/// </summary>
	public KDBUnit				m_dbUnit;

	public void UpdateUnitAmmoListUI(KDBUnit _dbUnit)
	{
		m_dbUnit = _dbUnit;

		// itemIdx is shared by both loops, so the clearing loop resumes exactly where the filling
		// loop stopped. For example, with 2 ammo types and 4 slots, slots 0–1 are filled and slots
		// 2–3 are cleared.
		int itemIdx = 0;

		// Update active ammo UI
		for (; itemIdx != _dbUnit.m_unitAmmoList.Count; itemIdx++)
		{
			// The unit's ammo count must not exceed m_guiUnitAmmoItemList.Length, or this indexing
			// throws.
			KDBUnitAmmo dbUnitAmmo = _dbUnit.m_unitAmmoList[itemIdx];
			m_guiUnitAmmoItemList[itemIdx].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(dbUnitAmmo.m_ammoName);

			// Ammo without an m_dbAmmo entry shows the "no need to purchase" text and a disabled
			// button. Otherwise the slot shows the quantity followed by the localized round
			// suffix.
			if (dbUnitAmmo.m_dbAmmo != null)
			{
				m_guiUnitAmmoItemList[itemIdx].m_ammoCntLabel.text = dbUnitAmmo.m_dbAmmo.m_quantity.EncryptVar.ToString() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Round);
				m_guiUnitAmmoItemList[itemIdx].m_btn.isEnabled = true;
			}
			else
			{
				m_guiUnitAmmoItemList[itemIdx].m_ammoCntLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NoNeedPurchase);
				m_guiUnitAmmoItemList[itemIdx].m_btn.isEnabled = false;
			}

			m_guiUnitAmmoItemList[itemIdx].m_ammoIcon.enabled = true;
			// The icon sprite name is "ammo_" followed by the ammo name.
			m_guiUnitAmmoItemList[itemIdx].m_ammoIcon.spriteName = "ammo_" + dbUnitAmmo.m_ammoName;
			m_guiUnitAmmoItemList[itemIdx].m_bkIcon.spriteName = m_ammoBKName;
			m_guiUnitAmmoItemList[itemIdx].m_buyHintIcon.enabled = true;
			m_guiUnitAmmoItemList[itemIdx].m_buyHintText.enabled = true;

			// The slot keeps the ammo name in its string parameter, so each slot carries which
			// ammo it shows.
			m_guiUnitAmmoItemList[itemIdx].m_ammoNameParam.m_param1 = dbUnitAmmo.m_ammoName;
		}

		// Clear other array elements
		for (; itemIdx != m_guiUnitAmmoItemList.Length; itemIdx++)
		{
			m_guiUnitAmmoItemList[itemIdx].m_ammoNameLabel.text = string.Empty;
			m_guiUnitAmmoItemList[itemIdx].m_ammoCntLabel.text = string.Empty;
			m_guiUnitAmmoItemList[itemIdx].m_ammoIcon.enabled = false;
			// Cleared slots go back to the default background sprite and hide or disable every
			// other element.
			m_guiUnitAmmoItemList[itemIdx].m_bkIcon.spriteName = m_defaultSpriteName;
			m_guiUnitAmmoItemList[itemIdx].m_btn.isEnabled = false;
			m_guiUnitAmmoItemList[itemIdx].m_buyHintIcon.enabled = false;
			m_guiUnitAmmoItemList[itemIdx].m_buyHintText.enabled = false;
		}
	}

	public void RefreshUnitAmmoListUI()
	{
		if (m_dbUnit == null)
		{
			return;
		}

		UpdateUnitAmmoListUI(m_dbUnit);
	}

	private void Update()
	{
		// The null check comes first, so the timer is not advanced while no unit is bound.
		if(m_dbUnit != null && m_updateTimer.Update())
		{
			UpdateUnitAmmoListUI(m_dbUnit);
		}
	}
}
