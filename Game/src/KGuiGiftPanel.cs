/*
 * Gift pack dialog. ShowGiftPack fills the item slots from a pack's attachments and remembers that
 * pack. GetGift sends the claim request for it and shows a busy indicator. The server's reply
 * arrives through the "ReceiveGiftInvoke" message, which is subscribed in Awake and removed in
 * OnDestroy. On success the handler credits each attachment to the local user data, shows one HUD
 * hint per reward, removes the pack from the user's gift list and asks the entry state for the
 * next gift.
 */
using UnityEngine;

public class KGuiGiftPanel : MonoBehaviour 
{
    public KGuiGiftItem[] m_guiGiftItemList;
    public UILabel m_giftDescLabel;
    private KDBGiftPack m_curDBGiftPack;
    private KMsgHandler1<EServerResponse> m_msgReceiveGiftInvoke;

    //==========================================================
	void Awake()
    {
        m_msgReceiveGiftInvoke = new KMsgHandler1<EServerResponse>(ReceiveGiftInvoke);
        m_msgReceiveGiftInvoke.SubscribeMsg("ReceiveGiftInvoke");
    }

	//==========================================================
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgReceiveGiftInvoke);
    }

    //==========================================================
    public void ShowGiftPack(KDBGiftPack _dbGiftPack)
    {
        // GetGift and ReceiveGiftInvoke both act on the last pack shown, so calling ShowGiftPack
        // again before the reply arrives changes which pack gets credited.
        m_curDBGiftPack = _dbGiftPack;
        m_giftDescLabel.text = _dbGiftPack.m_title;
        int index = 0;
        // This loop fills one slot per attachment, so the pack must not hold more attachments than
        // m_guiGiftItemList has slots. The loop leaves index at the attachment count, where the
        // second loop starts.
        for (; index != _dbGiftPack.m_dbAttachmentList.Count; ++index)
        {
            KDBAttachment dbAttachment = _dbGiftPack.m_dbAttachmentList[index];
            m_guiGiftItemList[index].ShowGift(dbAttachment);
            m_guiGiftItemList[index].gameObject.SetActive(true);
        }

        // Hides the remaining slots: for example, 3 attachments and 5 slots leaves slots 3 and 4
        // inactive.
        for (; index != m_guiGiftItemList.Length; ++index)
        {
            m_guiGiftItemList[index].gameObject.SetActive(false);
        }
    }

    //==========================================================
    private void GetGift()
    {
        GameClient.NetworkHelper.ReceiveGift(m_curDBGiftPack.m_packID);
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    //==========================================================
    private void ReceiveGiftInvoke(EServerResponse _eSR)
    {
        // The busy indicator shown by GetGift is cleared for both outcomes before the response is
        // examined.
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        // eReceiveGift_Error only clears the busy indicator, so the pack stays in the user's gift
        // list.
        switch (_eSR)
        {
            case EServerResponse.eReceiveGift_OK:
                {
                    KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
                    KHintService hintService = KGameManager.Get().m_hintService;
                    for (int index = 0; index != m_curDBGiftPack.m_dbAttachmentList.Count; ++index)
                    {
                        KDBAttachment dbAttachment = m_curDBGiftPack.m_dbAttachmentList[index];
                        //----------------
                        if (dbAttachment.m_attachmentType == "ore")
                        {
                            dbUserInfo.ModifyOre(dbAttachment.m_count);
                            hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore) + " +" + dbAttachment.m_count.ToString(), Color.yellow, 1.0f);
                        }
                        else if (dbAttachment.m_attachmentType == "gold")
                        {
                            dbUserInfo.ModifyGold(dbAttachment.m_count);
                            hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold) + " +" + dbAttachment.m_count.ToString(), Color.yellow, 1.0f);
                        }
                        else if (dbAttachment.m_attachmentType == "ammo")
                        {
                            KDBAmmo dbAmmo = dbUserInfo.GetAmmo(dbAttachment.m_ammoName);
                            // Ammo is added straight to the named ammo's stored quantity, not
                            // through a Modify method like ore and gold.
                            dbAmmo.m_quantity.EncryptVar += dbAttachment.m_count;
                            hintService.ShowHUDHint(dbAmmo.GetLocalizeText() + " +" + dbAttachment.m_count.ToString(), Color.yellow, 1.0f);
                        }
                        else if (dbAttachment.m_attachmentType == "exp2")
                        {
                            dbUserInfo.m_exp2Num += dbAttachment.m_count;
                            hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2) + " +" + dbAttachment.m_count.ToString(), Color.yellow, 1.0f);
                        }
                        else if (dbAttachment.m_attachmentType == "spCard")
                        {
                            dbUserInfo.m_spCardNum += dbAttachment.m_count;
                            hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_SpCard) + " +" + dbAttachment.m_count.ToString(), Color.yellow, 1.0f);
                        }
                    }
                    //----------------
                    dbUserInfo.m_dbGiftPack.Remove(m_curDBGiftPack);
                    KGameManager.Get().m_entryState.GetNextGift();
                }
                break;

            case EServerResponse.eReceiveGift_Error:
                break;
        }
    }
}
