/*
 * Lets the player buy a unit for gold, either for a set number of days or permanently. BindUnit
 * stores the unit and selects the 30-day option. Each duration handler, triggered by a message,
 * sets the day count, the price and the gifted ammo counts. OnBuyUnit asks for confirmation
 * through the hint service. ConfirmBuyUnit sends the network request, and the server's reply
 * arrives as BuyUnitByCoinsInvoke, which deducts gold and unlocks the unit locally. InitPanel must
 * run first, since it creates every subscription that OnDestroy releases.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can store and edit the m_guiUnitHandselAmmoList entries as inline fields
/// of the panel.
/// </summary>
[Serializable]
public class KGuiUnitHandselAmmoItem
{
	public UILabel m_ammoNameLabel;
	public UILabel m_handselCntLabel;
}

public class KGuiUnitPurchasePanel : MonoBehaviour
{
	public KGuiDynamicPanel m_guiDynPanel;
	public GameObject m_uiGO;

	public UILabel	m_unitNameLabel;
	public UISprite m_unitIcon;

	public UILabel	m_costGoldLabel;

	public KGuiUnitHandselAmmoItem[]	m_guiUnitHandselAmmoList;

	private KDBUnit						m_dbUnit;

	private KMsgHandler0 m_msgOnBuyUnit;

	private KMsgHandler1<bool> m_msgBuyUnitByCoinsInvoke;

	public GameObject	m_btnPurchaseUnit;
	public GameObject	m_btnRechargeGold;

	private KMsgHandler0 m_msgOnClick7Day;
	private KMsgHandler0 m_msgOnClick30Day;
	private KMsgHandler0 m_msgOnClick90Day;
	private KMsgHandler0 m_msgOnClick180Day;
	private KMsgHandler0 m_msgOnClick360Day;
	private KMsgHandler0 m_msgOnClickPermanentBuy;

	public KGuiTabManager	m_tabMgr;
	public KGuiTab			m_defaultTab;
	/// <summary>
	/// Price of the current selection, used by Update's affordability check, sent with the request,
	/// and deducted on success.
	/// </summary>
	private int				m_curCostGold;
	/// <summary>
	/// Day count of the current selection. int.MaxValue marks a permanent purchase and is tested in
	/// ConfirmBuyUnit and BuyUnitByCoinsInvoke.
	/// </summary>
	private int				m_curBuyDay;
	private int				m_handSelRatio;

	/// <summary>
	/// Throttles the affordability check in Update and is built with interval 0.1.
	/// </summary>
	private KTimer			m_updateTimer = new KTimer(0.1f);

	public void InitPanel()
	{
		m_guiDynPanel.InitDynamicPanel();

		// OnDestroy removes this entry again.
		KGameManager.Get().m_sharedUIList.Add(gameObject);

		// Confirm
		m_msgBuyUnitByCoinsInvoke = new KMsgHandler1<bool>(BuyUnitByCoinsInvoke);
		m_msgBuyUnitByCoinsInvoke.SubscribeMsg("BuyUnitByCoinsInvoke");

		// Buy unit
		m_msgOnBuyUnit = new KMsgHandler0(OnBuyUnit);
		m_msgOnBuyUnit.SubscribeMsg("OnBuyUnit");

		// 7 days day
		m_msgOnClick7Day = new KMsgHandler0(OnClick7Day);
		m_msgOnClick7Day.SubscribeMsg("OnClick7Day");

		// 30 days day
		m_msgOnClick30Day = new KMsgHandler0(OnClick30Day);
		m_msgOnClick30Day.SubscribeMsg("OnClick30Day");

		// 90 days day
		m_msgOnClick90Day = new KMsgHandler0(OnClick90Day);
		m_msgOnClick90Day.SubscribeMsg("OnClick90Day");

		// 180 days day
		m_msgOnClick180Day = new KMsgHandler0(OnClick180Day);
		m_msgOnClick180Day.SubscribeMsg("OnClick180Day");

		// 360 days day
		m_msgOnClick360Day = new KMsgHandler0(OnClick360Day);
		m_msgOnClick360Day.SubscribeMsg("OnClick360Day");

		// Permanent day
		m_msgOnClickPermanentBuy = new KMsgHandler0(OnClickPermanentBuy);
		m_msgOnClickPermanentBuy.SubscribeMsg("OnClickPermanentBuy");
	}

	void OnDestroy()
	{
		KGameManager.Get().m_sharedUIList.Remove(gameObject);
		KMessageManager.UnSubscribeMsg(m_msgBuyUnitByCoinsInvoke);

		KMessageManager.UnSubscribeMsg(m_msgOnBuyUnit);

		KMessageManager.UnSubscribeMsg(m_msgOnClick7Day);
		KMessageManager.UnSubscribeMsg(m_msgOnClick30Day);
		KMessageManager.UnSubscribeMsg(m_msgOnClick90Day);
		KMessageManager.UnSubscribeMsg(m_msgOnClick180Day);
		KMessageManager.UnSubscribeMsg(m_msgOnClick360Day);
		KMessageManager.UnSubscribeMsg(m_msgOnClickPermanentBuy);
	}

	void Update()
	{
		// Before BindUnit has run, the buttons are left as they are.
		if (m_dbUnit == null)
		{
			return;
		}

		if (m_updateTimer.Update())
		{
			// Gold equal to the price counts as enough; for example, 300 gold against a 300 price
			// shows the purchase button.
			if (KGameManager.Get().m_dbUserInfo.m_gold.EncryptVar >= m_curCostGold)
			{
				m_btnPurchaseUnit.SetActive(true);
				m_btnRechargeGold.SetActive(false);
			}
			else
			{
				m_btnPurchaseUnit.SetActive(false);
				m_btnRechargeGold.SetActive(true);
			}
		}
	}

	public void BindUnit(KDBUnit _dbUnit)
	{
		m_dbUnit = _dbUnit;

		// Update unit name
		m_unitNameLabel.text = _dbUnit.m_unitName;

		// Update unit sprite
		m_unitIcon.spriteName = _dbUnit.m_unitName;

		// default to 30 day
		m_tabMgr.ActiveTab(m_defaultTab);

		// m_dbUnit is already set at this point, which every duration handler requires because
		// each one reads it.
		OnClick30Day();
	}

	//--- Date Ratio ---
	private void OnClick7Day()
	{
		// The 7-day price is the base m_costGold with no ratio, and the gift multiplier is 1.
		m_curBuyDay = 7;
		m_curCostGold = m_dbUnit.m_costGold;

		m_costGoldLabel.text = m_curCostGold.ToString();

		int handSelRatio = 1;
		UpdateHandSelAmmo(handSelRatio);
	}

	private void OnClick30Day()
	{
		m_curBuyDay = 30;
		// The price is the base cost times the user's 30-day ratio; for example, base 100 with
		// ratio 3 gives 300.
		m_curCostGold = m_dbUnit.m_costGold * KGameManager.Get().m_dbUserInfo.m_30dayRatio;

		m_costGoldLabel.text = m_curCostGold.ToString();

		int handSelRatio = 3;
		UpdateHandSelAmmo(handSelRatio);
	}

	private void OnClick90Day()
	{
		m_curBuyDay = 90;
		m_curCostGold = m_dbUnit.m_costGold * KGameManager.Get().m_dbUserInfo.m_90dayRatio;

		m_costGoldLabel.text = m_curCostGold.ToString();

		int handSelRatio = 9;
		UpdateHandSelAmmo(handSelRatio);
	}

	private void OnClick180Day()
	{
		m_curBuyDay = 180;
		m_curCostGold = m_dbUnit.m_costGold * KGameManager.Get().m_dbUserInfo.m_180dayRatio;

		m_costGoldLabel.text = m_curCostGold.ToString();

		int handSelRatio = 16;
		UpdateHandSelAmmo(handSelRatio);
	}
	
	private void OnClick360Day()
	{
		m_curBuyDay = 360;
		m_curCostGold = m_dbUnit.m_costGold * KGameManager.Get().m_dbUserInfo.m_360dayRatio;

		m_costGoldLabel.text = m_curCostGold.ToString();

		// Gift multipliers run 1, 3, 9, 16 and 28 for 7 to 360 days.
		int handSelRatio = 28;
		UpdateHandSelAmmo(handSelRatio);
	}

	private void OnClickPermanentBuy()
	{
		// int.MaxValue stands for a permanent purchase and is not a real day count.
		m_curBuyDay = int.MaxValue;
		m_curCostGold = m_dbUnit.m_costPermanent;
		
		m_costGoldLabel.text = m_curCostGold.ToString();

		// A permanent purchase uses m_costPermanent instead of a multiplied price, and the same
		// gift multiplier (16) as 180 days.
		int handSelRatio = 16;
		UpdateHandSelAmmo(handSelRatio);
	}

	private void UpdateHandSelAmmo(int _handSelRatio)
	{
		int ammoIdx = 0;

		// Need 100% purchased ammos
		m_handSelRatio = _handSelRatio;
		// Each gifted count is m_minLoad × 100 × multiplier; for example, m_minLoad 2 on the
		// 30-day option gives 600 rounds. The same split-index scheme as the ammo list applies, so
		// the unit's ammo count must not exceed the widget array length.
		for (; ammoIdx != m_dbUnit.m_unitAmmoList.Count; ammoIdx++)
		{
			m_guiUnitHandselAmmoList[ammoIdx].m_ammoNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(m_dbUnit.m_unitAmmoList[ammoIdx].m_ammoName);
			m_guiUnitHandselAmmoList[ammoIdx].m_handselCntLabel.text = (m_dbUnit.m_unitAmmoList[ammoIdx].m_minLoad * 100 * _handSelRatio).ToString() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Round);
		}

		// Clear other items
		for (; ammoIdx != m_guiUnitHandselAmmoList.Length; ammoIdx++)
		{
			// Slots beyond the unit's ammo count are blanked.
			m_guiUnitHandselAmmoList[ammoIdx].m_ammoNameLabel.text = string.Empty;
			m_guiUnitHandselAmmoList[ammoIdx].m_handselCntLabel.text = string.Empty;
		}
	}

	//---- Buy Unit -----
	private void OnBuyUnit()
	{
		// callback for confirm/cancel purchase
		KHintService hintService = KGameManager.Get().m_hintService;
		hintService.AddStackGameObject(gameObject);
		hintService.m_callBackGO = gameObject;
		// The hint service is given method names rather than delegates, so ConfirmBuyUnit and
		// CancelBuyUnit must keep these exact names.
		hintService.m_yesCallBack = "ConfirmBuyUnit";
		hintService.m_noCallBack = "CancelBuyUnit";
		hintService.ShowQuestion(KLocalizeManager.EMsgID.eDesc_QuestBuyUnit);
	}

	private void ConfirmBuyUnit()
	{
		// The static flag blocks a second purchase while one is pending. It is set here and
		// cleared in BuyUnitByCoinsInvoke.
		if (KDBUserInfo.m_isSendingRequest)
		{
			return;
		}
		KDBUserInfo.m_isSendingRequest = true;

		// Permanent buy unit
		if (m_curBuyDay == int.MaxValue)
		{
			// A permanent purchase uses a separate request that carries no day count.
			GameClient.NetworkHelper.BuyUnitByCoins(m_curCostGold, m_dbUnit.m_unitID);
		}
		// In time buy unit
		else
		{
			GameClient.NetworkHelper.BuyUnitInTimeByCoins(m_curCostGold, m_dbUnit.m_unitID, m_curBuyDay);
		}

		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}

	private void CancelBuyUnit()
	{
	}

	private void BuyUnitByCoinsInvoke(bool _isOK)
	{
		// The flag is cleared before the outcome is checked, so a failed purchase can be retried.
		KDBUserInfo.m_isSendingRequest = false;

		// Close busy
		KGameManager.Get().m_hintService.ShowBusy(false);

		// Auto close unit merchant module when msg hint closed
		KGameManager.Get().m_hintService.AddCallbackMsg("OnCloseUnitPurchasePanel");

		if (_isOK == true)
		{
			// Modify gold
			KGameManager.Get().m_dbUserInfo.ModifyGold(-m_curCostGold);
			if (m_curBuyDay == int.MaxValue)
			{
				m_dbUnit.m_eLockType = KDBUnit.ELockType.eUnlockForever;
			}
			else
			{
				m_dbUnit.m_eLockType = KDBUnit.ELockType.eUnlockByTime;
				// The interval is in seconds: 30 days × 24 × 3600 = 2,592,000. Resetting the
				// elapsed time restarts the full period.
				m_dbUnit.m_unlockTimer.m_fInterval = m_curBuyDay * 24 * 3600;
				m_dbUnit.m_unlockTimer.m_fElps = 0;
			}

			// Notify buy unit successfully
			KGameManager.Get().m_hintService.AddStackGameObject(gameObject);
			KGameManager.Get().m_hintService.ShowHint(KLocalizeManager.EMsgID.eDesc_BuyUnitSucceed);
		}
		// Purchase failed
		else
		{
			// Notify request have been error
			KGameManager.Get().m_hintService.AddStackGameObject(gameObject);
			KGameManager.Get().m_hintService.ShowHint(KLocalizeManager.EMsgID.eDesc_BuyUnitFailed);
		}
	}
}
