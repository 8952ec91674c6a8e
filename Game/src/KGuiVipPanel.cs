/*
 * Shows the user's VIP level, remaining VIP time, diamond balance and which upgrade buttons are
 * available. A purchase flows from OnBuyVIP (diamond check and confirmation question) to
 * ConfirmBuyVIP (network request) to BuyVipInvoke (the server reply), which applies the change
 * locally and refreshes this panel, the HUD and the store. m_curBuyVIPLevel carries the chosen
 * level across these steps. UpdateUI runs on enable and on the "VipExpires" message, while Update
 * redraws the balance and clock every frame.
 */
using UnityEngine;

public class KGuiVipPanel : MonoBehaviour
{
	private KHintService		m_hintService;
	/// <summary>
	/// Both services are cached in Awake.
	/// </summary>
	private KDBUserInfo			m_dbUserInfo;

	public UISprite			m_vipSprite;
	public GameObject		m_noVIPGO;
	
	public UILabel			m_validClockLabel;
	public UILabel			m_diamondLabel;

	public GameObject[]		m_upgradeBtnList;

	/// <summary>
	/// Set in OnBuyVIP and read by ConfirmBuyVIP and BuyVipInvoke, so it must stay unchanged until
	/// the reply arrives. It also serves as an index into m_dbVIPList.
	/// </summary>
	public int				m_curBuyVIPLevel;

	
	private KMsgHandler1<int>	m_msgOnBuyVIP;
	private KMsgHandler2<EServerResponse, float>	m_msgBuyVipInvoke;
	private KMsgHandler0	m_msgVipExpires;
	
	private void Awake()
	{
		// Upgrade button listener
		m_msgOnBuyVIP = new KMsgHandler1<int>(OnBuyVIP);
		m_msgOnBuyVIP.SubscribeMsg("OnBuyVIP");

		// Confirm upgrade listener
		m_msgBuyVipInvoke = new KMsgHandler2<EServerResponse, float>(BuyVipInvoke);
		m_msgBuyVipInvoke.SubscribeMsg("BuyVipInvoke");

		// VIP time listener
		m_msgVipExpires = new KMsgHandler0(UpdateUI);
		m_msgVipExpires.SubscribeMsg("VipExpires");
		
		m_hintService = KGameManager.Get().m_hintService;
		m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgOnBuyVIP);
		KMessageManager.UnSubscribeMsg(m_msgBuyVipInvoke);
		KMessageManager.UnSubscribeMsg(m_msgVipExpires);
	}
	
	private void OnEnable()
	{
		UpdateUI();
	}

	private void UpdateUI()
	{
		// VIP icon
		if (m_dbUserInfo.m_vipLevel == 0)
		{
			m_vipSprite.gameObject.SetActive(false);
			m_noVIPGO.SetActive(true);
			// The zero clock stays because Update only rewrites it while the level is above 0.
			m_validClockLabel.text = "00:00:00:00";
		}
		else
		{
			m_noVIPGO.SetActive(false);
			m_vipSprite.gameObject.SetActive(true);
			m_vipSprite.spriteName = "vip" + m_dbUserInfo.m_vipLevel;
		}
		
		// Update Upgrade Button
		for (int idx = m_upgradeBtnList.Length + 1, tarLevel = 1; tarLevel != idx; tarLevel++)
		{
			int arrIdx = tarLevel - 1;

			if (tarLevel >= m_dbUserInfo.m_vipLevel)
			{
				m_upgradeBtnList[arrIdx].SetActive(true);
			}
			else
			{
				m_upgradeBtnList[arrIdx].SetActive(false);
			}
		}
	}

	private void Update()
	{
		m_diamondLabel.text = m_dbUserInfo.m_diamond.EncryptVar.ToString();

		if (m_dbUserInfo.m_vipLevel > 0)
		{
			// Remaining VIP time is truncated to whole seconds before the day formatting.
			m_validClockLabel.text = KAuxLib.FormatSecondsToDay((int)m_dbUserInfo.m_vipTimer.GetRemainingTime());
		}
	}

	private void OnBuyVIP(int _vipID)
	{
		m_curBuyVIPLevel = _vipID;

		// Lack of money
		if (m_dbUserInfo.m_dbVIPList[_vipID].m_costDiamond > m_dbUserInfo.m_diamond.EncryptVar)
		{
			string shopStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NotEnoughDiamond);
			KGameManager.GetGuiStorePanel().m_hudText.Add(shopStr, Color.red, 1.0f);
			KGameManager.GetGuiStorePanel().InitGuiStoreWithGoldPage();
			return;
		}

		// Callback for confirm/cancel upgrade
		m_hintService.AddStackGameObject(gameObject);
		m_hintService.m_callBackGO = gameObject;
		// The question reads: localized prefix, diamond cost, localized middle, level, then " ?".
		string hintStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_BuyVIP1)
			+ m_dbUserInfo.m_dbVIPList[_vipID].m_costDiamond.ToString()
			+ KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_BuyVIP2)
			+ _vipID.ToString()
			+ " ?";
		// Callbacks are looked up by name, so ConfirmBuyVIP and CancelBuyVIP must keep these
		// names.
		m_hintService.m_yesCallBack = "ConfirmBuyVIP";
		m_hintService.m_noCallBack = "CancelBuyVIP";
		m_hintService.ShowQuestion(hintStr);
	}

	private void ConfirmBuyVIP()
	{
		Debug.Log("ConfirmBuyVIP");

		// The request carries the ID from GetVipID for the chosen level, not the level itself.
		GameClient.NetworkHelper.BuyVip(m_dbUserInfo.GetVipID(m_curBuyVIPLevel));

		m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}

	private void CancelBuyVIP()
	{
	}

	private void BuyVipInvoke(EServerResponse _eSR, float _validTime)
	{
		Debug.Log("BuyVipInvoke: " + _eSR.ToString());

		// Close busy
		m_hintService.ShowBusy(false);

		switch (_eSR)
		{
			case EServerResponse.eBuyVIP_OK:
			{
				// Respawn and teleport allowances are only topped up during the combat state.
				if (KGameManager.Get().m_actGameState == KGameManager.Get().m_combatState)
				{
					// Update available count
					int incFastRespawnCnt = m_dbUserInfo.m_dbVIPList[m_curBuyVIPLevel].m_fastRespawnCnt - m_dbUserInfo.m_dbVIPList[m_dbUserInfo.m_vipLevel].m_fastRespawnCnt;
					m_dbUserInfo.m_curAvailableRespawnCnt += incFastRespawnCnt;

					int incTeleCnt = m_dbUserInfo.m_dbVIPList[m_curBuyVIPLevel].m_teleportCnt - m_dbUserInfo.m_dbVIPList[m_dbUserInfo.m_vipLevel].m_teleportCnt;
					m_dbUserInfo.m_curAvailableTeleportCnt += incTeleCnt;
				}

				// Diamonds are deducted locally using the cost from the client's own VIP list.
				m_dbUserInfo.ModifyDiamond(-m_dbUserInfo.m_dbVIPList[m_curBuyVIPLevel].m_costDiamond);
				m_dbUserInfo.m_vipLevel = m_curBuyVIPLevel;
				// A fresh timer with the server's valid time restarts the countdown.
				m_dbUserInfo.m_vipTimer = new KTimer(_validTime);

				UpdateUI();
				KGameManager.Get().m_entryState.UpdateHUDVipUI();
				KGameManager.GetGuiStorePanel().UpdateVIPBtn();
				break;
			}
			case EServerResponse.eBuyVIP_NotEnoughDiamond:
			{
				string shopStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NotEnoughDiamond);
				KGameManager.GetGuiStorePanel().m_hudText.Add(shopStr, Color.red, 1.0f);
				KGameManager.GetGuiStorePanel().InitGuiStoreWithGoldPage();
				break;
			}
			case EServerResponse.eBuyVIP_Error:
			{
				// The raw enum name is shown here without localization.
				KGameManager.GetGuiStorePanel().m_hudText.Add("eBuyVIP_Error", Color.red, 1.0f);
				break;
			}
		}
	}
}
