/*
 * Runs the pre-match multiplayer room: it waits for the local player info, then keeps both team
 * rosters, the chat box and a countdown on screen until the host starts the match. Update drives a
 * three-state machine. On the host it counts valid players each frame and calls LaunchGame when
 * enough have joined or when the countdown ends; LaunchGame moves to the last state, where Update
 * does nothing. Chat lines and the map load reach every peer as network RPCs, and an incoming
 * host-info message decides whether that load is broadcast. InitPanel must run before
 * InitRoomState and Update, since it fetches the managers they use.
 */
using System;
using System.Collections.Generic;
using GameClient;
using UnityEngine;
using Object = UnityEngine.Object;
using NetworkView = GameClient.NetworkView;
using Network = GameClient.Network;

public class KGuiMultiPlayerPanel : MonoBehaviour
{
    /// <summary>
    /// Room phases in order; Update only acts in the first two, and eWaitForLoadCombatMap is set
    /// once the host launches.
    /// </summary>
    public enum EState
    {
        eWaitForCreateLocalPI,
        eUpdatePlayerInfo,
        eWaitForLoadCombatMap
    }

    private KGameManager m_gameMgr;
    private KDBUserInfo m_dbUserInfo;
    private KHintService m_hintService;
    private NetworkView m_nv;

    public KGuiPlayerRoomInfo[] m_friendList;
    public KGuiPlayerRoomInfo[] m_enemyList;

    public GameObject m_switchFacBtn;
    public GameObject m_closeRoomBtn;

    /// <summary>
    /// Chat lines are shown newest first, one per label, and m_chatList never holds more entries
    /// than this array has labels.
    /// </summary>
    public UILabel[] m_chatLabelList;
    public UIInput m_inputText;
    KMsgHandler0 m_msgSendText;

    private readonly List<KPlayerInfo> m_piList = new List<KPlayerInfo>();

    public UILabel m_cutdownLabel;
    /// <summary>
    /// Length of one countdown round in seconds; InitRoomState overwrites it with the user's
    /// waiting time.
    /// </summary>
    public int m_cutdownSecs = 30;
	/// <summary>
	/// Seconds left as shown on m_cutdownLabel; reset to m_cutdownSecs at each round end and
	/// lowered by one on each m_secTimer tick.
	/// </summary>
	public int m_curSec = 30;
	
	/// <summary>
	/// Valid player count from the previous host frame, so the host reacts only when the count
	/// changes.
	/// </summary>
	public int m_validPI = 0;
	
	private LinkedList<string> m_chatList = new LinkedList<string>();

	/// <summary>
	/// Marks the end of each countdown round; InitRoomState replaces its interval with
	/// m_cutdownSecs.
	/// </summary>
	private KTimer m_cutdownTimer = new KTimer(1.0f);
	/// <summary>
	/// Checked only on a client: if it fires while the room is still in eUpdatePlayerInfo, the
	/// panel closes with a lost-connection error. Only InitRoomState resets it.
	/// </summary>
	private KTimer m_clientWaitTimer = new KTimer(90.0f);
    private KTimer m_secTimer = new KTimer(1.0f);
    
    public UITexture m_mapTex;
    public UILabel m_mapNameLabel;
    public UILabel m_gameModeLabel;
    
    KMsgHandler1<bool> m_msgOnUpdateHostInfoInvoke = null;
    KMsgHandler0 m_rpcSyncLoadCombatMap;
    KMsgHandler1<String> m_rpcSyncSendText;
    public KGuiMultiPlayerPanel.EState m_eState;

    /// <summary>
    /// Caches the managers and this object's network view, and subscribes the four handlers that
    /// OnDestroy removes again; the two RPC handlers are subscribed against this game object.
    /// </summary>
    public void InitPanel()
    {
        m_gameMgr = KGameManager.Get();
        m_dbUserInfo = this.m_gameMgr.m_dbUserInfo;
        m_hintService = this.m_gameMgr.m_hintService;
        m_nv = this.GetComponent<NetworkView>();
        this.m_msgOnUpdateHostInfoInvoke = new KMsgHandler1<bool>(OnUpdateHostInfoInvoke);
        this.m_msgOnUpdateHostInfoInvoke.SubscribeMsg("OnUpdateHostInfoInvoke", -1);
        this.m_rpcSyncLoadCombatMap = new KMsgHandler0(this.SyncLoadCombatMap);
        this.m_rpcSyncLoadCombatMap.SubscribeMsg("SyncLoadCombatMap", base.gameObject);
        this.m_rpcSyncSendText = new KMsgHandler1<String>(this.SyncSendText);
        this.m_rpcSyncSendText.SubscribeMsg("SyncSendText", base.gameObject);
        this.m_msgSendText = new KMsgHandler0(SendText);
        this.m_msgSendText.SubscribeMsg("SendText", -1);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(this.m_msgOnUpdateHostInfoInvoke);
        KMessageManager.UnSubscribeMsg(this.m_rpcSyncLoadCombatMap);
        KMessageManager.UnSubscribeMsg(this.m_rpcSyncSendText);
        KMessageManager.UnSubscribeMsg(this.m_msgSendText);
    }

    /// <summary>
    /// Starts a fresh room: restarts all three timers, sets the countdown to the user's waiting
    /// time, clears the chat and input, and shows the faction switch button only for a rank level
    /// of at most 11 or any VIP level.
    /// </summary>
    public void InitRoomState()
    {
        this.m_cutdownSecs = this.m_dbUserInfo.m_waitingTime;
        this.m_cutdownTimer.m_fInterval = this.m_cutdownSecs;
        this.m_cutdownTimer.Reset();
        this.m_curSec = this.m_dbUserInfo.m_waitingTime;
        this.m_clientWaitTimer.Reset();
        this.m_secTimer.Reset();
        this.m_eState = EState.eWaitForCreateLocalPI;

        if (this.m_dbUserInfo.GetUserRankLevel() <= 11 || this.m_dbUserInfo.m_vipLevel > 0)
        {
            this.m_switchFacBtn.SetActive(true);
        }
        else
        {
            this.m_switchFacBtn.SetActive(false);
        }

        this.m_closeRoomBtn.SetActive(true);

        this.m_chatList.Clear();

        for (int i = 0; i != this.m_chatLabelList.Length; i++)
        {
            this.m_chatLabelList[i].text = String.Empty;
        }

        this.m_inputText.text = String.Empty;

        UpdatePlayerList();
    }

    public void Update()
    {
        switch (this.m_eState)
        {
            case EState.eWaitForCreateLocalPI:
                // Waits until the combat state has a local player info, because UpdatePlayerList
                // sorts players by the local player's faction.
                if (this.m_gameMgr.m_combatState.m_localPI != null)
                {
                    this.m_eState = EState.eUpdatePlayerInfo;
                    UpdatePlayerList();
                    // The host may close the room only in long-wait mode; a client never sees the
                    // close button.
                    if (Network.isServer)
                    {
                        this.m_closeRoomBtn.SetActive(this.m_dbUserInfo.m_isLongWait);
                    }
                    if (Network.isClient)
                    {
                        this.m_closeRoomBtn.SetActive(false);
                    }
                }
                break;
            case EState.eUpdatePlayerInfo:

                if(Network.isClient)
                {
                    if (this.m_clientWaitTimer.Update())
                    {
                        this.m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
                        this.m_hintService.ShowError(KLocalizeManager.EMsgID.eLostConnectToHostServer);
                    }
                }
				
				this.UpdateSwitchFactionBtn();
				this.UpdateChatText();
                if (Network.isServer)
                {
                    // Counts players whose info is Valid under the shared player list transform.
                    var pis = this.m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
                    int validPI = 0;
                    for (int i = 0; i != pis.Length; i++)
                    {
                        if (pis[i].m_eState == KPlayerInfo.EState.Valid)
                        {
                            validPI++;
						}
                    }
					
					// Acts only when the count changes. Dropping to one player restores the close
					// button in long-wait mode only. Rising to two restarts the countdown and
					// hides the button, so the room cannot be closed once an opponent is present.
					if(this.m_validPI != validPI)
						{
							switch(validPI)
							{
							case 1:
                                this.m_closeRoomBtn.SetActive(this.m_dbUserInfo.m_isLongWait);
								break;
							case 2:
								if (validPI > this.m_validPI)
								{
									this.m_cutdownTimer.Reset();
									this.m_cutdownTimer.m_fInterval = this.m_cutdownSecs;
									this.m_curSec = this.m_cutdownSecs;
									this.m_cutdownLabel.text = this.m_cutdownSecs.ToString();
							        this.m_closeRoomBtn.SetActive(false);
								}
								break;
							}
					
							this.m_validPI = validPI;	
						}
                    // Launches as soon as half the maximum is present; integer division means two
                    // players suffice for an m_maxPlayer of 4 and also of 5.
                    if (validPI >= this.m_dbUserInfo.m_maxPlayer / 2)
                    {
                        this.LaunchGame();
                    }
                    // At a round end, outside long-wait mode the host starts with two or more
                    // players and closes the room with a not-enough-players hint when alone. In
                    // long-wait mode it starts with two or more and otherwise simply begins
                    // another round.
                    if (this.m_cutdownTimer.Update())
                    {
                        this.m_curSec = this.m_cutdownSecs;
                        if (!this.m_dbUserInfo.m_isLongWait)
                        {
                            if (validPI > 1)
						    {
                                this.LaunchGame();
                            }
                            else if (validPI == 1)
                            {
                                this.m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
                                this.m_hintService.ShowHint(KLocalizeManager.EMsgID.eDesc_NotEnoughPlayer);
                            }
                        }
                        else
                        {
                            if (validPI > 1)
                            {
                                this.LaunchGame();
                            }
                        }
                    }
                    else if (this.m_secTimer.Update())
                    {
                        this.m_curSec--;
                        this.m_cutdownLabel.text = this.m_curSec.ToString();
                        UpdatePlayerList();
                    }
                }
                else
                {
                    if (this.m_cutdownTimer.Update())
                    {
                        this.m_curSec = this.m_cutdownSecs;
                    }
                    else if (this.m_secTimer.Update())
                    {
                        this.m_curSec--;
                        this.m_cutdownLabel.text = this.m_curSec.ToString();
                        UpdatePlayerList();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the faction switch button in multiplayer mode once the opposite team is full. Nothing
    /// here shows it again, so only InitRoomState can re-enable it. Example: an m_maxPlayer of 6
    /// gives a team size of 3, so a local player in faction 1 loses the button when faction 0
    /// already has 3.
    /// </summary>
    void UpdateSwitchFactionBtn()
    {
        var cs = KGameManager.Get().m_combatState;
		
		switch (cs.m_ePlayMode)
		{
		case KCombatState.EPlayMode.eMultiPlayerMode:
		{
			int teamSize = this.m_dbUserInfo.m_maxPlayer / 2;
			
			if (cs.m_fac0TeamSize >= teamSize && cs.m_localPI.m_facID == 1)
			{
				this.m_switchFacBtn.SetActive(false);
			}
			
			if (cs.m_fac1TeamSize >= teamSize && cs.m_localPI.m_facID == 0)
			{
				this.m_switchFacBtn.SetActive(false);
			}
		}
			break;
		}
    }

    /// <summary>
    /// Rebuilds both roster columns from the valid player infos. Each real player takes the next
    /// row on their own side, judged against the local player's faction. The same row on the other
    /// side gets a "BOT" entry with that player's rank icon and rank text, so rows stay paired.
    /// Both arrays therefore need at least as many slots as there are valid players, and rows after
    /// the last player are blanked.
    /// </summary>
    void UpdatePlayerList()
    {
        var pis = this.m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        // Any player info under the list clears the busy indicator.
        if (pis.Length != 0)
        {
            KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        }

        int index = 0;
        m_piList.Clear();
        for (int i = 0; i != pis.Length; i++)
        {
            if (pis[i].m_eState == KPlayerInfo.EState.Valid)
            {
                m_piList.Add(pis[i]);
            }
        }

        foreach (var pi in m_piList)
        {
            if (pi.m_eState != KPlayerInfo.EState.Valid)
            {
                continue;
            }
            if (pi.m_facID == this.m_gameMgr.m_combatState.m_localPI.m_facID)
            {
                m_friendList[index].m_aiDesc.enabled = false;
                m_friendList[index].m_headIcon.spriteName= "headIcon" + pi.m_headIconIdx.ToString();
                m_friendList[index].m_headIcon.enabled = true;
                m_friendList[index].m_name.text = pi.name;
                // Friends' names are green and their bots a darker green; enemies are red and
                // their bots dark red.
                m_friendList[index].m_name.color = new Color(0, 1.0f, 0, 1.0f);
                m_friendList[index].m_rankIcon.enabled = true;
                if (pi.m_vipLevel > 0)
                {
                    m_friendList[index].m_vipIcon.enabled = true;
                    m_friendList[index].m_vipIcon.spriteName = "vip" + pi.m_vipLevel.ToString();
                }
                else
                {
                    m_friendList[index].m_vipIcon.enabled = false;
                }
                
                m_friendList[index].m_rankIcon.spriteName = this.m_dbUserInfo.GetRankSpriteID(pi);
                // The host's entry, matched by player name, gets a localized host suffix after the
                // rank.
                if (this.m_gameMgr.m_combatState.m_hostName == pi.name)
                {
                    m_friendList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);
                }
                else
                {
                    m_friendList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi);
                }


                m_enemyList[index].m_aiDesc.enabled = false;
                m_enemyList[index].m_headIcon.enabled = true;
                m_enemyList[index].m_headIcon.spriteName = "headIcon1";
                
                m_enemyList[index].m_name.text = "BOT";
                m_enemyList[index].m_name.color = new Color(0.5f, 0.0f, 0, 1.0f);
                m_enemyList[index].m_rankIcon.enabled = true;
                m_enemyList[index].m_rankIcon.spriteName = m_friendList[index].m_rankIcon.spriteName;
                
                m_enemyList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi);
                index++;
            }
            else
            {
                m_enemyList[index].m_aiDesc.enabled = false;
                m_enemyList[index].m_headIcon .spriteName= "headIcon" + pi.m_headIconIdx.ToString();
                m_enemyList[index].m_headIcon.enabled = true;
                m_enemyList[index].m_name.text = pi.name;
                m_enemyList[index].m_name.color = new Color(1.0f, 0, 0, 1.0f);
                m_enemyList[index].m_rankIcon.enabled = true;
                if(pi.m_vipLevel > 0)
                {
                    m_enemyList[index].m_vipIcon.enabled = true;
                    m_enemyList[index].m_vipIcon.spriteName = "vip" + pi.m_vipLevel.ToString();
                }
                else
                {
                    m_enemyList[index].m_vipIcon.enabled = false;
                }
                
                m_enemyList[index].m_rankIcon.spriteName = this.m_dbUserInfo.GetRankSpriteID(pi);
                if (this.m_gameMgr.m_combatState.m_hostName == pi.name)
                {
                    m_enemyList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);
                }
                else
                {
                    m_enemyList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi);
                }
                

                m_friendList[index].m_aiDesc.enabled = false;
                m_friendList[index].m_headIcon.enabled = true;
                m_friendList[index].m_headIcon.spriteName = "headIcon1";
                
                m_friendList[index].m_name.text = "BOT";
                m_friendList[index].m_name.color = new Color(0.0f, 0.5f, 0.0f, 1.0f);
                m_friendList[index].m_rankIcon.enabled = true;
                m_friendList[index].m_rankIcon.spriteName = m_enemyList[index].m_rankIcon.spriteName;
                
                m_friendList[index].m_rank.text = this.m_dbUserInfo.GetRankLocalizeID(pi);
                index++;
            }
        }

        // Blanks rows left over from an earlier, larger roster.
        for (int i = index; i < this.m_friendList.Length; i++)
        {
            m_friendList[i].m_aiDesc.enabled = false;
            m_friendList[i].m_headIcon.enabled = false;
            m_friendList[i].m_name.text = String.Empty;
            m_friendList[i].m_rankIcon.enabled = false;
            m_friendList[i].m_rank.text = String.Empty;
            m_friendList[i].m_vipIcon.enabled = false;
        }
        for (int i = index; i < this.m_enemyList.Length; i++)
        {
            m_enemyList[i].m_aiDesc.enabled = false;
            m_enemyList[i].m_headIcon.enabled = false;
            m_enemyList[i].m_name.text = String.Empty;
            m_enemyList[i].m_rankIcon.enabled = false;
            m_enemyList[i].m_rank.text = String.Empty;
            m_enemyList[i].m_vipIcon.enabled = false;
        }
        
    }
    /// <summary>
    /// Only the host starts the game. Switching to eWaitForLoadCombatMap stops Update from
    /// launching again in later frames. OnUpdateHostInfoInvoke hides the busy indicator shown here.
    /// </summary>
    void LaunchGame()
    {
        if (Network.isServer)
        {
            this.m_eState = EState.eWaitForLoadCombatMap;
            Network.StartGameForServer();
            KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        }
    }

    /// <summary>
    /// Handles the host-info result message. On success, every peer, this one included, is told by
    /// RPC to load the combat map; on failure the room closes with an error.
    /// </summary>
    void OnUpdateHostInfoInvoke(bool _isOK)
	{
         // The message is ignored only when the panel is inactive and the entry state is not
         // showing the multiplayer room; either condition alone lets it through.
         if (!this.gameObject.activeSelf
            && KGameManager.Get().m_entryState.m_eRoomInfo != KEntryState.ERoomInfo.eMP_Room)
        {
            return;
        }
		
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
		{
			if(_isOK)
			{
				this.m_nv.RPC("SyncLoadCombatMap", RPCMode.All);
			}
			else
			{
				KGameManager.Get().m_hintService.ShowError(KLocalizeManager.EMsgID.eStartRoomFailure);
				this.m_gameMgr.m_entryState.OnCloseMultiPlayerPanel(1);
			}
		}
	}

    /// <summary>
    /// Runs on every peer: hides the close button, shows a loading indicator, starts loading the
    /// selected map asynchronously by its map ID, and flags the entry state as loading a combat
    /// scene.
    /// </summary>
    [RPC]
    void SyncLoadCombatMap()
    {
        this.m_closeRoomBtn.SetActive(false);
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
        Application.LoadLevelAsync(KGameManager.Get().m_entryState.GetSelectMultiPlayerMap().m_mapID);
        KGameManager.Get().m_entryState.m_onLoadingCombatScene = true;
        KGameManager.Get().m_entryState.m_shouldTerminateLoadingCombatScene = false;
        UnityEngine.Debug.Log("receive rpc=========================KGuiRoomPanel::SyncLoadCombatMap");
    }

    /// <summary>
    /// Copies chat lines to labels from index 0. Because SyncSendText caps m_chatList at the label
    /// count, the index stays inside m_chatLabelList.
    /// </summary>
    void UpdateChatText()
    {
        int index = 0;
        foreach (var text in m_chatList)
        {
            m_chatLabelList[index].text = text;
            index++;
        }
    }

    /// <summary>
    /// Sends the typed line, prefixed with the user's name, to all peers and clears the input. It
    /// does nothing while the panel is hidden or the input is empty. The sender's own copy also
    /// arrives through SyncSendText.
    /// </summary>
    void SendText()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        if (this.m_inputText.text.Length == 0)
        { 
            return;
        }

        string text = this.m_dbUserInfo.m_userName + ": "+ this.m_inputText.text;
        this.m_nv.RPC("SyncSendText", RPCMode.All, text);

        this.m_inputText.text = String.Empty;
    }

    /// <summary>
    /// Adds a received line at the front and drops the oldest once the count exceeds the label
    /// count; with 5 labels, a sixth line evicts the first.
    /// </summary>
    [RPC]
    void SyncSendText(string _text)
    {
        this.m_chatList.AddFirst(_text);
        if (this.m_chatList.Count > this.m_chatLabelList.Length)
        {
            this.m_chatList.RemoveLast();
        }
    }
}
