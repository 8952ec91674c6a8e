/*
 * Shows the selected unit's stats. UpdateUnitParam binds a KUnit and fills in the name, icon,
 * equipment icons and stat labels once. After that, Update refreshes only the health slider, each
 * time its KTimer fires. The "OnSwitchUnitParam" message toggles the detail panel, and Reset puts
 * the name, icon and slider back to their defaults.
 */
using UnityEngine;

public class KGuiUnitParam : MonoBehaviour
{
	public UILabel m_unitName;
	public UISprite m_unitIcon;
	public UISlider m_unitBloodSlider;
	public UISprite m_plasmaSteathIcon;
	public UISprite m_laserInterceptorIcon;
	public UISprite m_laserSightIcon;
	public GameObject m_paramPanel;
	public UILabel m_detectRangeLabel;
	public UILabel m_hitRateLabel;
	public UILabel m_reloadSpeedLabel;
	public UILabel m_armorLabel;
	public UILabel m_repairSpeedLabel;
	public UILabel m_speedLabel;
	KUnit m_unit;
	KMsgHandler0 m_msgOnSwitchUnitParam;
	KTimer m_updateTimer = new KTimer(0.1f);


	void Awake()
	{
		this.m_msgOnSwitchUnitParam = new KMsgHandler0(OnSwitchUnitParam);
		this.m_msgOnSwitchUnitParam.SubscribeMsg("OnSwitchUnitParam", -1);
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgOnSwitchUnitParam);
	}

	public void Reset(bool _showParam = true)
	{
		this.m_unitBloodSlider.sliderValue = 0f;
		// The default name is also used as the icon's sprite name.
		this.m_unitName.text = "SwordsMG";
		this.m_unitIcon.spriteName = this.m_unitName.text;
		this.m_paramPanel.SetActive(_showParam);
	}

	void OnSwitchUnitParam()
	{
		this.m_paramPanel.SetActive(!this.m_paramPanel.activeSelf);
	}

	public void Update()
	{
		if (this.m_updateTimer.Update())
		{
			if (m_unit == null)
			{
				this.m_unitBloodSlider.sliderValue = 0f;
			}
			else
			{
				// Health ratio: for example, 30 of 120 gives 0.25. The slider stays at 0 while no
				// unit is bound.
				this.m_unitBloodSlider.sliderValue = this.m_unit.m_healthCpt.m_curHealth / this.m_unit.m_healthCpt.m_maxHealth;
			}
		}
	}

	public void UpdateUnitParam(KUnit _unit)
	{
		this.m_unit = _unit;
		KDBUnit unitDB = _unit.m_dbUnit;

		// Units from another faction show their player's name; the player's own units show the
		// localized text for "eID_" plus the prefab name.
		if (_unit.m_pi.m_facID != KGameManager.Get().m_combatState.m_localPI.m_facID)
		{
			m_unitName.text = _unit.m_pi.name;
		}
		else
		{
			m_unitName.text = KLocalizeManager.GetLocalizeText("eID_" + _unit.m_prefabName);
		}

		this.m_unitIcon.spriteName = _unit.m_prefabName;

		// Mounted equipment is tinted white and missing equipment gray.
		if (_unit.m_mountPlasmaSteath == true)
		{
			this.m_plasmaSteathIcon.color = Color.white;
		}
		else
		{
			this.m_plasmaSteathIcon.color = Color.gray;
		}

		if (_unit.m_mountLaserInterceptor == true)
		{
			this.m_laserInterceptorIcon.color = Color.white;
		}
		else
		{
			this.m_laserInterceptorIcon.color = Color.gray;
		}

		if (_unit.m_mountLaserSight == true)
		{
			this.m_laserSightIcon.color = Color.white;
		}
		else
		{
			this.m_laserSightIcon.color = Color.gray;
		}

		// Bonuses are percentages applied to the database base value. For example, base 50 with a
		// +20 bonus gives about 60, and the label appends "[+20%]".
		float value = unitDB.m_detectRange * (1f + _unit.m_totalBonusDetectRange * 0.01f);
		this.m_detectRangeLabel.text = value.ToString() + " [+" + _unit.m_totalBonusDetectRange.ToString() + "%]";

		this.m_hitRateLabel.text = "[+" + _unit.m_totalBonusHitRate.ToString() + "%]";

		this.m_reloadSpeedLabel.text = "[+" + _unit.m_totalBonusReloadSpeed.ToString() + "%]";

		int maxHealth = (int)_unit.m_healthCpt.m_maxHealth;
		int armor = (int)_unit.m_totalBonusArmor;

		// The armor label shows maximum health as an integer, followed by the armor bonus. A
		// negative bonus already carries its minus sign, so the plus sign is added only when the
		// bonus is zero or positive.
		if (armor >= 0)
		{
			this.m_armorLabel.text = maxHealth.ToString() + " [+" + armor.ToString() + "%]";
		}
		else
		{
			this.m_armorLabel.text = maxHealth.ToString() + " [" + armor.ToString() + "%]";
		}

		value = unitDB.m_repairSpeed * (1f + _unit.m_totalBonusRepairSpeed * 0.01f);
		this.m_repairSpeedLabel.text = value.ToString() + " [+" + _unit.m_totalBonusRepairSpeed.ToString() + "%]";

		value = unitDB.m_speed * (1f + _unit.m_totalBonusSpeed * 0.01f);
		this.m_speedLabel.text = value.ToString() + " [+" + _unit.m_totalBonusSpeed.ToString() + "%]";

	}
}
