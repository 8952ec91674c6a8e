/*
 * Multiplayer room lobby panel. InitPanel caches the managers and subscribes the message and RPC
 * handlers, and InitRoomState resets timers, chat and slots whenever the room opens. Update is a
 * state machine that waits for the local player info and then refreshes the roster and countdown.
 * The server also counts players in the room and calls LaunchGame when the room fills or the
 * countdown ends with enough players. LaunchGame starts the server game. OnUpdateHostInfoInvoke
 * then broadcasts SyncLoadCombatMap, which every peer runs to load the chosen map. Chat lines
 * travel by the SyncSendText RPC and are kept newest first.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

public class KGuiLegionRoomPanel : MonoBehaviour
{
	public enum EState
	{
		eWaitForCreateLocalPI,
		eUpdatePlayerInfo,
        eWaitForLoadCombatMap,
	}

    private KGameManager m_gameMgr;
    private KDBUserInfo m_dbUserInfo;
    private KHintService m_hintService;
	private GameClient.NetworkView m_nv;
    
    public KGuiPlayerRoomInfo[] m_friendList;
	public KGuiPlayerRoomInfo[] m_enemyList;
    public GameObject m_closeRoomBtn;
    public UILabel[] m_chatLabelList;
	/// <summary>
	/// Newest line first, at most 6 lines; UpdateChatText copies them into the labels every frame.
	/// </summary>
	private LinkedList<string> m_chatList = new LinkedList<string>();
    public UIInput m_inputText;
    private KMsgHandler0 m_msgSendText;
	public UILabel m_cutdownLabel;
	private List<KPlayerInfo> m_piList = new List<KPlayerInfo>();
    /// <summary>
    /// Overwritten from the user's waiting time in InitRoomState.
    /// </summary>
    public int m_cutdownSecs = 60;
	public int m_curSec;
	private KTimer m_cutdownTimer =  new KTimer(1.0f);
	/// <summary>
	/// A client that stays 60 s in eUpdatePlayerInfo closes the panel and reports a lost
	/// connection.
	/// </summary>
	private KTimer m_clientWaitTimer = new KTimer(60.0f);
	private KTimer m_secTimer = new KTimer(1.0f);
    /// <summary>
    /// The in-room count from the previous server frame, used to spot joins and departures.
    /// </summary>
    public int m_validPI;
	public UISprite m_multiPlayerMapIcon;

	private KMsgHandler1<bool> m_msgOnUpdateHostInfoInvoke;
    private KMsgHandler0 m_rpcSyncLoadCombatMap;
    private KMsgHandler1<string> m_rpcSyncSendText;

	public EState m_eState = EState.eWaitForCreateLocalPI;

	public UILabel m_ourLegionName;
	public UILabel m_ourLegionDesc;
	public UILabel m_enemyLegionName;
	public UILabel m_enemyLegionDesc;

    /// <summary>
    /// Must run before InitRoomState or Update, since both read the fields cached here.
    /// </summary>
    public void InitPanel()
    {
        m_gameMgr = KGameManager.Get();
        m_dbUserInfo = m_gameMgr.m_dbUserInfo;
        m_hintService = m_gameMgr.m_hintService;
        m_nv = GetComponent<GameClient.NetworkView>();

		m_msgOnUpdateHostInfoInvoke = new KMsgHandler1<bool>(OnUpdateHostInfoInvoke);
        m_msgOnUpdateHostInfoInvoke.SubscribeMsg("OnUpdateHostInfoInvoke");

        m_rpcSyncLoadCombatMap = new KMsgHandler0(SyncLoadCombatMap);
        // The two RPC handlers are subscribed on this GameObject; the other two handlers are
        // subscribed without one.
        m_rpcSyncLoadCombatMap.SubscribeMsg("SyncLoadCombatMap", gameObject);

        m_rpcSyncSendText = new KMsgHandler1<string>(SyncSendText);
        m_rpcSyncSendText.SubscribeMsg("SyncSendText", gameObject);

        m_msgSendText = new KMsgHandler0(SendText);
        m_msgSendText.SubscribeMsg("SendText");
    }

	/// <summary>
	/// Unsubscribes every handler that InitPanel created.
	/// </summary>
	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgOnUpdateHostInfoInvoke);
        KMessageManager.UnSubscribeMsg(m_rpcSyncLoadCombatMap);
        KMessageManager.UnSubscribeMsg(m_rpcSyncSendText);
        KMessageManager.UnSubscribeMsg(m_msgSendText);
	}

    public void InitRoomState()
    {
        m_cutdownSecs = m_dbUserInfo.m_waitingTime;
        m_cutdownTimer.m_fInterval = m_cutdownSecs;
        m_cutdownTimer.Reset();

        m_curSec = m_dbUserInfo.m_waitingTime;
        m_clientWaitTimer.Reset();
        m_secTimer.Reset();
        m_eState = EState.eWaitForCreateLocalPI;
        m_closeRoomBtn.SetActive(true);

        m_chatList.Clear();
        for (int i = 0; i != m_chatLabelList.Length; ++i)
        {
            m_chatLabelList[i].text = string.Empty;
        }

        m_inputText.text = string.Empty;

        UpdatePlayerList();
	}

	public void Update()
	{
		switch(m_eState)
		{
		case EState.eWaitForCreateLocalPI:
			// Waits for the local player info, because UpdatePlayerList reads its faction to sort
			// players into friends and enemies.
			if (m_gameMgr.m_combatState.m_localPI != null)
			{
				m_eState = EState.eUpdatePlayerInfo;
				UpdatePlayerList();
				if (GameClient.Network.isServer)
				{
                    // On the server, the close button stays only for long-wait rooms; clients
                    // never get it.
                    m_closeRoomBtn.SetActive(m_dbUserInfo.m_isLongWait);
				}
				if (GameClient.Network.isClient)
				{
					m_closeRoomBtn.SetActive(false);
				}
			}
			break;
		case EState.eUpdatePlayerInfo:
			if (GameClient.Network.isClient && m_clientWaitTimer.Update())
			{
				m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
                m_hintService.ShowError(KLocalizeManager.EMsgID.eLostConnectToHostServer);
			}

            UpdateChatText();

            if (GameClient.Network.isServer)
			{
				KPlayerInfo[] arrPI = m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
				int inRoomCnt = 0;
				for (int i = 0; i != arrPI.Length; ++i)
				{
					if (arrPI[i].m_eState == KPlayerInfo.EState.eInRoom)
					{
						++inRoomCnt;
					}
				}
				// Acts only when the count changes. A rise from 1 to 2 restarts the countdown and
				// hides the close button, but a drop from 3 to 2 fails the inRoomCnt > m_validPI
				// test and changes nothing.
				if (m_validPI != inRoomCnt)
				{
					switch (inRoomCnt)
					{
					case 1:
                        m_closeRoomBtn.SetActive(m_dbUserInfo.m_isLongWait);
						break;
					case 2:
                        if (inRoomCnt > m_validPI)
						{
							m_cutdownTimer.Reset();
							m_cutdownTimer.m_fInterval = m_cutdownSecs;
							m_curSec = m_cutdownSecs;
							m_cutdownLabel.text = m_cutdownSecs.ToString();
							m_closeRoomBtn.SetActive(false);
						}
						break;
					}
					m_validPI = inRoomCnt;
				}

                // A full room launches at once, and LaunchGame's state change stops Update from
                // launching again on the next frame.
                if (inRoomCnt >= m_dbUserInfo.m_maxPlayer)
				{
					LaunchGame();
				}
				
                // When the countdown expires, a normal room launches with 2 or more players and
                // closes with a "not enough players" hint if only 1 remains. A long-wait room
                // launches with 2 or more players and otherwise keeps waiting.
                if (m_cutdownTimer.Update())
				{
					m_curSec = m_cutdownSecs;
                    if (!m_dbUserInfo.m_isLongWait)
					{
						if (inRoomCnt > 1)
						{
							LaunchGame();
						}
						else if (inRoomCnt == 1)
						{
							m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
							m_hintService.ShowHint(KLocalizeManager.EMsgID.eDesc_NotEnoughPlayer);
						}
					}
                    else if (inRoomCnt > 1)
                    {
                        LaunchGame();
                    }
				}
				else if (m_secTimer.Update())
				{
					--m_curSec;
					m_cutdownLabel.text = m_curSec.ToString();
                    UpdatePlayerList();
				}
			}
			else // for client
			{
				// Clients only mirror the countdown for display; they never launch the game.
				if (m_cutdownTimer.Update())
				{
					m_curSec = m_cutdownSecs;
				}
				else if (m_secTimer.Update())
				{
					--m_curSec;
					m_cutdownLabel.text = m_curSec.ToString();
					UpdatePlayerList();
				}
			}
			break;
		}
	}

	void UpdatePlayerList()
	{
		KPlayerInfo[] arrPI = m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
		// Any player entry at all clears the busy indicator.
		if (arrPI.Length > 0)
		{
			m_gameMgr.m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
		}

        int friendCnt = 0;
		int enemyCnt = 0;
		m_piList.Clear();
		for (int i = 0; i != arrPI.Length; ++i)
		{
			if (arrPI[i].m_eState == KPlayerInfo.EState.eInRoom)
			{
				m_piList.Add(arrPI[i]);
			}
		}

		foreach(KPlayerInfo pi in m_piList)
		{
			if (pi.m_eState != KPlayerInfo.EState.eInRoom)
			{
				continue;
			}
            else if (pi.m_facID == m_gameMgr.m_combatState.m_localPI.m_facID)
            {
				m_friendList[friendCnt].m_aiDesc.enabled = false;
				m_friendList[friendCnt].m_headIcon.spriteName = "headIcon" + pi.m_headIconIdx.ToString();
				m_friendList[friendCnt].m_headIcon.enabled = true;
				m_friendList[friendCnt].m_name.text = pi.name;
				m_friendList[friendCnt].m_rankIcon.enabled = true;
                // The rank icon and rank text are set only when the player has a rank string, and
                // the host gets a localized host tag after the rank.
                if (pi.m_rank.Length > 0)
				{
					m_friendList[friendCnt].m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID(pi);
                    if (m_gameMgr.m_combatState.m_hostName == pi.name)
					{
						m_friendList[friendCnt].m_rank.text = m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);
					}
					else
					{
						m_friendList[friendCnt].m_rank.text = m_dbUserInfo.GetRankLocalizeID(pi);
					}
				}
				++friendCnt;
            }
            else
			{
				m_enemyList[enemyCnt].m_aiDesc.enabled = false;
				m_enemyList[enemyCnt].m_headIcon.spriteName = "headIcon" + pi.m_headIconIdx.ToString();
				m_enemyList[enemyCnt].m_headIcon.enabled = true;
				m_enemyList[enemyCnt].m_name.text = pi.name;
				m_enemyList[enemyCnt].m_rankIcon.enabled = true;
                if (pi.m_rank.Length > 0)
				{
					m_enemyList[enemyCnt].m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID(pi);
                    if (m_gameMgr.m_combatState.m_hostName == pi.name)
					{
						m_enemyList[enemyCnt].m_rank.text = m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);
					}
					else
					{
						m_enemyList[enemyCnt].m_rank.text = m_dbUserInfo.GetRankLocalizeID(pi);
					}
				}
				++enemyCnt;
			}
		}
        
        // Each side shows up to half the room's maximum as slots, and empty ones are filled with
        // AI placeholders. For example, with a maximum of 6 and one friend present, friend slots
        // 1–2 show AI and the rest are hidden.
        int halfMaxPlayer = m_dbUserInfo.m_maxPlayer / 2;
        for (; friendCnt < halfMaxPlayer; ++friendCnt)
		{
			m_friendList[friendCnt].m_aiDesc.enabled = true;
			m_friendList[friendCnt].m_headIcon.enabled = true;
			m_friendList[friendCnt].m_headIcon.spriteName = "headIcon1";
			m_friendList[friendCnt].m_name.text = string.Empty;
			m_friendList[friendCnt].m_rankIcon.enabled = false;
			m_friendList[friendCnt].m_rank.text = string.Empty;
		}
		for (; enemyCnt < halfMaxPlayer; ++enemyCnt)
		{
			m_enemyList[enemyCnt].m_aiDesc.enabled = true;
			m_enemyList[enemyCnt].m_headIcon.enabled = true;
			m_enemyList[enemyCnt].m_headIcon.spriteName = "headIcon1";
			m_enemyList[enemyCnt].m_name.text = string.Empty;
			m_enemyList[enemyCnt].m_rankIcon.enabled = false;
			m_enemyList[enemyCnt].m_rank.text = string.Empty;
		}
		for (int i = friendCnt; i < m_friendList.Length; ++i)
		{
			m_friendList[i].m_aiDesc.enabled = false;
			m_friendList[i].m_headIcon.enabled = false;
			m_friendList[i].m_name.text = string.Empty;
			m_friendList[i].m_rankIcon.enabled = false;
			m_friendList[i].m_rank.text = string.Empty;
		}
		for (int i = enemyCnt; i < m_enemyList.Length; ++i)
		{
			m_enemyList[i].m_aiDesc.enabled = false;
			m_enemyList[i].m_headIcon.enabled = false;
			m_enemyList[i].m_name.text = string.Empty;
			m_enemyList[i].m_rankIcon.enabled = false;
			m_enemyList[i].m_rank.text = string.Empty;
		}
	}

	/// <summary>
	/// Server only. Leaving eUpdatePlayerInfo stops the countdown and roster logic from running
	/// again while the network start is in progress.
	/// </summary>
	void LaunchGame()
	{
		if (GameClient.Network.isServer)
		{
			m_eState = EState.eWaitForLoadCombatMap;
			GameClient.Network.StartGameForServer();
			KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}

	void OnUpdateHostInfoInvoke(bool _isOK)
	{
		// The result is ignored only when the panel is inactive and the entry state is not in the
		// multiplayer room.
		if (!gameObject.activeSelf && KGameManager.Get().m_entryState.m_eRoomInfo != KEntryState.ERoomInfo.eMP_Room)
		{
			return;
		}

		KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

		if (_isOK)
		{
			// RPCMode.All includes this host, so it loads the map too.
			m_nv.RPC("SyncLoadCombatMap", RPCMode.All);
		}
		else
		{
			KGameManager.Get().m_hintService.ShowError(KLocalizeManager.EMsgID.eStartRoomFailure);
			m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
		}
	}

    [RPC]
	void SyncLoadCombatMap()
	{
		m_closeRoomBtn.SetActive(false);
		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);

        Application.LoadLevelAsync(KGameManager.Get().m_entryState.GetSelectMultiPlayerMap().m_mapID);

		KGameManager.Get().m_entryState.m_onLoadingCombatScene = true;
        KGameManager.Get().m_entryState.m_shouldTerminateLoadingCombatScene = false;

		Debug.Log("receive rpc=========================KGuiRoomPanel::SyncLoadCombatMap");
	}

    /// <summary>
    /// Assumes m_chatLabelList has at least as many labels as chat lines, up to 6.
    /// </summary>
    private void UpdateChatText()
    {
        int idx = 0;
       
        foreach (string chat in m_chatList)
        {
            m_chatLabelList[idx].text = chat;
            ++idx;
        }
    }

    /// <summary>
    /// Ignores the send while the panel is inactive or the input is empty. Otherwise it prefixes
    /// the user name, sends the line to every peer including itself, and clears the input.
    /// </summary>
    private void SendText()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (m_inputText.text.Length == 0)
        {
            return;
        }

        string onGameText = m_dbUserInfo.m_userName + ": " + m_inputText.text;
        m_nv.RPC("SyncSendText", RPCMode.All, onGameText);
        m_inputText.text = string.Empty;
    }

    [RPC]
    void SyncSendText(string _text)
    {
        m_chatList.AddFirst(_text);

        // Drops the oldest line once a seventh arrives.
        if (m_chatList.Count > 6)
        {
            m_chatList.RemoveLast();
        }
    }

	public UILabel m_isLandName;
	public UISprite m_goldIcon;
	public UISprite m_oreIcon;
	public UISprite m_tacticalCardIcon;
	public UILabel m_resCntLabel;
	public UILabel m_resProduceTimerLabel;
}
