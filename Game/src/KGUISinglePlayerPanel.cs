/*
 * Drives the single-player map screen. Progress is one integer in user info, with a section per
 * map that holds the finished slot index plus one. On enable it is read and turned into finished,
 * unlocked and locked states on each group's map items. Picking an item through the "OnSelectMap"
 * message switches to the intro view, fills its labels and rolls random bot ranks into the friend
 * and enemy rows. FinishSelectMap redraws that map, stores the advanced section and sends it to
 * the server.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

public class KGuiSinglePlayerPanel : MonoBehaviour
{
    /// <summary>
    /// One group per map; the progress loop and the _mapID &lt; 4 check in OnFinishMission both
    /// work on groups 0 to 4.
    /// </summary>
    public KMapItemGrp[] m_mapItemGrp;

    public KGuiMapItem m_curSelMapItem;

    public GameObject m_ui;
    public GameObject m_uiScroll;
    public GameObject m_uiIntroMap;

    public int m_curMapID;
    public int m_curSlotID;
    public int m_curDifficultyLevel;
    public UITexture m_mapTex;
    public UILabel m_modeLabel;
    public UILabel m_missionLabel;
    public UILabel m_mapNameLabel;
    public GameObject m_lockGO;
    public GameObject m_beginCombatBtn;


    public KGuiPlayerRoomInfo[] m_friendList;
    public KGuiPlayerRoomInfo[] m_enemyList;


    public List<string> m_friendAIList = new List<string>();
    public List<string> m_enemyAIList = new List<string>();


    private KMsgHandler2<int, int> m_msgOnSelectMap;

    private void Awake()
    {
        m_msgOnSelectMap = new KMsgHandler2<int, int>(OnSelectMap);
        m_msgOnSelectMap.SubscribeMsg("OnSelectMap");
    }

    private void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnSelectMap);
    }

    private void OnEnable()
    {
        // Each enable goes back to the map list with the intro view hidden, then redraws every
        // map's states from stored progress.
        m_ui.SetActive(true);
        m_uiScroll.SetActive(true);
        m_uiIntroMap.SetActive(false);

        UpdateMissionProgress();
    }

    private void UpdateMissionProgress()
    {
        int progress = KGameManager.Get().m_dbUserInfo.m_singleProgress;

        // Maps are handled in ascending order, because OnFinishMission decides whether a map's
        // first item unlocks by reading the state of the previous map's first item.
        for (int i = 0; i != 5; ++i)
        {
            // The section at 3 * i of length 3 is the one FinishSelectMap writes as slot + 1, so
            // subtracting 1 gives the last finished slot, or -1 when the section holds 0; a stored
            // 2 in map 1's section yields slot 1.
            int missionProgress = KAuxLib.GetBitSection(progress, 3 * i, 3) - 1;

            OnFinishMission(i, missionProgress);
        }
    }

    public void FinishSelectMap()
    {
        // Only an item in the unlocked state advances progress; finished or locked items leave
        // both the UI and the stored value untouched.
        if (m_curSelMapItem.m_eState == KGuiMapItem.EState.eUnlock)
        {
            OnFinishMission(m_curMapID, m_curSlotID);

            int progress = KGameManager.Get().m_dbUserInfo.m_singleProgress;

            // Stores slot + 1 in this map's section: finishing slot 0 of map 2 writes 1 into the
            // section starting at 6, replacing its earlier value.
            int newProgress = KAuxLib.SetBitSection(m_curSlotID + 1, progress, 3 * m_curMapID, 3);

            KGameManager.Get().m_dbUserInfo.m_singleProgress = newProgress;

            GameClient.NetworkHelper.UpdateLevels(newProgress);
        }
    }

    private void OnFinishMission(int _mapID, int _slotID)
    {
        // A slot of -1 means nothing on this map is finished, so only the first item can open, and
        // only for map 0 or when the previous map's first item is finished; every other item is
        // locked.
        if (_slotID == -1)
        {
            for (int j = 0; j != m_mapItemGrp[_mapID].m_guiMapItemList.Length; ++j)
            {
                if (j == 0)
                {
                    if (_mapID == 0)
                    {
                        m_mapItemGrp[_mapID].m_guiMapItemList[j].ShowUnLockUI();
                    }
                    else if (m_mapItemGrp[_mapID - 1].m_guiMapItemList[0].m_eState == KGuiMapItem.EState.eFinish)
                    {
                        m_mapItemGrp[_mapID].m_guiMapItemList[j].ShowUnLockUI();
                    }
                    else
                    {
                        m_mapItemGrp[_mapID].m_guiMapItemList[j].ShowLockUI();
                    }
                }
                else
                {
                    m_mapItemGrp[_mapID].m_guiMapItemList[j].ShowLockUI();
                }
            }

        }
        else
        {
            int i = 0;
            // Items 0 through _slotID show as finished; finishing item 0 also opens the next map's
            // first item, unless this is the last map or that item is already finished.
            for (; i <= _slotID; ++i)
            {
                m_mapItemGrp[_mapID].m_guiMapItemList[i].ShowFinishedUI();

                if (i == 0)
                {
                    if (_mapID < 4 && m_mapItemGrp[_mapID + 1].m_guiMapItemList[0].m_eState != KGuiMapItem.EState.eFinish)
                    {
                        m_mapItemGrp[_mapID + 1].m_guiMapItemList[0].ShowUnLockUI();
                    }
                }
            }

            // i carries on from the first unfinished slot, which is unlocked while the rest are
            // locked: with four items and _slotID 1, items 0 and 1 are finished, 2 unlocked and 3
            // locked, and when _slotID is the last index this loop does not run.
            for (int j = 0; i != m_mapItemGrp[_mapID].m_guiMapItemList.Length; ++i, ++j)
            {
                if (j == 0)
                {
                    m_mapItemGrp[_mapID].m_guiMapItemList[i].ShowUnLockUI();
                }
                else
                {
                    m_mapItemGrp[_mapID].m_guiMapItemList[i].ShowLockUI();
                }
            }
        }
    }

    private void OnSelectMap(int _mapID, int _mapSlot)
    {
        // The choice also goes into the shared entry and combat state so later code can read the
        // map and difficulty.
        KGameManager.Get().m_entryState.m_selectSinglePlayerMapIdx = _mapID;

        m_curSelMapItem = m_mapItemGrp[_mapID].m_guiMapItemList[_mapSlot];

        m_curMapID = _mapID;
        m_curSlotID = _mapSlot;

        KGameManager.Get().m_combatState.m_difficultyLevel = m_curSelMapItem.m_difficulty;

        m_curDifficultyLevel = m_curSelMapItem.m_difficulty;

        m_ui.SetActive(false);
        m_uiScroll.SetActive(false);
        m_uiIntroMap.SetActive(true);


        KEntryState entryState = KGameManager.Get().m_entryState;

        m_mapTex.mainTexture = entryState.m_mapList[_mapID].m_mapTex;
        m_modeLabel.text = m_curSelMapItem.m_difficultyLabel.text;
        m_missionLabel.text = m_curSelMapItem.m_mapNameLabel.text;
        m_mapNameLabel.text = KLocalizeManager.GetLocalizeText("eMap_" + entryState.m_mapList[_mapID].m_mapName);

        // The intro mirrors the item's own lock marker: a locked item shows the lock and hides the
        // begin-combat button.
        m_lockGO.SetActive(m_curSelMapItem.m_lockGO.activeSelf);
        m_beginCombatBtn.SetActive(!m_curSelMapItem.m_lockGO.activeSelf);


        // clear AI list
        m_friendAIList.Clear();
        m_enemyAIList.Clear();

        for (int i = 0; i != m_curSelMapItem.m_friendAIInfoList.Length; ++i)
        {
            KAIInfo aiInfo = m_curSelMapItem.m_friendAIInfoList[i];

            for (int j = 0; j != aiInfo.m_num; ++j)
            {
                // Unity's integer Random.Range excludes the upper bound, so start 2 and end 5
                // gives rank 2, 3 or 4; m_num bots are rolled for each entry.
                int rankIdx = Random.Range(aiInfo.m_startRankIdx, aiInfo.m_endRankIdx);
                m_friendAIList.Add(KGameManager.Get().m_dbUserInfo.GetRank(rankIdx).m_rankName);
            }
        }

        for (int i = 0; i != m_curSelMapItem.m_enemyAIInfoList.Length; ++i)
        {
            KAIInfo aiInfo = m_curSelMapItem.m_enemyAIInfoList[i];

            for (int j = 0; j != aiInfo.m_num; ++j)
            {
                int rankIdx = Random.Range(aiInfo.m_startRankIdx, aiInfo.m_endRankIdx);
                m_enemyAIList.Add(KGameManager.Get().m_dbUserInfo.GetRank(rankIdx).m_rankName);
            }
        }


        // show friend
        int friendIdx = 0;
        int enemyIdx = 0;

        KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;

        // Friend row 0 always shows the player, with the VIP icon only for a VIP level above 0.
        if (userInfo.m_vipLevel > 0)
        {
            m_friendList[0].m_vipIcon.enabled = true;
            m_friendList[0].m_vipIcon.spriteName = "vip" + userInfo.m_vipLevel.ToString();
        }
        else
        {
            m_friendList[0].m_vipIcon.enabled = false;
        }

        m_friendList[0].m_aiDesc.enabled = false;
        m_friendList[0].m_headIcon.spriteName = "headIcon" + userInfo.m_headIconIdx.ToString();
        m_friendList[0].m_headIcon.enabled = true;
        m_friendList[0].m_name.text = userInfo.m_userName;
        m_friendList[0].m_rankIcon.enabled = true;
        m_friendList[0].m_rankIcon.spriteName = userInfo.GetRankSpriteID(userInfo.m_rank);
        m_friendList[0].m_rank.text = userInfo.GetRankLocalizeID(userInfo.m_rank);

        for (; friendIdx < m_friendAIList.Count; ++friendIdx)
        {
            // Friend bots start at row 1 because row 0 holds the player, while enemy bots start at
            // row 0; the friend rows must number at least the friend bot count plus one, the enemy
            // rows at least the enemy bot count.
            int slotIdx = friendIdx + 1;

            m_friendList[slotIdx].m_aiDesc.enabled = false;
            m_friendList[slotIdx].m_headIcon.enabled = true;
            m_friendList[slotIdx].m_headIcon.spriteName = "headIcon1";
            m_friendList[slotIdx].m_name.text = "BOT";
            m_friendList[slotIdx].m_rankIcon.enabled = true;
            m_friendList[slotIdx].m_rankIcon.spriteName = userInfo.GetRankSpriteID(m_friendAIList[friendIdx]);
            m_friendList[slotIdx].m_rank.text = KLocalizeManager.GetLocalizeText("eRank_" + m_friendAIList[friendIdx]);
        }

        for (; enemyIdx < m_enemyAIList.Count; ++enemyIdx)
        {
            m_enemyList[enemyIdx].m_aiDesc.enabled = false;
            m_enemyList[enemyIdx].m_headIcon.enabled = true;
            m_enemyList[enemyIdx].m_headIcon.spriteName = "headIcon1";
            m_enemyList[enemyIdx].m_name.text = "BOT";
            m_enemyList[enemyIdx].m_rankIcon.enabled = true;
            m_enemyList[enemyIdx].m_rankIcon.spriteName = userInfo.GetRankSpriteID(m_enemyAIList[enemyIdx]);
            m_enemyList[enemyIdx].m_rank.text = KLocalizeManager.GetLocalizeText("eRank_" + m_enemyAIList[enemyIdx]);
        }

        // Rows after the last bot are blanked so entries from a previous selection do not linger;
        // two friend bots and five friend rows clear rows 3 and 4.
        for (int i = friendIdx + 1; i < m_friendList.Length; ++i)
        {
            m_friendList[i].m_aiDesc.enabled = false;
            m_friendList[i].m_headIcon.enabled = false;
            m_friendList[i].m_name.text = string.Empty;
            m_friendList[i].m_rankIcon.enabled = false;
            m_friendList[i].m_rank.text = string.Empty;
        }

        for (int i = enemyIdx; i < m_enemyList.Length; ++i)
        {
            m_enemyList[i].m_aiDesc.enabled = false;
            m_enemyList[i].m_headIcon.enabled = false;
            m_enemyList[i].m_name.text = string.Empty;
            m_enemyList[i].m_rankIcon.enabled = false;
            m_enemyList[i].m_rank.text = string.Empty;
        }
    }
}
