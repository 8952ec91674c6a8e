/*
 * Keeps a unit's captain slot row in step with the user's rank, the slots bought for that unit and
 * the technologies mounted in it, and runs the buy-slot flow. UpdateAllCptSlotUI repaints every
 * slot, and OnEnable calls it again with the last stored unit each time the panel is shown. A
 * purchase goes OnBuySlot (message), then a question dialog, then ConfirmBuySlot (network
 * request), then BuySlotInvoke (result message). m_requestBuySlotIdx carries the chosen slot
 * between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

//! gui for captain slot list
public class KGuiCptSlotList : MonoBehaviour
{
    public KDBUnit m_curDBUnit;
    public KGuiSlot[] m_guiSlot;

    KMsgHandler1<int> m_msgOnBuySlot;
    KMsgHandler1<bool> m_msgBuySlotInvoke;
    /// <summary>
    /// Slot number chosen in OnBuySlot and read back in BuySlotInvoke; it stays -1 until the first
    /// request.
    /// </summary>
    public int m_requestBuySlotIdx = -1;

    void Awake()
    {
        // Both handlers listen on message names, and the unsubscribes in OnDestroy keep them from
        // outliving this component.
        m_msgOnBuySlot = new KMsgHandler1<int>(OnBuySlot);
        m_msgOnBuySlot.SubscribeMsg("OnBuySlot", -1);

        m_msgBuySlotInvoke = new KMsgHandler1<bool>(BuySlotInvoke);
        m_msgBuySlotInvoke.SubscribeMsg("BuySlotInvoke", -1);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnBuySlot);
        KMessageManager.UnSubscribeMsg(m_msgBuySlotInvoke);
    }

    /// <summary>
    /// Repaints in two passes. The first sets each slot's lock state and default name by slot type.
    /// The second gives every non-null technology in _curDBUnit.m_slots its icon and name at the
    /// same index, so it must run last to override the default look. Every mounted tech name must
    /// be a key of _mapGuiEquipment, or the lookup throws.
    /// </summary>
    public void UpdateAllCptSlotUI(KDBUserInfo _dbUserInfo, KDBRank _dbUserRank, KDBUnit _curDBUnit, Dictionary<string, KGuiEquipment> _mapGuiEquipment)
    {
        m_curDBUnit = _curDBUnit;

        // update the sprite & description of each slot
        for (int i = 0; i != m_guiSlot.Length; ++i)
        {
            KGuiSlot slot = m_guiSlot[i];

            if (slot.m_eSlotType == KGuiSlot.ESlotType.eRankSlot)  // rank slot
            {
                // update rank slot sprite
                KDBRank rank = _dbUserInfo.GetRank(_dbUserInfo.m_rankSlot[i]);
                // The slot is locked when the user's rank level is below the level the slot
                // requires; the labels then show that required rank and the slot button is
                // disabled.
                if (_dbUserRank.m_rankLevel < rank.m_rankLevel)
                {
                    slot.m_slotSprite.spriteName = m_guiSlot[i].m_spriteLock;
                    slot.m_mountDescGO.SetActive(false);
                    slot.m_rankDesc.enabled = true;

                    slot.m_rankLabel.enabled = true;
                    slot.m_rankLabel.text = _dbUserInfo.GetRankLocalizeID(rank.m_rankName);
                    slot.m_rankSprite.enabled = true;
                    slot.m_rankSprite.spriteName = _dbUserInfo.GetRankSpriteID(rank.m_rankName);

                    slot.m_btnCollider.enabled = false;
                }
                else
                {
                    m_guiSlot[i].m_slotSprite.spriteName = m_guiSlot[i].m_spriteUnlock;
                    m_guiSlot[i].m_mountDescGO.SetActive(true);
                    slot.m_rankDesc.enabled = false;
                    slot.m_rankLabel.enabled = false;
                    slot.m_rankSprite.enabled = false;
                    slot.m_btnCollider.enabled = true;
                }
            }
            else if (slot.m_eSlotType == KGuiSlot.ESlotType.ePaySlot)  // pay slot
            {
                // Pay slots follow six earlier entries, so gui slot 6 reads m_paySlot[0] and gui
                // slot 7 reads m_paySlot[1].
                int slotIdx = i - 6; // paySlot

                // Zero means not yet bought, so the buy button replaces the slot button.
                if (_curDBUnit.m_paySlot[slotIdx] == 0)
                {                    
                    slot.m_slotSprite.spriteName = m_guiSlot[i].m_spriteLock;
                    slot.m_mountDescGO.SetActive(false);

                    slot.m_btnCollider.enabled = false;
                    slot.m_buySlotBtn.SetActive(true);
                }
                else
                {
                    m_guiSlot[i].m_slotSprite.spriteName = m_guiSlot[i].m_spriteUnlock;
                    m_guiSlot[i].m_mountDescGO.SetActive(true);

                    slot.m_btnCollider.enabled = true;
                    slot.m_buySlotBtn.SetActive(false);
                }
            }

            // update slot name: EN / JP / TW
            m_guiSlot[i].m_slotDescLabel.text = KLocalizeManager.GetLocalizeText("eTxt_CptSlot") + (i + 1).ToString();
        }

        // update the sprite & description of each equipment
        for (int i = 0; i != _curDBUnit.m_slots.Length; ++i)
        {
            KDBTechnology tech = _curDBUnit.m_slots[i];
            if (tech != null)
            {
                KGuiEquipment equip = _mapGuiEquipment[tech.m_techName];
                m_guiSlot[i].m_slotSprite.spriteName = equip.m_equipIcon.spriteName;
                m_guiSlot[i].m_slotDescLabel.text = KLocalizeManager.GetLocalizeText("eTech_" + equip.m_equipName);
                m_guiSlot[i].m_mountDescGO.SetActive(false);
            }
        }
    }

    public void UpdateCptSlotUI(int _idx, KGuiEquipment _guiEquip)
    {
        m_guiSlot[_idx].m_slotSprite.spriteName = _guiEquip.m_equipIcon.spriteName;
        m_guiSlot[_idx].m_slotDescLabel.text = _guiEquip.m_equipLabel.text;
        m_guiSlot[_idx].m_mountDescGO.SetActive(false);
    }

    public void ResetCptSlotUI(int _idx)
    {
        m_guiSlot[_idx].m_slotSprite.spriteName = m_guiSlot[_idx].m_spriteUnlock;
        m_guiSlot[_idx].m_mountDescGO.SetActive(true);
        m_guiSlot[_idx].m_slotDescLabel.text = KLocalizeManager.GetLocalizeText("eTxt_CptSlot") + (_idx + 1).ToString();
    }

    void OnBuySlot(int _idx)
    {
        m_requestBuySlotIdx = _idx;

        KHintService hintSvr = KGameManager.Get().m_hintService;

        // Without enough gold the method stops here with an error, and no question or request is
        // made.
        if (KGameManager.Get().m_dbUserInfo.m_gold.EncryptVar < KGameManager.Get().m_dbUserInfo.m_buySlotCost)
        {
            hintSvr.ShowError(KLocalizeManager.EMsgID.eDesc_NotEnough50GoldToBuySlot);
            return;
        }

        hintSvr.ShowQuestion(KLocalizeManager.EMsgID.eDesc_QuestBuySlot);
        hintSvr.m_callBackGO = this.gameObject;
        // These strings name this component's ConfirmBuySlot and CancelLottery methods, so
        // renaming either method means changing them too.
        hintSvr.m_yesCallBack = "ConfirmBuySlot";
        hintSvr.m_noCallBack = "CancelLottery";
    }

    void ConfirmBuySlot()
    {
        Debug.Log("BuySlot: " + m_curDBUnit.m_unitID + " : " + m_requestBuySlotIdx);
        // Gold is not taken here; BuySlotInvoke deducts it only when the result is OK.
        GameClient.NetworkHelper.BuySlot(m_curDBUnit.m_unitID, m_requestBuySlotIdx);

        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    void CancelLottery()
    {
    }

    void BuySlotInvoke(bool _isOK)
    {
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

        if (_isOK)
        {
            // The stored index is used as a 1-based slot number: 8 gives gui slot 7 and
            // m_paySlot[1]. The slot is then marked bought and repainted like the unlocked
            // pay-slot branch of UpdateAllCptSlotUI.
            int slotIdx = m_requestBuySlotIdx - 1;
            m_curDBUnit.m_paySlot[slotIdx - 6] = 1;
            m_guiSlot[slotIdx].m_slotSprite.spriteName = m_guiSlot[slotIdx].m_spriteUnlock;
            m_guiSlot[slotIdx].m_mountDescGO.SetActive(true);

            m_guiSlot[slotIdx].m_btnCollider.enabled = true;
            m_guiSlot[slotIdx].m_buySlotBtn.SetActive(false);

            KGameManager.Get().m_dbUserInfo.ModifyGold(-KGameManager.Get().m_dbUserInfo.m_buySlotCost);
        }
    }

    void OnEnable()
    {
        KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
        // Relies on m_curDBUnit already being set and on the equipment panel's map being filled by
        // InitPanel.
        UpdateAllCptSlotUI(userInfo, userInfo.GetUserRank(), m_curDBUnit, KGameManager.GetGuiEquipmentPanel().m_mapGuiEquipment);
    }
}
