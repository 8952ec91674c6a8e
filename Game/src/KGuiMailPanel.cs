/*
 * Shows the user's mail in pages of m_maxItemPerPage rows, newest first, along with the selected
 * mail's text and up to three attachment slots, and claims attachments through network requests.
 * InitPanel must run first. It wires each row back to this panel, registers the panel in the
 * shared UI list and subscribes the extract and reply handlers that OnDestroy removes. A row click
 * sets m_curSelMailItemIdx, which all attachment code reads. The extract message sends one request
 * for the first attachment. Each reply handler applies that attachment locally, drops it and sends
 * the next, so attachments are claimed one at a time in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiMailPanel : MonoBehaviour {
	
	public KGuiDynamicPanel m_guiDynPanel;
	
	public KGuiMailItem[] m_guiMailItemList;
	public UILabel m_mailSenderLabel;
	public UILabel m_mailContentLabel;
	/// <summary>
	/// Zero-based page on screen; UpdateUI clamps it to the last page, which is -1 when there is no
	/// mail.
	/// </summary>
	public int m_curPageIdx = 0;
	
	public GameObject m_prePageGO;
	public GameObject m_nextPageGO;
	
	public UILabel m_curPageLabel;
	public UILabel m_totalPageLabel;
	
	public KGuiAttachment[] m_guiAttachmentList;
	public GameObject m_btnExtractAttachment;
	
	/// <summary>
	/// Row index of the selected mail, or -1 before any click; the attachment methods index the row
	/// list with it, so they need a selection first.
	/// </summary>
	public int m_curSelMailItemIdx = -1;
	
	/// <summary>
	/// Rows per page; m_guiMailItemList needs at least this many entries, since UpdateUI fills
	/// exactly that many rows.
	/// </summary>
	public int m_maxItemPerPage = 8;
	
	private KMsgHandler0 m_msgOnExtractAttachment;
	private KMsgHandler1<bool> m_msgAddOreOrCoinsInvoke;
	private KMsgHandler1<bool> m_msgAddAmmoInvoke;
	private KMsgHandler1<bool> m_msgAddExp2Invoke;
	
	public Color m_textClr;
	
	public void InitPanel()
	{
		// Pointing the mail count hint at this panel makes KGuiMsgHint hide its badge while the
		// panel is active.
		KGameManager.Get().m_entryState.m_mailNumHint.m_watchGO = gameObject;
		m_guiDynPanel.InitDynamicPanel();
		for(int i = 0; i != m_guiMailItemList.Length; ++i)
		{
			// Rows call back with m_posIdx, so it must equal the row's index in m_guiMailItemList.
			m_guiMailItemList[i].m_guiMailPanel = this;
			m_guiMailItemList[i].m_posIdx = i;
		}
		KGameManager.Get().m_sharedUIList.Add(gameObject);
		
		m_msgOnExtractAttachment = new KMsgHandler0(OnExtractAttachment);
		m_msgOnExtractAttachment.SubscribeMsg("OnExtractAttachment", -1);
		
		m_msgAddOreOrCoinsInvoke = new KMsgHandler1<bool>(AddOreOrCoinsInvoke);
		m_msgAddOreOrCoinsInvoke.SubscribeMsg("AddOreOrCoinsInvoke", -1);
		
		m_msgAddAmmoInvoke = new KMsgHandler1<bool>(AddAmmoInvoke);
		m_msgAddAmmoInvoke.SubscribeMsg("AddAmmoInvoke", -1);
		
		m_msgAddExp2Invoke = new KMsgHandler1<bool>(AddExp2Invoke);
		m_msgAddExp2Invoke.SubscribeMsg("AddExp2Invoke", -1);
	}
	
	private void OnDestroy()
	{
		KGameManager.Get().m_sharedUIList.Remove(gameObject);
		KMessageManager.UnSubscribeMsg(m_msgOnExtractAttachment);
		KMessageManager.UnSubscribeMsg(m_msgAddOreOrCoinsInvoke);
		KMessageManager.UnSubscribeMsg(m_msgAddAmmoInvoke);
		KMessageManager.UnSubscribeMsg(m_msgAddExp2Invoke);
	}
	
	public void OnClickMailItem(int _posIdx)
	{
		// Only a different, earlier selection is reset; clicking the same row again leaves its
		// state alone.
		if((m_curSelMailItemIdx != -1)&&(m_curSelMailItemIdx != _posIdx))
		{
			m_guiMailItemList[m_curSelMailItemIdx].m_isClick = false;
			m_guiMailItemList[m_curSelMailItemIdx].ResetBK();
		}
		m_curSelMailItemIdx = _posIdx;
		// The content pane shows the row's title label text.
		m_mailContentLabel.text = m_guiMailItemList[_posIdx].m_mailTitleLabel.text;
		
		m_guiMailItemList[_posIdx].m_mailIcon.spriteName = "mail3_2";
		
		UpdateAttachmentUI();
	}
	
	void UpdateAttachmentUI()
	{
		KDBMsg dbMsg = m_guiMailItemList[m_curSelMailItemIdx].m_dbMsg;
		if(dbMsg.m_dbAttachmentList.Count == 0)
		{
			for(int i = 0; i != m_guiAttachmentList.Length; ++i)
			{
				m_guiAttachmentList[i].gameObject.SetActive(false);
			}
			m_btnExtractAttachment.SetActive(false);
		}
		else
		{
			// At most three slots are filled, so five attachments show only the first three;
			// m_guiAttachmentList needs at least three entries, because the next loop hides slots
			// up to index 2.
			int i = 0;
			for(; i != dbMsg.m_dbAttachmentList.Count; ++i)
			{
				if(i == 3)
					break;
				m_guiAttachmentList[i].gameObject.SetActive(true);
				m_guiAttachmentList[i].BindDBAttachment(dbMsg.m_dbAttachmentList[i]);
			}
			for(; i != 3; ++i)
			{
				m_guiAttachmentList[i].gameObject.SetActive(false);
			}
			m_btnExtractAttachment.SetActive(true);
		}
	}
	
	
	public void OnDelMailItem(int _posIdx)
	{
		List<KDBMsg> msgList = KGameManager.Get().m_dbUserInfo.m_dbMsgList;
		// Removes the row's mail from the shared message list that UpdateUI pages over, then
		// redraws from page 0.
		msgList.Remove(m_guiMailItemList[_posIdx].m_dbMsg);
		m_curPageIdx = 0;
		m_mailContentLabel.text = string.Empty;
		UpdateUI(0);
	}
	
	public void OnMoveToNextPage()
	{
		// No bound check here: UpdateUI clamps m_curPageIdx and hides the arrow at each end.
		m_curPageIdx++;
		UpdateUI(m_curPageIdx);
	}
	
	public void OnMoveToPrePage()
	{
		m_curPageIdx--;
		UpdateUI(m_curPageIdx);
	}
	
	private void ClearContent()
	{
		m_mailContentLabel.text = string.Empty;
		for(int i = 0; i != m_guiAttachmentList.Length; ++i)
		{
			m_guiAttachmentList[i].gameObject.SetActive(false);
		}
		m_btnExtractAttachment.SetActive(false);
	}
	
	public void UpdateUI(int _pageIdx = 0)
	{
		ClearContent();
		List<KDBMsg> mailList = KGameManager.Get().m_dbUserInfo.m_dbMsgList;
		
		if(mailList.Count == 0)
		{
			m_curPageLabel.text = "0";
		}
		else
		{
			// The label uses m_curPageIdx as it is before the clamp below.
			m_curPageLabel.text = (m_curPageIdx + 1).ToString();
		}
		
		// Page count is the mail count divided by page size, rounded up: 17 mails at 8 per page
		// gives 2 with remainder 1, so 3 pages and finalPage 2.
		int totalPage = mailList.Count / m_maxItemPerPage;
		int remain = mailList.Count % m_maxItemPerPage;
		if(remain == 0)
		{
			m_totalPageLabel.text = totalPage.ToString();
		}
		else
		{
			m_totalPageLabel.text = (totalPage + 1).ToString();
		}
		
		int offset = mailList.Count % m_maxItemPerPage;
		if(offset != 0)
			totalPage += 1;
		int finalPage = totalPage - 1;
		m_prePageGO.SetActive(true);
		m_nextPageGO.SetActive(true);
		
		// Both checks can hit at once: with no mail finalPage is -1, so m_curPageIdx goes to 0,
		// then to -1, and both arrows hide.
		if(m_curPageIdx <= 0)
		{
			m_curPageIdx = 0;
			m_prePageGO.SetActive(false);
		}
		if(m_curPageIdx >= finalPage)
		{
			m_curPageIdx = finalPage;
			m_nextPageGO.SetActive(false);
		}
		
		if(mailList.Count == 0)
		{
			for(int i = 0; i != m_maxItemPerPage; ++i)
			{
				m_guiMailItemList[i].ShowEmptyMailItem();
			}
		}
		else
		{
			// Mails are stored oldest first; index newestIdx is the newest mail on this page, e.g. 17
			// mails, page 1, gives newestIdx = 8 and rows show mails 8 down to 1.
			int newestIdx = mailList.Count - 1 - _pageIdx * m_maxItemPerPage;
			
			int i = 0;
			for(; i != m_maxItemPerPage; ++i)
			{
				int mailIdx = newestIdx - i;
				// mailIdx reaches -1 on a short last page: 17 mails on page 2 gives newestIdx 0,
				// so only row 0 is bound and rows 1 to 7 are shown empty.
				if(mailIdx == -1)
					break;
				KDBMsg dbMsg = mailList[mailIdx];
				m_guiMailItemList[i].OnBindMail(dbMsg);
			}
			for(; i != m_maxItemPerPage; ++i)
			{
				m_guiMailItemList[i].ShowEmptyMailItem();
			}
		}
		
	}
	
	private void OnExtractAttachment()
	{
		// The busy hint stays up until a reply handler finishes the last attachment or reports a
		// failure.
		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		
		// Always claims attachment 0; each successful reply removes it, so repeated calls walk
		// through the list.
		KDBAttachment dbAttachment = m_guiMailItemList[m_curSelMailItemIdx].m_dbMsg.m_dbAttachmentList[0];
		
		if(dbAttachment.m_attachmentType == "ore")
		{
			// AddOreOrCoins takes the ore amount first and the gold amount second.
			GameClient.NetworkHelper.AddOreOrCoins(dbAttachment.m_count, 0);
		}
		else if(dbAttachment.m_attachmentType == "gold")
		{
			GameClient.NetworkHelper.AddOreOrCoins(0, dbAttachment.m_count);
		}
		else if(dbAttachment.m_attachmentType == "ammo")
		{
			// Ammo is sent by the ID of the user's ammo entry that has the attachment's ammo name.
			GameClient.NetworkHelper.AddAmmo(dbAttachment.m_count, KGameManager.Get().m_dbUserInfo.GetAmmo(dbAttachment.m_ammoName).m_ammoID);
		}
		else if(dbAttachment.m_attachmentType == "exp2")
		{
			GameClient.NetworkHelper.AddDouble(dbAttachment.m_count);
		}
		else if(dbAttachment.m_attachmentType == "spCard")
		{
		}
	}
	
	public void AddOreOrCoinsInvoke(bool _isOK)
	{
		// Replies that arrive while the panel is inactive are ignored.
		if(!gameObject.activeSelf)
			return;
		
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		KHintService hintService = KGameManager.Get().m_hintService;
		
		if(_isOK)
		{
			// Reads the current selection's attachment 0, the same one OnExtractAttachment sent a
			// request for.
			KDBMsg dbMsg = m_guiMailItemList[m_curSelMailItemIdx].m_dbMsg;
			KDBAttachment dbAttachment = dbMsg.m_dbAttachmentList[0];
			
			// Only ore and gold are applied here, the two types that share this reply; the hint
			// text is a localized prefix and item name followed by the count.
			if(dbAttachment.m_attachmentType == "ore")
			{
				userInfo.ModifyOre(dbAttachment.m_count);
				
				string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore) + ":  " + dbAttachment.m_count;
				hintService.m_hudText.Add(hintText, m_textClr, 1f);
			}
			if(dbAttachment.m_attachmentType == "gold")
			{
				userInfo.ModifyGold(dbAttachment.m_count);
				
				string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold) + ":  " + dbAttachment.m_count;
				hintService.m_hudText.Add(hintText, m_textClr, 1f);
			}
			
			// Dropping the claimed attachment, then either closing the busy hint or requesting the
			// next one, repeats until the mail has none left.
			dbMsg.m_dbAttachmentList.Remove(dbAttachment);
			if(dbMsg.m_dbAttachmentList.Count == 0)
			{
				hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			}
			else
			{
				OnExtractAttachment();
			}
		}
		else
		{
			hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			// On failure the attachment is kept, so the extract button stays visible; the panel is
			// pushed onto the hint stack before the error shows.
			hintService.AddStackGameObject(gameObject);
			hintService.ShowError("AddOreOrCoinsInvoke() - failed!!!");
		}
		
		// Redraws the slots and the extract button from the remaining attachments; with none left,
		// both are hidden.
		UpdateAttachmentUI();
	}
	
	public void AddAmmoInvoke(bool _isOK)
	{
		if(!gameObject.activeSelf)
			return;
		
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		KHintService hintService = KGameManager.Get().m_hintService;
		
		if(_isOK)
		{
			KDBMsg dbMsg = m_guiMailItemList[m_curSelMailItemIdx].m_dbMsg;
			KDBAttachment dbAttachment = dbMsg.m_dbAttachmentList[0];
			KDBAmmo dbAmmo = userInfo.GetAmmo(dbAttachment.m_ammoName);
			// The ammo count is raised through the quantity's EncryptVar property.
			dbAmmo.m_quantity.EncryptVar += dbAttachment.m_count;
			
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeAmmoText(dbAttachment.m_ammoName) + ":  " + dbAttachment.m_count;
			hintService.m_hudText.Add(hintText, m_textClr, 1f);
			
			dbMsg.m_dbAttachmentList.Remove(dbAttachment);
			if(dbMsg.m_dbAttachmentList.Count == 0)
			{
				hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			}
			else
			{
				OnExtractAttachment();
			}
		}
		else
		{
			hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			hintService.AddStackGameObject(gameObject);
			hintService.ShowError("AddAmmoInvoke() - failed!!!");
		}
		
		UpdateAttachmentUI();
	}
	
	
	public void AddExp2Invoke(bool _isOK)
	{
		if(!gameObject.activeSelf)
			return;
		
		KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
		KHintService hintService = KGameManager.Get().m_hintService;
		
		if(_isOK)
		{
			KDBMsg dbMsg = m_guiMailItemList[m_curSelMailItemIdx].m_dbMsg;
			KDBAttachment dbAttachment = dbMsg.m_dbAttachmentList[0];
			
			// Adds the count to m_exp2Num locally, answering the AddDouble request.
			userInfo.m_exp2Num += dbAttachment.m_count;
			
			string hintText = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2) + ":  " + dbAttachment.m_count;
			hintService.m_hudText.Add(hintText, m_textClr, 1f);
			
			dbMsg.m_dbAttachmentList.Remove(dbAttachment);
			if(dbMsg.m_dbAttachmentList.Count == 0)
			{
				hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			}
			else
			{
				OnExtractAttachment();
			}
		}
		else
		{
			hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
			hintService.AddStackGameObject(gameObject);
			hintService.ShowError("AddExp2Invoke() - failed!!!");
		}
		
		UpdateAttachmentUI();
	}
}
