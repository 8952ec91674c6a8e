/*
 * Shows pending friend requests one at a time, always the head of the user's request list, and
 * sends approve or refuse to the server. DealRequestFriendInvoke handles the reply: after an
 * approval it may register the new friend, then it drops the head and either shows the next
 * request or closes the panel and restores the relation view. Awake subscribes the reply handler
 * and OnDestroy unsubscribes it.
 */
using UnityEngine;

using System.Collections.Generic;

public class KGuiRequestFriendPanel : MonoBehaviour 
{
    public UILabel m_name;
    public UISprite m_rankSprite;
    public UILabel m_rankID;
    public UISprite m_headIcon;
    public UILabel m_verifyLabel;

    public KGuiRelationPanel m_uiRelationPanel;

    /// <summary>
    /// Request on display; when set it is the first entry of the request list.
    /// </summary>
    public KDBRequestFriend m_dbRequestFriend;



    KMsgHandler1<bool> m_msgDealRequestFriendInvoke;

    void Awake()
    {
        m_msgDealRequestFriendInvoke = new KMsgHandler1<bool>(DealRequestFriendInvoke);
        m_msgDealRequestFriendInvoke.SubscribeMsg("DealRequestFriendInvoke");
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgDealRequestFriendInvoke);
    }

    /// <summary>
    /// Panel is activated even when the list is empty, in which case the labels keep their previous
    /// text.
    /// </summary>
    public void ShowRequestFriendInfo()
    {
        gameObject.SetActive(true);

        if (KGameManager.Get().m_dbUserInfo.m_dbRequestFriendList.Count == 0)
        {
            return;
        }

        m_dbRequestFriend = KGameManager.Get().m_dbUserInfo.m_dbRequestFriendList[0];

        m_name.text = m_dbRequestFriend.m_name;
        m_verifyLabel.text = m_dbRequestFriend.m_verifyMsg;
        m_headIcon.spriteName = "headIcon" + m_dbRequestFriend.m_headIcon;
        m_rankSprite.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(m_dbRequestFriend.m_rankID);
        m_rankID.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(m_dbRequestFriend.m_rankID);
    }
    /// <summary>
    /// Records which button was pressed, read when the server reply arrives.
    /// </summary>
    bool m_isApproveFriend = true;
    public void AgreeFriend()
    {
        m_isApproveFriend = true;
        // Only approval shows a busy indicator; the reply handler hides it in either case.
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        GameClient.NetworkHelper.DealRequestFriendForYES(m_dbRequestFriend.m_userID);      
    }

    public void RefuseFriend()
    {
        m_isApproveFriend = false;
        GameClient.NetworkHelper.DealRequestFriendForNO(m_dbRequestFriend.m_userID);
    }

    /// <summary>
    /// On failure only the busy indicator is hidden, and the request stays at the head for another
    /// try.
    /// </summary>
    void DealRequestFriendInvoke(bool _isOK)
    {
        KGameManager.Get().m_hintService.ShowBusy(false);
        
        if (_isOK)
        {
            if(m_isApproveFriend)
            {
                // Friend is only created when no known person already has this id.
                if(KGameManager.Get().m_dbUserInfo.GetDBPersonByGuid(m_dbRequestFriend.m_userID) == null)
                {
                    //add new friend
                    KDBPerson newFriend = new KDBPerson();
                    newFriend.m_id = m_dbRequestFriend.m_userID;
                    newFriend.m_name = m_dbRequestFriend.m_name;
                    // "N" maps to icon index 1; any other value is parsed as an integer, and
                    // int.Parse throws on non-numeric text.
                    if (m_dbRequestFriend.m_headIcon == "N")
                    {
                        newFriend.m_headIconIdx = 1;
                    }
                    else
                    {
                        newFriend.m_headIconIdx = int.Parse(m_dbRequestFriend.m_headIcon);
                    }
                    
                    newFriend.m_rank = m_dbRequestFriend.m_rankID;

                    // Only an m_isOnline value of 1 marks the friend online; any other value means
                    // offline.
                    if (m_dbRequestFriend.m_isOnline == 1)
                    {
                        newFriend.IsOnline = true;
                    }
                    else
                    {
                        newFriend.IsOnline = false;
                    }

                    // Relation panel is notified only when RegisterFriend returns true.
                    if (KGameManager.Get().m_dbUserInfo.RegisterFriend(newFriend))
                    {
                        m_uiRelationPanel.AddNewFriend(newFriend);
                    }

                }
            }

            List<KDBRequestFriend> requestFriendList = KGameManager.Get().m_dbUserInfo.m_dbRequestFriendList;
            // Head is removed only when the list is not already empty; the panel then either
            // closes and restores the hidden view or shows the next request.
            if (requestFriendList.Count != 0)
            {
                requestFriendList.RemoveAt(0);
            }
            if (requestFriendList.Count == 0)
            {
                m_uiRelationPanel.RecoveryUI();
                this.gameObject.SetActive(false);
            }
            else
            {
                ShowRequestFriendInfo();
            }

            // Waiting count is synced to what is left in the list.
            KGameManager.Get().m_dbUserInfo.m_waitApproveNum = requestFriendList.Count;
        }

    }

}
