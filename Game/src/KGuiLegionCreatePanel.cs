/*
 * Checks a legion name and the player's gold, sends a create request, and handles the server's
 * answer. RequestCreateLegion hides the create button and shows a busy overlay.
 * ResponseCreateLegion, reached through the "ResponseCreateLegion" message subscribed in Awake,
 * undoes both before it reports the result. Only an OK reply charges gold locally and notifies the
 * legion panel.
 */
using UnityEngine;

public class KGuiLegionCreatePanel : MonoBehaviour 
{
	public KGuiLegionPanel m_guiLegionPanel;
	public UIInput m_inputLegionName;
	public GameObject m_createLegionBtn;
	
	private KMsgHandler1<EServerResponse> m_msgResponseCreateLegion;
	
	void Awake()
	{
		this.m_msgResponseCreateLegion = new KMsgHandler1<EServerResponse>(this.ResponseCreateLegion);
		this.m_msgResponseCreateLegion.SubscribeMsg("ResponseCreateLegion", -1);
	}
	
	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgResponseCreateLegion);
	}
	
	void RequestCreateLegion()
	{
		KHintService service = KGameManager.Get().m_hintService;
		// The checks run in the order empty, space, gold; the first one that fails shows a red
		// hint and nothing is sent.
		if (this.m_inputLegionName.text.Length == 0)
		{
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_EmptyLegionName, Color.red);
			return;
		}
		
		if (this.m_inputLegionName.text.Contains(" "))
		{
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_ContainSpace, Color.red);
			return;
		}
		
		// This local check uses the same 200 that a success charges, so with 150 gold the request
		// never leaves the client.
		if (KGameManager.Get().m_dbUserInfo.m_gold.EncryptVar < 200)
		{
			service.ShowHUDHint(KLocalizeManager.EMsgID.eNotEnoughGold, Color.red);
			return;
		}
		
		// The button is hidden so the request cannot be sent twice while waiting;
		// ResponseCreateLegion shows it again whatever the reply.
		this.m_createLegionBtn.SetActive(false);
		GameClient.NetworkHelper.CreateCorp(this.m_inputLegionName.text);
		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}
	
	void ResponseCreateLegion(EServerResponse _eSR)
	{
		KGameManager.Get().m_hintService.ShowBusy(false);
		this.m_createLegionBtn.SetActive(true);
		KHintService service = KGameManager.Get().m_hintService;
		switch (_eSR)
		{
		case EServerResponse.eCreateCorp_OK:
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_OK, Color.yellow);
			this.m_guiLegionPanel.OnCreateLegion();
			// Local gold drops by the required 200 only after the server confirms.
			KGameManager.Get().m_dbUserInfo.ModifyGold(-200);
			break;
		case EServerResponse.eCreateCorp_AlreadyJoinLegion:
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_AlreadyJoinLegion, Color.red);
			break;
		case EServerResponse.eCreateCorp_ExistLegionName:
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_ExistLegionName, Color.red);
			break;
		case EServerResponse.eCreateCorp_NotEnoughGold:
			service.ShowHUDHint(KLocalizeManager.EMsgID.eNotEnoughGold, Color.red);
			break;
		case EServerResponse.eCreateCorp_Error:
			service.ShowHUDHint(KLocalizeManager.EMsgID.eCreateCorp_Error, Color.red);
			break;
		// Any other reply only clears the busy overlay and restores the button.
		default:
			break;
		}
	}
}
