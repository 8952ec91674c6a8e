/*
 * Fills a fixed list of leaderboard rows from the user's stored leaderboard entries and handles
 * friend requests made from those rows. ShowLeaderboardPanel writes one row per entry into slots 0
 * to 19, marks the user's own entry with the focus sprite, tints the other rows in alternating
 * colours and blanks the unused slots. Slot 20 is a separate row for the user's entry from
 * yesterday. InitPanel must run first so the "LeaderboardRequestFriend" message reaches
 * LeaderboardRequestFriend, which reads the player name from the row it is given.
 */
using UnityEngine;

public class KGuiLeaderboardPanel : MonoBehaviour 
{
    public KGuiLeaderboardItem[] m_guiLeaderboardItemList;
    /// <summary>
    /// Created in InitPanel rather than Awake, so friend requests arrive only after InitPanel has
    /// been called.
    /// </summary>
    private KMsgHandler1<int> m_msgLeaderboardRequestFriend;
    /// <summary>
    /// Background tints for rows that are not the user's: even row indexes use m_clr1 and odd ones
    /// use m_clr2.
    /// </summary>
    public Color m_clr1;
    public Color m_clr2;
    public string m_defaultSprite;
    /// <summary>
    /// Sprite for the user's own row; m_defaultSprite is used for every other filled row.
    /// </summary>
    public string m_focusSprite;

	//=================================================================
    public void InitPanel()
    {
        m_msgLeaderboardRequestFriend = new KMsgHandler1<int>(LeaderboardRequestFriend);
        m_msgLeaderboardRequestFriend.SubscribeMsg("LeaderboardRequestFriend");
    }

	//=================================================================
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgLeaderboardRequestFriend);
    }

	//=================================================================
    public void ShowLeaderboardPanel()
    {
        gameObject.SetActive(true);
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        //-----------------------------------
        int index = 0;
        // Assumes at most 20 entries; the second loop hides slots from the entry count up to 20.
        for (; index != dbUserInfo.m_dbLeaderboardItemList.Count; ++index)
        {
            KGuiLeaderboardItem guiLBI = m_guiLeaderboardItemList[index];
            KDBLeaderBoardItem dbLBI = dbUserInfo.m_dbLeaderboardItemList[index];
            //----------
            guiLBI.m_rankLabel.enabled = true;
            // Re-enabled on every call because an earlier call with fewer entries may have
            // disabled these in the second loop.
            guiLBI.m_playerNameLabel.enabled = true;
            guiLBI.m_militaryRankIcon.enabled = true;
            guiLBI.m_expLabel.enabled = true;
            guiLBI.m_fightCntLabel.enabled = true;
            guiLBI.m_victoryCntLabel.enabled = true;
            guiLBI.m_failureCntLabel.enabled = true;
            //----------
            guiLBI.m_rankLabel.text = dbLBI.m_idx.ToString();
            // The rank label just above shows the entry's own m_idx, not the row position.
            guiLBI.m_playerNameLabel.text = dbLBI.m_userName;
            // The icon name comes from GetRankSpriteID using the entry's rank level.
            guiLBI.m_militaryRankIcon.spriteName = dbUserInfo.GetRankSpriteID(dbLBI.m_dbRank.m_rankLevel);
            guiLBI.m_expLabel.text = dbLBI.m_exp.ToString();
            guiLBI.m_fightCntLabel.text = dbLBI.m_fightCnt.ToString();
            guiLBI.m_victoryCntLabel.text = dbLBI.m_victoryCnt.ToString();
            guiLBI.m_failureCntLabel.text = dbLBI.m_defeatedCnt.ToString();
            //----------
            if (dbLBI.m_userID == dbUserInfo.m_userID)
            {
                // The user's own row is untinted white with the focus sprite, whatever its row
                // parity.
                guiLBI.m_bk.color = Color.white;
                guiLBI.m_bk.spriteName = m_focusSprite;
            }
            else
            {
                // Example: the entry in row 0 gets m_clr1, row 3 gets m_clr2, unless that row is
                // the user's.
                int remainder = index % 2;
                if (remainder == 0)
                    guiLBI.m_bk.color = m_clr1;
                else
                    guiLBI.m_bk.color = m_clr2;
                guiLBI.m_bk.spriteName = m_defaultSprite;
            }
        }

        // Hides only the labels and icon, not the background, so empty rows keep their last
        // background.
        for (; index != 20; ++index)
        {
            KGuiLeaderboardItem guiLBI = m_guiLeaderboardItemList[index];
            guiLBI.m_rankLabel.enabled = false;
            guiLBI.m_playerNameLabel.enabled = false;
            guiLBI.m_militaryRankIcon.enabled = false;
            guiLBI.m_expLabel.enabled = false;
            guiLBI.m_fightCntLabel.enabled = false;
            guiLBI.m_victoryCntLabel.enabled = false;
            guiLBI.m_failureCntLabel.enabled = false;
        }
        //-------------------------------------------------
        KGuiLeaderboardItem backItem = m_guiLeaderboardItemList[20];
        // Slot 20 needs an array of at least 21 items. With no entry for yesterday, it shows "--",
        // the user's current name, zero counts and a fixed rank sprite.
        if (dbUserInfo.m_yesterdayLBI == null)
        {
            backItem.m_rankLabel.text = "--";
            backItem.m_playerNameLabel.text = dbUserInfo.m_userName;
            backItem.m_militaryRankIcon.spriteName = "rank1_PVT";
            backItem.m_expLabel.text = "0";
            backItem.m_fightCntLabel.text = "0";
            backItem.m_victoryCntLabel.text = "0";
            backItem.m_failureCntLabel.text = "0";
        }
        else
        {
            // Otherwise every field is copied from yesterday's entry, including that entry's
            // stored name.
            backItem.m_rankLabel.text = dbUserInfo.m_yesterdayLBI.m_idx.ToString();
            backItem.m_playerNameLabel.text = dbUserInfo.m_yesterdayLBI.m_userName;
            backItem.m_militaryRankIcon.spriteName = dbUserInfo.GetRankSpriteID(dbUserInfo.m_yesterdayLBI.m_dbRank.m_rankLevel);
            backItem.m_expLabel.text = dbUserInfo.m_yesterdayLBI.m_exp.ToString();
            backItem.m_fightCntLabel.text = dbUserInfo.m_yesterdayLBI.m_fightCnt.ToString();
            backItem.m_victoryCntLabel.text = dbUserInfo.m_yesterdayLBI.m_victoryCnt.ToString();
            backItem.m_failureCntLabel.text = dbUserInfo.m_yesterdayLBI.m_defeatedCnt.ToString();
        }
    }

	//=================================================================
    public void HideLeaderboardPanel()
    {
        // Only deactivates the panel; the message subscription stays active.
        gameObject.SetActive(false);
    }

    //==========================================================
    private void LeaderboardRequestFriend(int _idx)
    {
        // Uses the name shown in row _idx, so it must follow ShowLeaderboardPanel and index a
        // filled row.
        KGuiLeaderboardItem guiItem = m_guiLeaderboardItemList[_idx];
        // The network request needs the user to have a name set.
        if (KGameManager.Get().m_dbUserInfo.m_hasName)
            GameClient.NetworkHelper.RequestFriend(guiItem.m_playerNameLabel.text, string.Empty);
        // The name is added even when no request is sent because the user has no name yet.
        KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Add(guiItem.m_playerNameLabel.text);
    }
}
