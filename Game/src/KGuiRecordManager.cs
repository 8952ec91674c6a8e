/*
 * Fills a fixed set of scoreboard rows with the live combat players, ranked by a combined value,
 * and handles the add-friend action on a row. InitPanel must run first: it stores each row's index
 * in its m_guiInt parameter and subscribes CombatRequestFriend to the "CombatRequestFriend"
 * message. Rank rebuilds every row from the player objects under the game manager's player list.
 * It runs once when the panel is enabled and again whenever m_updateTimer fires in Update.
 * ShowFinalRecord and Reset switch the close button and result banners between the end-of-match
 * and in-match states.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiRecordManager : MonoBehaviour
{
    /// <summary>
    /// Scoreboard rows in display order; slot 0 receives the highest-ranked player, and rows past
    /// the player count are blanked.
    /// </summary>
    public KGuiPlayerRecord[] m_records;
    public GameObject m_close;
    public GameObject m_victory;
    public GameObject m_failure;
    public GameObject m_draw;
    /// <summary>
    /// Handler for the "CombatRequestFriend" message; it is created in InitPanel and released in
    /// OnDestroy.
    /// </summary>
    private KMsgHandler1<int> m_msgCombatRequestFriend;
    /// <summary>
    /// Throttles Update so the board is rebuilt only when this timer's Update returns true, not
    /// every frame.
    /// </summary>
    private KTimer m_updateTimer = new KTimer(3f);
    public Color m_friendClr = new Color(0f, 1f, 0f, 1f);
    public Color m_enemyClr = new Color(1f, 0f, 0f, 1f);

    public void InitPanel()
    {
        for (int i = 0; i != m_records.Length; ++i)
        {
            // Each row carries its own array index, and CombatRequestFriend indexes m_records with
            // the int it receives, so that int must be a row index.
            m_records[i].m_guiInt.m_param1 = i;
        }
        m_msgCombatRequestFriend = new KMsgHandler1<int>(CombatRequestFriend);
        m_msgCombatRequestFriend.SubscribeMsg("CombatRequestFriend", -1);
    }

    void OnDestroy()
    {
        // Pairs with the subscription made in InitPanel.
        KMessageManager.UnSubscribeMsg(m_msgCombatRequestFriend);
    }

    void OnEnable()
    {
        // Refreshes immediately on show instead of waiting for the timer.
        Rank();
    }

	void Update()
    {
        if (m_updateTimer.Update())
        {
            Rank();
        }
	}

    void CombatRequestFriend(int _idx)
    {
        // _idx must be a valid m_records index.
        KGuiPlayerRecord record = m_records[_idx];
        // The network friend request is sent only when the local user has a name, but the row
        // switches to the requested state either way.
        if (KGameManager.Get().m_dbUserInfo.m_hasName)
        {
            GameClient.NetworkHelper.RequestFriend(record.m_name.text, string.Empty);
        }
        record.m_addFriendBtn.SetActive(false);
        record.m_friendDesc.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_RequestFriend);
        record.m_friendDesc.enabled = true;
        // Recording the name here makes later Rank passes keep this row in the requested state
        // instead of showing the add button again.
        KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Add(record.m_name.text);
    }

    void Rank()
    {
        // The parameterless GetComponentsInChildren overload returns only active KPlayerInfo
        // components.
        KPlayerInfo[] playerInfoArray = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        
        // Rank players by score & kills & deaths
        SortedDictionary<int, List<KPlayerInfo>> sortedPlayerDic = new SortedDictionary<int,List<KPlayerInfo>>();
        // Counts only players that pass both filters below; it drives slot placement and decides
        // which trailing rows are blanked.
        int playerCnt = 0;
        for(int i = 0; i != playerInfoArray.Length; ++i)
        {
            KPlayerInfo pi = playerInfoArray[i];
            if (pi.m_eState == KPlayerInfo.EState.eCountdownDestory)
            {
                continue;
            }
            if (pi.m_ePlayerRole != KPlayerInfo.EPlayerRole.ePlayer)
            {
                continue;
            }
            // The sort key is score plus kills minus deaths, e.g. score 120, 5 kills and 2 deaths
            // give 123; players with equal keys share one list and later one rank.
            int score = pi.m_score.EncryptVar + pi.m_killCnt - pi.m_deadCnt;
            List<KPlayerInfo> playerList;
            // SortedDictionary iterates keys in ascending order, so the lowest combined value is
            // visited first.
            if (sortedPlayerDic.TryGetValue(score, out playerList))
            {
                playerList.Add(pi);
                ++playerCnt;
            }
            else
            {
                playerList = new List<KPlayerInfo>();
                playerList.Add(pi);
                ++playerCnt;
                sortedPlayerDic.Add(score, playerList);
            }
        }

        // Worked example: keys 5 (two players) and 10 (one player) give playerCnt 3 and maxRank 2.
        // The 5-group is visited first with baseIdx 0, so both of its players show rank 2 and land
        // in slots 2 and 1. The 10-group has baseIdx 1, shows rank 1 and lands in slot 0.
        int rank = 0;
        int maxRank = sortedPlayerDic.Count;
        int baseIdx = 0;
        foreach (KeyValuePair<int, List<KPlayerInfo>> pair in sortedPlayerDic)
        {
            List<KPlayerInfo> playerList = pair.Value;
            for(int i = 0;i!=playerList.Count;++i)
            {
                // Rows are tinted by faction relative to the local player, so the local player's
                // own faction gets the friend colour.
                Color clr = m_friendClr;
                if (KGameManager.Get().m_combatState.m_localPI.m_facID != playerList[i].m_facID)
                {
                    clr = m_enemyClr;
                }
                // rank counts the players placed so far, so idx walks from the last slot upward as
                // ascending keys are visited.
                ++rank;
                int idx = playerCnt - rank;
                // When there are more players than rows, the lowest-keyed players get an idx past
                // the end and are dropped, so only the top m_records.Length are shown.
                if (idx >= m_records.Length)
                {
                    continue;
                }
                // Tied players share a displayed rank because baseIdx advances once per key group,
                // not per player, so ranks have no gaps after ties.
                int realRank = maxRank - baseIdx;
                m_records[idx].m_rank.text = realRank.ToString();
                m_records[idx].m_rank.color = clr;
                m_records[idx].m_rankIcon.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(playerList[i].m_rank);
                // The VIP icon shows only from level 2 upward, using the sprite named vip plus the
                // level.
                if (playerList[i].m_vipLevel > 1)
                {
                    m_records[idx].m_vipIcon.enabled = true;
                    m_records[idx].m_vipIcon.spriteName = "vip" + playerList[i].m_vipLevel.ToString();
                }
                else
                {
                    m_records[idx].m_vipIcon.enabled = false;
                }
                m_records[idx].m_headIcon.spriteName = "headIcon" + playerList[i].m_headIconIdx.ToString();
                if (playerList[i] == KGameManager.Get().m_combatState.m_localPI)
                {
                    m_records[idx].m_highLightBK.enabled = true;
                }
                else
                {
                    m_records[idx].m_highLightBK.enabled = false;
                }
                m_records[idx].m_name.text = playerList[i].name;
                m_records[idx].m_name.color = clr;
                m_records[idx].m_score.text = playerList[i].m_score.EncryptVar.ToString();
                m_records[idx].m_score.color = clr;
                m_records[idx].m_killCnt.text = playerList[i].m_killCnt.ToString();
                m_records[idx].m_killCnt.color = clr;
                m_records[idx].m_deadCnt.text = playerList[i].m_deadCnt.ToString();
                m_records[idx].m_deadCnt.color = clr;
                // Friend column precedence: AI, then the local player, then an existing friend,
                // then a request sent during this match, otherwise the add button.
                if (playerList[i].m_isAI)
                {
                    m_records[idx].m_friendDesc.enabled = true;
                    m_records[idx].m_friendDesc.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_AI);
                    m_records[idx].m_friendDesc.color = clr;
                    m_records[idx].m_addFriendBtn.SetActive(false);
                }
                else if (KGameManager.Get().m_combatState.m_localPI == playerList[i])
                {
                    m_records[idx].m_friendDesc.enabled = true;
                    m_records[idx].m_friendDesc.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Myself);
                    m_records[idx].m_friendDesc.color = clr;
                    m_records[idx].m_addFriendBtn.SetActive(false);
                }
                else
                {
                    KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
                    if (dbUserInfo.GetDBPersonByName(playerList[i].name) != null)
                    {
                        m_records[idx].m_friendDesc.enabled = true;
                        m_records[idx].m_friendDesc.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Friend);
                        m_records[idx].m_friendDesc.color = clr;
                        m_records[idx].m_addFriendBtn.SetActive(false);
                    }
                    else if (KGameManager.Get().m_dbUserInfo.m_combatRequestFriendList.Contains(playerList[i].name))
                    {
                        m_records[idx].m_addFriendBtn.SetActive(false);
                        m_records[idx].m_friendDesc.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_RequestFriend);
                        m_records[idx].m_friendDesc.enabled = true;
                    }
                    else
                    {                      
                        m_records[idx].m_friendDesc.enabled = false;
                        m_records[idx].m_addFriendBtn.SetActive(true);
                    }
                }
                // Re-enables elements that an earlier pass may have hidden in the blanking loop
                // below.
                m_records[idx].m_rank.enabled = true;
                m_records[idx].m_rankIcon.enabled = true;
                m_records[idx].m_headIcon.enabled = true;
                m_records[idx].m_name.enabled = true;
                m_records[idx].m_score.enabled = true;
                m_records[idx].m_killCnt.enabled = true;
                m_records[idx].m_deadCnt.enabled = true;
            }
            ++baseIdx;
        }
        // Rows from playerCnt to the end have no player and are hidden element by element; when
        // playerCnt is at least the row count, nothing is hidden.
        if (playerCnt < m_records.Length)
        {
            for (int i = playerCnt; i != m_records.Length; ++i)
            {
                m_records[i].m_rank.enabled = false;
                m_records[i].m_vipIcon.enabled = false;
                m_records[i].m_rankIcon.enabled = false;
                m_records[i].m_headIcon.enabled = false;
                m_records[i].m_highLightBK.enabled = false;
                m_records[i].m_name.enabled = false;
                m_records[i].m_score.enabled = false;
                m_records[i].m_killCnt.enabled = false;
                m_records[i].m_deadCnt.enabled = false;
                m_records[i].m_addFriendBtn.SetActive(false);
                m_records[i].m_friendDesc.enabled = false;
            }
        }
    }

    /// <summary>
    /// Hides the close button and shows the victory banner when the combat state reports a win,
    /// otherwise the failure banner; Reset reverses this.
    /// </summary>
    public void ShowFinalRecord()
    {
        m_close.SetActive(false);
        KCombatState combatState = KGameManager.Get().m_combatState;
        if (KGameManager.Get().m_combatState.m_isVictory)
        {
            m_victory.SetActive(true);
        }
        else
        {
            m_failure.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the in-match state, with the close button visible and all three result banners
    /// hidden.
    /// </summary>
    public void Reset()
    {
        m_close.SetActive(true);
        m_failure.SetActive(false);
        m_victory.SetActive(false);
        m_draw.SetActive(false);
    }
}
