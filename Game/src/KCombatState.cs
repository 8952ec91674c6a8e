/*
 * Runs the combat phase of the game as a KGameState, turning UI messages and network RPCs into
 * panel switching, player and unit creation, AI spawning, chat, lottery rewards and end-of-battle
 * scoring. InitState wires many KMsgHandler subscriptions that OnDestroy removes again, and
 * BeginState prepares the UI, timers and per-mode AI rank queues before Update drives the battle
 * each frame. On the host, OnServerUpdate waits until every admitted peer has reported its scene
 * ready, broadcasts StartCombat, then drains the AI queues every few seconds and builds cannons
 * and headquarters once. Player infos and units are created locally with freshly allocated view
 * IDs and mirrored to the other peers through SyncCreatePlayerInfo and SyncCreatePlayerUnit. A
 * battle ends through EndCombatScene, after which a timer delays the combat report, and EndState
 * resets the shared fields for the next battle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Network = GameClient.Network;
using NetworkView = GameClient.NetworkView;
using NetworkPlayer = GameClient.NetworkPlayer;
using NetworkViewID = GameClient.NetworkViewID;
using NetworkDisconnection = GameClient.NetworkDisconnection;
using RPCMode = GameClient.RPCMode;

public class KCombatState : KGameState
{

    /// <summary>
    /// Name of the host's user. It is set from the local user name when this peer registers as
    /// host, and from the SyncPlayerInfo RPC on clients.
    /// </summary>
    public string m_hostName = string.Empty;
    /// <summary>
    /// How a battle ended. m_eEndCombat stays eUndetermined while fighting, and several input, quit
    /// and disconnect paths act only in that state.
    /// </summary>
    public enum EEndCombat : int
    {
        eUndetermined = 0,

        eBaseOnHQDestroyed = 1,

        eBaseOnScore = 2,

        /// <summary>
        /// Alias with the same value as eUndetermined, so a test against either name checks the
        /// same state.
        /// </summary>
        eNotOverYet = eUndetermined,
    }

    /// <summary>
    /// Play mode of the current battle. BeginState chooses AI generation and difficulty from it,
    /// and its int value is sent to clients in SyncPlayerInfo and cast back there, so reordering
    /// members changes what clients decode.
    /// </summary>
    public enum EPlayMode : int
    {
        eTutorialMode = 0,
        eSinglePlayerMode = 1,
        eMultiPlayerMode = 2,
        eFriendAgainstMode = 3,
        eFriendCooperationMode = 4,
        eFriendChallengeMode = 5,
        eLegionBattle = 6,
        eOfflineGame = 7,
        eCaptureMode = 8,
    }

    private KMsgHandler0 m_msgOnOpenStorePanel;
    private KMsgHandler0 m_msgOpenStoreWithVIPPage;
    private KMsgHandler0 m_msgOpenStoreWithGoldPage;
    private KMsgHandler0 m_msgOnCloseStorePanel;
    private KMsgHandler1 <string> m_msgOnOpenStorePanelWithAmmoName;
    private KMsgHandler0 m_msgOnOpenSettingPanel;
    private KMsgHandler0 m_msgOnCloseSettingPanel;


    public KGuiHUD m_uiHUD;
    public KGuiCombatReport m_combatReport;
    public KGuiKillInfoPanel m_guiKillInfoPanel;


    public GameObject m_guiChatBtn;
    public KGuiChatPanel m_guiChatPanel;

    public GameObject m_uiTopPanel;
    public KGuiMiniMap m_guiMiniMap;
    public KGuiTouchPad m_guiTouchPad;
    public KGuiTouchPadCam m_guiTouchPadCam;


    public KGuiHitDir m_guiHitDir;



    private KMsgHandler0 m_msgOpenChatPanel;
    private KMsgHandler0 m_msgCloseChatPanel;
    private KMsgHandler0 m_msgOpenStatementPanel;
    private KMsgHandler0 m_msgCloseStatementPanel;
    private KMsgHandler0 m_msgOpenRecord;
    private KMsgHandler0 m_msgCloseRecord;
    private KMsgHandler0 m_msgEndCombatScene;
    private KMsgHandler0 m_msgEndCombatSceneBaseOnScore;
    private KMsgHandler0 m_msgShowCombatReport;
    private KMsgHandler0 m_msgShowLastRecord;
    private KMsgHandler0 m_msgQuitCombatScene;

    private KMsgHandler3 <string, int, bool> m_rpcSyncCombatChat;
    /// <summary>
    /// GUIDs of peers that have not yet reported their combat scene as loaded. The host starts
    /// combat only when this is empty, or drops the remaining peers when m_maxWaitTimer expires.
    /// </summary>
    private List <string> m_unreadyNP = new List <string>();
    public UILabel m_headupChatLabel;

    /// <summary>
    /// True at the start of each battle; OnServerUpdate builds the defensive cannons and HQs once
    /// and then clears it, and OnEndCombatState sets it again.
    /// </summary>
    private bool m_generateHQ = true;

    KMsgHandler0 m_msgOnOpenHelpPanel;
    KMsgHandler0 m_msgOnCloseHelpPanel;
    KMsgHandler0 m_msgOnOpenMainUIInCombat;
    KMsgHandler0 m_msgOnCloseMainUIInCombat;
    KMsgHandler0 m_msgSwitchFaction;
    KMsgHandler0 m_msgImmediateRespawn;

    /// <summary>
    /// Target number of members per faction when filling with AI. BeginState overrides it in
    /// offline and friend-against modes, and the multiplayer admission check compares the total of
    /// both team sizes against it.
    /// </summary>
    public int m_maxTeamSize = 6;
    public bool m_generateAI = true;
    /// <summary>
    /// Queued rank names of AI players still to be spawned per faction. BeginState fills them,
    /// ComputeAverageRank reads them, and OnServerUpdate removes one from the front of each queue
    /// every m_aiConnectTimer period.
    /// </summary>
    public List<string> m_fac0AIList = new List<string>();
    public List<string> m_fac1AIList = new List<string>();
    public Transform m_selfTrans;
    /// <summary>
    /// Interval in seconds between AI spawns on the host once combat has started.
    /// </summary>
    public KTimer m_aiConnectTimer = new KTimer(3f);
    /// <summary>
    /// Spawn points indexed by faction and factory slot; CreatePlayerUnit looks up [facID,
    /// m_factorySlot] for mobile units, so slots 0 to 4 must be populated for units the factions
    /// can build.
    /// </summary>
    public Transform[,] m_respawnTrans = new Transform[2,5];
    /// <summary>
    /// Defensive cannon positions per faction. OnServerUpdate stops at the first null entry in each
    /// row, so the slots must be filled from index 0 without gaps.
    /// </summary>
    public Transform[,] m_defensiveTrans = new Transform[2,5];
    /// <summary>
    /// One HQ position per faction, always read at column 0.
    /// </summary>
    public Transform[,] m_hqBuildingTrans = new Transform[2,1];
	
    /// <summary>
    /// GUIDs of every peer admitted on the host, host included. It drives the
    /// NotifyOnPlayerConnection fan-out and decides whether ClearPlayerInfo acts on a GUID.
    /// </summary>
    public List<string> m_guidList = new List<string>();
    /// <summary>
    /// These two lists are filled only on the host, where ClearPlayerInfo searches them by owner
    /// GUID to deactivate a leaving player's objects.
    /// </summary>
    public List<KPlayerInfo> m_playerInfoList = new List<KPlayerInfo>();
    public List<KUnit> m_unitList = new List<KUnit>();
    /// <summary>
    /// Owner GUIDs of human player infos already built from SyncCreatePlayerInfo, used to drop
    /// repeated messages for the same player.
    /// </summary>
    public HashSet <string> m_initPlayerGuid = new HashSet<string>();

    NetworkView m_nv;
    public KRTSCamera m_rtsCam;
    /// <summary>
    /// True only on the peer that registered as host; a client sets it false in SyncPlayerInfo, and
    /// OnDisconnectedFromServer2 uses it to decide whether to quit.
    /// </summary>
    public bool m_isServer = false;
    public GameObject m_playerInfoPrefab;

    /// <summary>
    /// Player info for the user on this peer, created in OnRegistedMasterServer on the host or
    /// SyncPlayerInfo on a client; most input and UI handlers dereference it.
    /// </summary>
    public KPlayerInfo m_localPI;

    public bool m_loadCombatScene = false;
    public bool m_startCombat = false;
    public int m_fac0TeamSize = 0;
    public int m_fac1TeamSize = 0;
    /// <summary>
    /// Integer mean of rank levels computed in ComputeAverageRank. It chooses the rank given to
    /// cannons and HQs and scales AI armor outside single-player.
    /// </summary>
    public int m_averageLevel = 0;

    /// <summary>
    /// Unit candidates keyed by price. SortedDictionary enumerates keys in ascending order, which
    /// the AI choosers rely on to stop at the first tier the player cannot afford.
    /// </summary>
    private SortedDictionary<int, List<KInitUnitParam>> m_assultUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();
    private SortedDictionary<int, List<KInitUnitParam>> m_artilleryUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();
    private SortedDictionary<int, List<KInitUnitParam>> m_aircraftUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();

    /// <summary>
    /// Collects every mobile unit from factory slots 0 to 4 regardless of its type.
    /// </summary>
    private SortedDictionary<int, List<KInitUnitParam>> m_playerUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();
    private SortedDictionary<int, List<KInitUnitParam>> m_defensiveUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();
    private SortedDictionary<int, List<KInitUnitParam>> m_hqUnitPrices = new SortedDictionary<int, List<KInitUnitParam>>();

    private KMsgHandler1 <string> m_msgPreorderUnitByUser;
    private KMsgHandler0 m_onManualFire;
    private KMsgHandler0 m_onChangeTarget;
    private KMsgHandler0 m_onChangeWeapon;

    private KMsgHandler1 <NetworkPlayer> m_rpcNotifySceneReady;
    private KMsgHandler0 m_rpcStartCombat;
    private KMsgHandler0 m_rpcSyncHideStructure;
    private KMsgHandler4 <int, int, int, string> m_rpcSyncPlayerInfo;
    private KMsgHandler4 <string, Vector3, Quaternion, NetworkViewID[]> m_rpcSyncNetworkInstantiate;
    private KMsgHandler2 <int, int> m_rpcSyncEndCombatSceneBaseOnScore;

    private KMsgHandler0 m_msgOnRegistedMasterServer;
    private KMsgHandler1 <NetworkPlayer> m_msgOnPlayerConnectedToServer;
    private KMsgHandler1 <NetworkPlayer> m_msgOnPlayerDisconnectedToServer;
    private KMsgHandler1 <NetworkDisconnection> m_msgOnDisconnectedFromServer2;
    private KMsgHandler1 <string> m_rpcSyncOnPlayerDisconnectedToServer;
    private KMsgHandler8 <NetworkViewID[], int, string, string, int, int, int, int> m_rpcSyncCreatePlayerInfo;
    private KMsgHandler13 <
        Vector3, Quaternion, NetworkViewID[],
        NetworkViewID, string, int, int, float, float, float, float, float, float> m_rpcSyncCreatePlayerUnit;
    private KMsgHandler1 <string> m_rpcNotifyOnPlayerConnection;

    /// <summary>
    /// Production figures per faction that feed GetUnitProduceTime; all three are reset to zero in
    /// OnEndCombatState.
    /// </summary>
    public float m_totalProduct = 0f;
    public float m_fac0OwnProduct = 0f;
    public float m_fac1OwnProduct = 0f;
    /// <summary>
    /// Selects the rank band in GetRandomRankByDifficultyLevel; above 0 it also lets AI buy
    /// artillery and aircraft and slows the growth of the single-player production penalty.
    /// </summary>
    public int m_difficultyLevel = 0;

    /// <summary>
    /// Delay in seconds before the combat report appears once m_combatOver is set.
    /// </summary>
    KTimer m_endTimer = new KTimer(15f);
    public KCombatState.EEndCombat m_eEndCombat = KCombatState.EEndCombat.eUndetermined;
    /// <summary>
    /// Faction whose HQ was destroyed; -1 means none, and this class only resets it.
    /// </summary>
    public int m_destroyHQFacID = -1;

    /// <summary>
    /// Remaining in-battle ammo lottery draws that OnLotteryAmmo can still grant in this battle.
    /// </summary>
    public int m_lotteryCnt = 0;
    private KMsgHandler0 m_rpcSyncReceiveLotteryChance;
    private KMsgHandler3<bool, string, int> m_msgUserLotteryInvoke;
    private KMsgHandler3 <string, string, int> m_msgBroadcastLotteryInfo;

    /// <summary>
    /// Set by EndCombatScene; it starts the report delay in Update and keeps the chat panel from
    /// bringing the combat controls back.
    /// </summary>
    public bool m_combatOver = false;
    public bool m_hasShowCombatReport = false;
    /// <summary>
    /// BeginState overrides the interval to 600 seconds before every battle; when it runs out the
    /// host ends the battle by score.
    /// </summary>
    public KTimer m_cutdownTimer = new KTimer(900f); // 15 mins.


    public int m_fac0Score = 0;
    public int m_fac1Score = 0;
    public bool m_isVictory = false;

    /// <summary>
    /// Default mode; OnEndCombatState restores it after each battle, and the host's registration or
    /// SyncPlayerInfo on a client may change it.
    /// </summary>
    public KCombatState.EPlayMode m_ePlayMode = KCombatState.EPlayMode.eMultiPlayerMode;

    /// <summary>
    /// Unit names grouped by reinforcement level and read by GetRandomReinforce; each array must be
    /// non-empty once its threshold can be reached.
    /// </summary>
    public string[] m_reinfoceLevel1;
    public string[] m_reinfoceLevel2;
    public string[] m_reinfoceLevel3;
    public string[] m_reinfoceLevel4;

    /// <summary>
    /// Localized AI names filled in BeginState; the private lists are pools copied from them at
    /// StartCombat, from which CreatePlayerInfo draws without repeats.
    /// </summary>
    public List<string> m_enemyAIName;
    private List<string> m_enemyAINameList;
    public List<string> m_friendAIName;
    private List<string> m_friendAINameList;

    /// <summary>
    /// Longest wait in seconds for peers to report their scene ready before the host drops them.
    /// </summary>
    private KTimer m_maxWaitTimer = new KTimer(20f);

    public bool m_isTowerDefense = false;
    public int m_testMoney = 0;

    private int m_testIdx = 0;
    private int m_preIdx = 0;
    private int m_totalMS = 0;
    private KMsgHandler2 <int, int> m_msgTestPing;
    /// <summary>
    /// Measures a round trip from a start value in ticks. DateTime ticks are 100 ns, so dividing
    /// the difference by 10000 gives milliseconds, e.g. a difference of 350000 ticks is 35 ms. The
    /// average divides the running total by _testIdx, so indices are expected to start at 1 and
    /// rise by one per call; any other step is logged as an error.
    /// </summary>
    private void TestPing(int _testIdx, int _pingStart)
    {
        int ping = (int)DateTime.UtcNow.Ticks - _pingStart;
        ping /= 10000;

        this.m_totalMS += ping;

        m_gameMgr.m_gameStatistic.m_pingIdx = _testIdx;
        m_gameMgr.m_gameStatistic.m_ping = ping;
        m_gameMgr.m_gameStatistic.m_avgPing = m_totalMS / _testIdx;


        int idxStep = _testIdx - m_preIdx;
        if (idxStep != 1)
        {
            Debug.LogError("TestPing::  rpc idx error!!!");
        }
        m_preIdx = _testIdx;
    }

    /// <summary>
    /// Binds this state to the game manager, finds its NetworkView, subscribes the UI and RPC
    /// handlers, and sorts the user's initial unit list into the price tables. It must run before
    /// BeginState, because the AI unit choosers read those tables.
    /// </summary>
    public override void InitState()
    {
        base.InitState();

        this.m_selfTrans = this.transform;
        m_gameMgr.m_combatState = this;
        // m_nv carries every outgoing RPC sent from this class.
        m_nv = this.GetComponent<NetworkView>();

        // Store, setting, record, chat and end-of-battle requests arrive as named messages, each
        // routed to the method of the same purpose below.
        m_msgOnOpenStorePanel = new KMsgHandler0(OnOpenStorePanel);
        m_msgOnOpenStorePanel.SubscribeMsg("OnOpenStorePanel", -1);

        m_msgOnOpenStorePanelWithAmmoName = new KMsgHandler1<string>(OnOpenStorePanelWithAmmoName);
        m_msgOnOpenStorePanelWithAmmoName.SubscribeMsg("OnOpenStorePanelWithAmmoName", -1);

        m_msgOpenStoreWithVIPPage = new KMsgHandler0(OpenStoreWithVIPPage);
        m_msgOpenStoreWithVIPPage.SubscribeMsg("OpenStoreWithVIPPage", -1);

        m_msgOpenStoreWithGoldPage = new KMsgHandler0(OpenStoreWithGoldPage);
        m_msgOpenStoreWithGoldPage.SubscribeMsg("OpenStoreWithGoldPage", -1);

        m_msgOnCloseStorePanel = new KMsgHandler0(OnCloseStorePanel);
        m_msgOnCloseStorePanel.SubscribeMsg("OnCloseStorePanel", -1);

        m_msgOnOpenSettingPanel = new KMsgHandler0(OnOpenSettingPanel);
        m_msgOnOpenSettingPanel.SubscribeMsg("OnOpenSettingPanel", -1);

        m_msgOnCloseSettingPanel = new KMsgHandler0(OnCloseSettingPanel);
        m_msgOnCloseSettingPanel.SubscribeMsg("OnCloseSettingPanel", -1);


        m_msgOpenRecord = new KMsgHandler0(OnOpenRecord);
        m_msgOpenRecord.SubscribeMsg("OnOpenRecord", -1);

        m_msgOpenChatPanel = new KMsgHandler0(OnOpenChatPanel);
        m_msgOpenChatPanel.SubscribeMsg("OnOpenCombatChatPanel", -1);

        m_msgCloseChatPanel = new KMsgHandler0(OnCloseChatPanel);
        m_msgCloseChatPanel.SubscribeMsg("OnCloseCombatChatPanel", -1);

        m_msgOpenStatementPanel = new KMsgHandler0(OnOpenStatementPanel);
        m_msgOpenStatementPanel.SubscribeMsg("OnOpenStatementPanel", -1);

        m_msgCloseStatementPanel = new KMsgHandler0(OnCloseStatementPanel);
        m_msgCloseStatementPanel.SubscribeMsg("OnCloseStatementPanel", -1);

        // Handlers that are also called by name over the network, like this one, subscribe with
        // this.gameObject instead of -1.
        m_rpcSyncCombatChat = new KMsgHandler3<string, int, bool>(SyncCombatChat);
        m_rpcSyncCombatChat.SubscribeMsg("SyncCombatChat", this.gameObject);

        m_msgCloseRecord = new KMsgHandler0(OnCloseRecord);
        m_msgCloseRecord.SubscribeMsg("OnCloseRecord", -1);

        m_msgEndCombatScene = new KMsgHandler0(EndCombatScene);
        m_msgEndCombatScene.SubscribeMsg("EndCombatScene", -1);

        m_msgEndCombatSceneBaseOnScore = new KMsgHandler0(EndCombatSceneBaseOnScore);
        m_msgEndCombatSceneBaseOnScore.SubscribeMsg("EndCombatSceneBaseOnScore", -1);

        m_msgShowCombatReport = new KMsgHandler0(OnShowCombatReport);
        m_msgShowCombatReport.SubscribeMsg("OnShowCombatReport", -1);

        m_msgShowLastRecord = new KMsgHandler0(OnShowLastRecord);
        m_msgShowLastRecord.SubscribeMsg("OnShowLastRecord", -1);

        m_msgQuitCombatScene = new KMsgHandler0(this.OnQuitCombatScene);
        m_msgQuitCombatScene.SubscribeMsg("QuitCombatScene", -1);

        m_msgOnOpenHelpPanel = new KMsgHandler0(OnOpenHelpPanel);
        m_msgOnOpenHelpPanel.SubscribeMsg("OnOpenHelpPanel", -1);

        m_msgOnCloseHelpPanel = new KMsgHandler0(OnCloseHelpPanel);
        m_msgOnCloseHelpPanel.SubscribeMsg("OnCloseHelpPanel", -1);

        m_msgOnOpenMainUIInCombat = new KMsgHandler0(OnOpenMainUIInCombat);
        m_msgOnOpenMainUIInCombat.SubscribeMsg("OnOpenMainUIInCombat", -1);

        m_msgOnCloseMainUIInCombat = new KMsgHandler0(OnCloseMainUIInCombat);
        m_msgOnCloseMainUIInCombat.SubscribeMsg("OnCloseMainUIInCombat", -1);

        m_msgSwitchFaction = new KMsgHandler0(SwitchFaction);
        m_msgSwitchFaction.SubscribeMsg("SwitchFaction", -1);

        m_msgImmediateRespawn = new KMsgHandler0(ImmediateRespawn);
        m_msgImmediateRespawn.SubscribeMsg("ImmediateRespawn", -1);


        // Lottery handlers: the chance arrives by RPC, the draw result arrives as a local message,
        // and the announcement goes out by RPC again.
        m_rpcSyncReceiveLotteryChance = new KMsgHandler0(SyncReceiveLotteryChance);
        m_rpcSyncReceiveLotteryChance.SubscribeMsg("SyncReceiveLotteryChance", this.gameObject);

        m_msgBroadcastLotteryInfo = new KMsgHandler3<string, string, int>(BroadcastLotteryInfo);
        m_msgBroadcastLotteryInfo.SubscribeMsg("BroadcastLotteryInfo", this.gameObject);

        m_msgUserLotteryInvoke = new KMsgHandler3<bool, string, int>(UserLotteryInvoke);
        m_msgUserLotteryInvoke.SubscribeMsg("UserLotteryInvoke", -1);


        /*
         * Initialize the unit cost.
         */
        for (int i = 0; i != m_dbUserInfo.m_initUnitList.Count; ++i)
        {
            KInitUnitParam initUnitParam = m_dbUserInfo.m_initUnitList[i];
            // Factory slots 0 to 4 hold mobile units and go both into their type table and the
            // player table; slot 5 is defensive, slot 6 is HQ, and any other slot or any other
            // unit type is skipped.
            switch (initUnitParam.m_factorySlot)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                {
                    switch (initUnitParam.m_eUnitType)
                    {
                        case KInitUnitParam.EUnitType.eAssultUnit:
                        {
                            this.AddUnitPrice(m_assultUnitPrices, initUnitParam);
                            this.AddUnitPrice(m_playerUnitPrices, initUnitParam);
                        }
                        break;

                        case KInitUnitParam.EUnitType.eArtilleryUnit:
                        {
                            this.AddUnitPrice(m_artilleryUnitPrices, initUnitParam);
                            this.AddUnitPrice(m_playerUnitPrices, initUnitParam);
                        }
                        break;

                        case KInitUnitParam.EUnitType.eAircraftUnit:
                        {
                            this.AddUnitPrice(m_aircraftUnitPrices, initUnitParam);
                            this.AddUnitPrice(m_playerUnitPrices, initUnitParam);
                        }
                        break;
                    }
                }
                break;

                case 5:
                {
                    this.AddUnitPrice(m_defensiveUnitPrices, initUnitParam);
                }
                break;

                case 6:
                {
                    this.AddUnitPrice(m_hqUnitPrices, initUnitParam);
                }
                break;
            }
        }


        m_onManualFire = new KMsgHandler0(OnManualFire);
        m_onManualFire.SubscribeMsg("OnManualFire", -1);

        m_onChangeTarget = new KMsgHandler0(OnChangeTarget);
        m_onChangeTarget.SubscribeMsg("OnChangeTarget", -1);

        m_onChangeWeapon = new KMsgHandler0(OnChangeWeapon);
        m_onChangeWeapon.SubscribeMsg("OnChangeWeapon", -1);


        m_msgPreorderUnitByUser = new KMsgHandler1<string>(PreorderUnitByUser);
        m_msgPreorderUnitByUser.SubscribeMsg("PreorderUnitByUser", -1);



        m_msgTestPing = new KMsgHandler2<int, int>(TestPing);
        m_msgTestPing.SubscribeMsg("TestPing", this.gameObject);


        // Handshake and replication RPCs used by the host and clients while the battle is set up
        // and played.
        m_rpcNotifySceneReady = new KMsgHandler1<NetworkPlayer>(NotifySceneReady);
        m_rpcNotifySceneReady.SubscribeMsg("NotifySceneReady", this.gameObject);

        m_rpcStartCombat = new KMsgHandler0(StartCombat);
        m_rpcStartCombat.SubscribeMsg("StartCombat", this.gameObject);

        m_rpcSyncHideStructure = new KMsgHandler0(SyncHideStructure);
        m_rpcSyncHideStructure.SubscribeMsg("SyncHideStructure", this.gameObject);


        m_rpcSyncPlayerInfo = new KMsgHandler4<int, int, int, string>(SyncPlayerInfo);
        m_rpcSyncPlayerInfo.SubscribeMsg("SyncPlayerInfo", this.gameObject);


        m_rpcSyncEndCombatSceneBaseOnScore = new KMsgHandler2<int, int>(SyncEndCombatSceneBaseOnScore);
        m_rpcSyncEndCombatSceneBaseOnScore.SubscribeMsg("SyncEndCombatSceneBaseOnScore", this.gameObject);


        m_msgOnRegistedMasterServer = new KMsgHandler0(OnRegistedMasterServer);
        m_msgOnRegistedMasterServer.SubscribeMsg("OnRegistedMasterServer", -1);

        m_msgOnPlayerConnectedToServer = new KMsgHandler1<NetworkPlayer>(OnPlayerConnectedToServer);
        m_msgOnPlayerConnectedToServer.SubscribeMsg("OnPlayerConnectedToServer", -1);

        m_msgOnPlayerDisconnectedToServer = new KMsgHandler1<NetworkPlayer>(OnPlayerDisconnectedToServer);
        m_msgOnPlayerDisconnectedToServer.SubscribeMsg("OnPlayerDisconnectedToServer", -1);

        m_msgOnDisconnectedFromServer2 = new KMsgHandler1<NetworkDisconnection>(OnDisconnectedFromServer2);
        m_msgOnDisconnectedFromServer2.SubscribeMsg("OnDisconnectedFromServer2", -1);


        m_rpcSyncCreatePlayerInfo = new KMsgHandler8<NetworkViewID[], int, string, string, int, int, int, int>(SyncCreatePlayerInfo);
        m_rpcSyncCreatePlayerInfo.SubscribeMsg("SyncCreatePlayerInfo", this.gameObject);

        m_rpcSyncCreatePlayerUnit = new KMsgHandler13<Vector3, Quaternion, NetworkViewID[], NetworkViewID, string, int, int, float, float, float, float, float, float>(SyncCreatePlayerUnit);
        m_rpcSyncCreatePlayerUnit.SubscribeMsg("SyncCreatePlayerUnit", this.gameObject);


        m_rpcNotifyOnPlayerConnection = new KMsgHandler1<string>(NotifyOnPlayerConnection);
        m_rpcNotifyOnPlayerConnection.SubscribeMsg("NotifyOnPlayerConnection", this.gameObject);

        m_rpcSyncOnPlayerDisconnectedToServer = new KMsgHandler1<string>(SyncOnPlayerDisconnectedToServer);
        m_rpcSyncOnPlayerDisconnectedToServer.SubscribeMsg("SyncOnPlayerDisconnectedToServer", this.gameObject);

    }

    /// <summary>
    /// Removes the subscriptions made in InitState so the message manager does not call into a
    /// destroyed object; a handler added in InitState needs a matching line here.
    /// </summary>
    protected override void OnDestroy() 
    {
        base.OnDestroy();


        KMessageManager.UnSubscribeMsg(m_msgOnOpenStorePanel);
        KMessageManager.UnSubscribeMsg(m_msgOpenStoreWithVIPPage);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenStorePanelWithAmmoName);
        KMessageManager.UnSubscribeMsg(m_msgOpenStoreWithGoldPage);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseStorePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenSettingPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseSettingPanel);

        
        KMessageManager.UnSubscribeMsg(m_msgOpenRecord);
        KMessageManager.UnSubscribeMsg(m_msgCloseRecord);
        KMessageManager.UnSubscribeMsg(m_msgOpenChatPanel);
        KMessageManager.UnSubscribeMsg(m_msgCloseChatPanel);
        KMessageManager.UnSubscribeMsg(m_msgOpenStatementPanel);
        KMessageManager.UnSubscribeMsg(m_msgCloseStatementPanel);
        KMessageManager.UnSubscribeMsg(m_rpcSyncCombatChat);
        KMessageManager.UnSubscribeMsg(m_msgEndCombatScene);
        KMessageManager.UnSubscribeMsg(m_msgEndCombatSceneBaseOnScore);
        KMessageManager.UnSubscribeMsg(m_msgShowLastRecord);
        KMessageManager.UnSubscribeMsg(m_msgQuitCombatScene);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenHelpPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseHelpPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenMainUIInCombat);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseMainUIInCombat);
        KMessageManager.UnSubscribeMsg(m_msgSwitchFaction);
        KMessageManager.UnSubscribeMsg(m_msgImmediateRespawn);

        KMessageManager.UnSubscribeMsg(m_onManualFire);
        KMessageManager.UnSubscribeMsg(m_onChangeTarget);
        KMessageManager.UnSubscribeMsg(m_onChangeWeapon);
        KMessageManager.UnSubscribeMsg(m_msgPreorderUnitByUser);

        KMessageManager.UnSubscribeMsg(m_rpcNotifySceneReady);
        KMessageManager.UnSubscribeMsg(m_rpcStartCombat);
        KMessageManager.UnSubscribeMsg(m_rpcSyncHideStructure);
        KMessageManager.UnSubscribeMsg(m_rpcSyncPlayerInfo);
        KMessageManager.UnSubscribeMsg(m_rpcSyncNetworkInstantiate);

        KMessageManager.UnSubscribeMsg(m_msgOnRegistedMasterServer);
        KMessageManager.UnSubscribeMsg(m_msgOnPlayerConnectedToServer);
        KMessageManager.UnSubscribeMsg(m_msgOnPlayerDisconnectedToServer);
        KMessageManager.UnSubscribeMsg(m_msgOnDisconnectedFromServer2);

        KMessageManager.UnSubscribeMsg(m_rpcSyncCreatePlayerInfo);
        KMessageManager.UnSubscribeMsg(m_rpcSyncCreatePlayerUnit);

        KMessageManager.UnSubscribeMsg(m_rpcNotifyOnPlayerConnection);
        KMessageManager.UnSubscribeMsg(m_rpcSyncOnPlayerDisconnectedToServer);
        
        KMessageManager.UnSubscribeMsg(m_rpcSyncEndCombatSceneBaseOnScore);

        KMessageManager.UnSubscribeMsg(m_rpcSyncReceiveLotteryChance);
        KMessageManager.UnSubscribeMsg(m_msgUserLotteryInvoke);
        KMessageManager.UnSubscribeMsg(m_msgBroadcastLotteryInfo);
    }

    /// <summary>
    /// Groups units by price: the first unit at a price creates the list and later ones with the
    /// same price are appended, e.g. two units costing 300 end up together under key 300.
    /// </summary>
    private void AddUnitPrice(SortedDictionary<int, List<KInitUnitParam>> _ctn, KInitUnitParam _initUnitParam)
    {
        int price = _initUnitParam.m_price;
        List <KInitUnitParam> initUnitList;
        if (_ctn.TryGetValue(price, out initUnitList))
        {
            initUnitList.Add(_initUnitParam);
        }
        else
        {
            initUnitList = new List<KInitUnitParam>();
            initUnitList.Add(_initUnitParam);
            _ctn.Add(price, initUnitList);
        }
    }

    /// <summary>
    /// Returns how long a unit takes to build for a player. Five percent of the unit's period is
    /// fixed and the other 95% scales with the share of total product the player's faction does not
    /// own; for AI players in single-player mode, the faction owning less product is also slowed by
    /// a multiplier.
    /// </summary>
    public float GetUnitProduceTime(KDBUnit _dbUnit, KPlayerInfo _pi)
    {
        float simTimeMult = 1f;
        if (m_ePlayMode == EPlayMode.eSinglePlayerMode &&
            _pi.m_isAI == true)
        {
            // The slowdown is time since the level loaded divided by smoothTime, clamped to 1..60;
            // with difficulty above 0 it grows three times slower, e.g. after 540 s it is 3 with
            // 180 s smoothing against 9 with 60 s.
            float smoothTime = 60.0f;
            if (m_difficultyLevel > 0)
            {
                smoothTime = 180.0f;
            }

            // Equal products keep simTimeMult at 1 for both factions; otherwise only the AI of the
            // faction owning less product gets the multiplier.
            if (m_fac0OwnProduct != m_fac1OwnProduct)
            {
                if (m_fac0OwnProduct > m_fac1OwnProduct)
                {
                    if (_pi.m_facID == 0)
                    {
                        simTimeMult = 1f;
                    }
                    else
                    {
                        simTimeMult = Mathf.Clamp(Time.timeSinceLevelLoad / smoothTime, 1f, 60f);
                    }
                }
                else if (m_fac1OwnProduct > m_fac0OwnProduct)
                {
                    if (_pi.m_facID == 1)
                    {
                        simTimeMult = 1f;
                    }
                    else
                    {
                        simTimeMult = Mathf.Clamp(Time.timeSinceLevelLoad / smoothTime, 1f, 60f);
                    }
                }
            }
        }

        // A faction ID other than 0 or 1 leaves resRatio at 0, which leaves only the fixed 5%
        // part.
        float resRatio = 0f;
        if (_pi.m_facID == 0)
        {
            resRatio = 1.0f - m_fac0OwnProduct / m_totalProduct;
        }
        if (_pi.m_facID == 1)
        {
            resRatio = 1.0f - m_fac1OwnProduct / m_totalProduct;
        }

        // Example: a period of 20 with own product 30 of 100 gives resRatio 0.7, so 20*0.05 +
        // 20*0.95*0.7 = 1 + 13.3 = 14.3 seconds, then times simTimeMult.
        float produceTime = (_dbUnit.m_producePeroid * 0.05f + _dbUnit.m_producePeroid * 0.95f * resRatio) * simTimeMult;
        return produceTime;
    }


    /// <summary>
    /// Opens the store. Without a live unit it opens the general page; with one it tries to open at
    /// the unit's current ammo and falls back to the general page when that ammo has no database
    /// entry.
    /// </summary>
    private void OnOpenStorePanel()
    {
        // The store is unavailable offline; a red HUD hint is shown instead.
        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        // m_ui is switched off while the main UI is open during combat, and store requests are
        // ignored then.
        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        if (m_localPI.m_unit == null)
        {
            KGameManager.GetGuiStorePanel().gameObject.SetActive(true);

            KGameManager.GetGuiStorePanel().InitGuiStore();

            KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
            this.m_uiHUD.gameObject.SetActive(false);
            this.m_uiTopPanel.SetActive(false);
            this.m_guiTouchPad.gameObject.SetActive(false);
        }
        else
        {
            string ammoName = m_localPI.m_unit.m_fireCtlSysCpt.GetCurrentAmmoName();
            KDBUnitAmmo unitAmmo = m_localPI.m_unit.m_dbUnit.GetUnitAmmo(ammoName);
            if (unitAmmo.m_dbAmmo == null)
            {
                KGameManager.GetGuiStorePanel().gameObject.SetActive(true);

                KGameManager.GetGuiStorePanel().InitGuiStore();

                KGameManager.GetGuiCombatUser().gameObject.gameObject.SetActive(false);
                this.m_uiHUD.gameObject.SetActive(false);
                this.m_uiTopPanel.SetActive(false);
                this.m_guiMiniMap.gameObject.SetActive(false);
                this.m_guiTouchPad.gameObject.SetActive(false);
            }
            else
            {
                // Delegates so that the ammo page applies its own offline and UI checks.
                OnOpenStorePanelWithAmmoName(ammoName);
            }
        }
    }

    /// <summary>
    /// Opens the store on the VIP page and hides the combat HUD, top panel, minimap and touch pad
    /// until OnCloseStorePanel restores them.
    /// </summary>
    public void OpenStoreWithVIPPage()
    {
        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);

        KGameManager.GetGuiStorePanel().InitGuiStoreWithVIPPage();

        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same as OpenStoreWithVIPPage but lands on the gold page.
    /// </summary>
    public void OpenStoreWithGoldPage()
    {
        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);

        KGameManager.GetGuiStorePanel().InitGuiStoreWithGoldPage();

        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);

    }

    /// <summary>
    /// Opens the store preselected on the given ammo name and hides the combat controls behind it.
    /// </summary>
    private void OnOpenStorePanelWithAmmoName(string _ammoName)
    {
        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);

        KGameManager.GetGuiStorePanel().InitGuiStore(_ammoName);

        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the combat UI hidden by the store; the touch pad returns only on mobile, and
    /// OnUpdateSelectUnit refreshes the unit selection after the panel was away.
    /// </summary>
    private void OnCloseStorePanel()
    {
        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);

        this.m_uiHUD.gameObject.SetActive(true);

        KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        this.m_uiTopPanel.SetActive(true);
        KGameManager.GetGuiCombatUser().OnUpdateSelectUnit();
        this.m_guiMiniMap.gameObject.SetActive(true);

        this.m_guiTouchPad.gameObject.SetActive(KGameManager.GetGuiPlayerSetting().m_isMobile);
    }



    /// <summary>
    /// Hides the combat controls and shows the player settings; OnCloseSettingPanel reverses it.
    /// </summary>
    private void OnOpenSettingPanel()
    {
        this.m_uiHUD.gameObject.SetActive(false);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);
        KGameManager.GetGuiPlayerSetting().ShowUI();
    }

    private void OnCloseSettingPanel()
    {
        this.m_uiHUD.gameObject.SetActive(true);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        this.m_uiTopPanel.SetActive(true);
        this.m_guiMiniMap.gameObject.SetActive(true);
        this.m_guiTouchPad.gameObject.SetActive(true);
        KGameManager.GetGuiPlayerSetting().HideUI();
    }


    /// <summary>
    /// Swaps the combat HUD for the record manager; OnCloseRecord reverses it and shows the touch
    /// pad only on mobile.
    /// </summary>
    private void OnOpenRecord()
    {
        this.m_uiHUD.gameObject.SetActive(false);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        KGameManager.GetGuiRecordManager().gameObject.SetActive(true);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);
    }

    private void OnCloseRecord()
    {
        this.m_uiHUD.gameObject.SetActive(true);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        KGameManager.GetGuiRecordManager().gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(true);
        this.m_guiMiniMap.gameObject.SetActive(true);
        this.m_guiTouchPad.gameObject.SetActive(KGameManager.GetGuiPlayerSetting().m_isMobile);
    }

    /// <summary>
    /// While the chat panel is open, the combat user panel and chat button are hidden.
    /// </summary>
    private void OnOpenChatPanel()
    {
        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_guiChatBtn.SetActive(false);
        this.m_guiChatPanel.gameObject.SetActive(true);
    }

    private void OnCloseChatPanel()
    {
      
        // After the battle is over, the combat user panel stays hidden so it does not reappear
        // over the end screens.
        if (!m_combatOver)
        {
            KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        }
        this.m_guiChatBtn.SetActive(true);
        this.m_guiChatPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The statement panel replaces the chat panel and is reset on every open.
    /// </summary>
    private void OnOpenStatementPanel()
    {
        this.m_guiChatPanel.gameObject.SetActive(false);
        KGameManager.GetGuiStatementPanel().gameObject.SetActive(true);
        KGameManager.GetGuiStatementPanel().Reset();
        this.m_guiMiniMap.gameObject.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);
    }

    private void OnCloseStatementPanel()
    {
        KGameManager.GetGuiStatementPanel().gameObject.SetActive(false);
        this.m_guiChatPanel.gameObject.SetActive(true);
        this.m_guiMiniMap.gameObject.SetActive(true);
        this.m_guiTouchPad.gameObject.SetActive(KGameManager.GetGuiPlayerSetting().m_isMobile);
    }

    /// <summary>
    /// Sends a team chat line prefixed with the local player's name, keeping at most 55 characters
    /// of the message, e.g. a 60-character message loses its last 5. RPCMode.All sends it to every
    /// peer, and SyncCombatChat filters by faction on arrival.
    /// </summary>
    public void ChatToTeam(string _msg)
    {
        string totalStr = this.m_localPI.name + ":  ";
        if (_msg.Length > 55)
        {
            totalStr += _msg.Substring(0, 55);
        }
        else
        {
            totalStr += _msg;
        }
        this.m_nv.RPC("SyncCombatChat", RPCMode.All, totalStr, m_localPI.m_facID, true);
    }


    /// <summary>
    /// Sends chat to both factions; the message part is cut to 70 characters, or 55 when the UI
    /// language is English, before the name prefix is joined.
    /// </summary>
    public void ChatToAll(string _msg)
    {
        string totalStr = this.m_localPI.name + ":  ";

        int maxLength = 70;
        if (KLocalizeManager.m_localizeMgr.m_eLanguage == KLocalizeManager.ELanguage.eEnglish)
        {
            maxLength = 55;
        }

        if (_msg.Length > maxLength)
        {
            totalStr += _msg.Substring(0, maxLength);
        }
        else
        {
            totalStr += _msg;
        }
        this.m_nv.RPC("SyncCombatChat", RPCMode.All, totalStr, m_localPI.m_facID, false);
    }

    /// <summary>
    /// Shows an incoming chat line. Team messages from the other faction are dropped; the rest
    /// appear green for the local faction and red for the other, both in the head-up label and in
    /// the chat panel history.
    /// </summary>
    void SyncCombatChat(string _chat, int _faction, bool _isToTeam)
    {
        if (_isToTeam == true)
        {
            if (_faction != m_localPI.m_facID)
            {
                return;
            }
        }

        Color chatColor = Color.red;
        if (_faction == m_localPI.m_facID)
        {
            chatColor = Color.green;
        }

        this.m_headupChatLabel.text = _chat;
        this.m_headupChatLabel.color = chatColor;

        this.m_guiChatPanel.AddChatMsg(_chat, chatColor);
    }


    /// <summary>
    /// Shows the end-of-battle report: closes the in-combat main UI first so m_ui is active again,
    /// then hides the other combat panels.
    /// </summary>
    private void OnShowCombatReport()
    {
        this.OnCloseMainUIInCombat();

        KGameManager.GetGuiPlayerSetting().HideUI();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
        KGameManager.GetGuiStatementPanel().gameObject.SetActive(false);
        KGameManager.GetGuiRecordManager().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(false);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_combatReport.gameObject.SetActive(true);
        this.m_guiMiniMap.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the combat report for the record panel, showing the final record.
    /// </summary>
    private void OnShowLastRecord()
    {
        this.m_combatReport.gameObject.SetActive(false);
        this.OnOpenRecord();
        KGameManager.GetGuiRecordManager().ShowFinalRecord();
    }

    /// <summary>
    /// Help panel open and close requests are ignored while m_ui is off.
    /// </summary>
    private void OnOpenHelpPanel()
    {
        if (this.m_ui.activeSelf == false)
        {
            return;
        }


        KGameManager.GetGuiHelpPanel().gameObject.SetActive(true);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(false);
        this.m_uiTopPanel.SetActive(false);
    }


    private void OnCloseHelpPanel()
    {
        if (this.m_ui.activeSelf == false)
        {
            return;
        }

        KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);
        this.m_uiHUD.gameObject.SetActive(true);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        this.m_uiTopPanel.SetActive(true);
    }

    
    /// <summary>
    /// Hands the screen to the entry state's main UI while the battle continues; blocked offline
    /// with a hint.
    /// </summary>
    private void OnOpenMainUIInCombat()
    {
        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        this.m_ui.SetActive(false);
        m_gameMgr.m_entryState.OnOpenMainUIInCombat();
    }

    /// <summary>
    /// Lets the entry state close its main UI and turns m_ui back on; it is also called on
    /// disconnects and before the combat report.
    /// </summary>
    private void OnCloseMainUIInCombat()
    {
        m_gameMgr.m_entryState.OnCloseMainUIInCombat();
        this.m_ui.SetActive(true);
    }


    /// <summary>
    /// Leaves the battle. Offline play disconnects, loads the "Empty" scene and returns to login.
    /// Otherwise tutorial and single-player close their PvE link, ammo use is cancelled if no
    /// outcome was set, and the main scene loads asynchronously, finishing in OnTargetSceneLoaded.
    /// </summary>
    private void OnQuitCombatScene()
    {

        if (m_ePlayMode == EPlayMode.eOfflineGame)
        {
            Network.SingleDisconnect();
            Debug.Log("SingleDisconnect");
            Application.LoadLevelAsync("Empty");
            m_gameMgr.ChangeGameState(KGameState.EGameState.eLoginState);
        }
        else
        {
            if (this.m_ePlayMode == EPlayMode.eTutorialMode ||
                this.m_ePlayMode == EPlayMode.eSinglePlayerMode)
            {
                this.OnCloseSettingPanel();
                Network.PVEDisconnect();
            }


            // Only a battle left before any outcome was set cancels the ammo consumption.
            if (this.m_eEndCombat == EEndCombat.eUndetermined)
            {
                m_dbUserInfo.CancelAmmoConsume();
            }

            m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
            Application.LoadLevelAsync("1mainScene");
        }
    }

    /// <summary>
    /// Runs once the target scene has loaded; a disabled component ignores it, otherwise it moves
    /// to the entry state and clears the busy hint shown while loading.
    /// </summary>
    protected override void OnTargetSceneLoaded()
    {
        if (this.enabled == false)
        {
            return;
        }


        m_gameMgr.ChangeGameState(KGameState.EGameState.eEntryState);
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

    }

    /// <summary>
    /// Prepares a battle: resets the combat panels, rebuilds AI name lists, restarts timers, sets
    /// VIP respawn and teleport counts, reports this peer's scene as ready, and fills the AI rank
    /// queues for the play mode before computing the average rank. It expects m_localPI to exist
    /// already.
    /// </summary>
    public override void BeginState()
    {
        base.BeginState();

        this.m_maxWaitTimer.Reset();

        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForOtherPlayerLoadScene);

        KGameManager.GetGuiRecordManager().Reset();
        KGameManager.GetGuiRecordManager().gameObject.SetActive(false);
        m_combatReport.gameObject.SetActive(false);
        KGameManager.GetGuiCombatUser().gameObject.SetActive(true);
        KGameManager.GetGuiCombatUser().m_firstUseUnitPanel.Clear();
        this.m_uiHUD.gameObject.SetActive(true);
        this.m_uiHUD.m_uiTeleportTrans.gameObject.SetActive(false);
        this.m_guiMiniMap.gameObject.SetActive(true);
        this.m_guiMiniMap.OnTurnOffTopViewUI();
        this.m_guiTouchPad.gameObject.SetActive(KGameManager.GetGuiPlayerSetting().m_isMobile);
        this.m_uiTopPanel.SetActive(true);
        KGameManager.GetGuiCombatUser().Reset();
        this.m_headupChatLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_HitTheChatButton);
        this.m_headupChatLabel.color = Color.white;
        m_guiChatBtn.SetActive(true);
        this.m_guiChatPanel.Reset();
        this.m_guiChatPanel.gameObject.SetActive(false);
        KGameManager.SetGuiStatementPanel(false);

        m_dbUserInfo.UpdateAllUnitParameter();

        m_friendAIName.Clear();
        m_enemyAIName.Clear();
        // Builds 20 friend and 20 enemy names from localized keys ending in 0 to 19.
        for (int i = 0; i != 20; ++i)
        {
            m_friendAIName.Add(KLocalizeManager.GetLocalizeText("eTxt_FriendName" + i.ToString()));
            m_enemyAIName.Add(KLocalizeManager.GetLocalizeText("eTxt_EnemyName" + i.ToString()));
        }
        // The countdown clock shares this timer object, so it shows the 600-second interval set
        // just below.
        KGameManager.GetGuiCombatUser().m_guiCutdownClock.m_cutdownTimer = m_cutdownTimer;
        m_cutdownTimer.m_fInterval = 60f * 10; // 10 mins.
        m_cutdownTimer.Reset();
        m_endTimer.Reset();

        GameClient.NetworkHelper.StartVipGame();

        // Only VIP levels above 1 get fast respawns and teleports, read from m_dbVIPList at the
        // VIP level index; other users start with zero of each.
        if (m_dbUserInfo.m_vipLevel > 1)
        {
            m_dbUserInfo.m_curAvailableRespawnCnt = m_dbUserInfo.m_dbVIPList[m_dbUserInfo.m_vipLevel].m_fastRespawnCnt;
            m_dbUserInfo.m_curAvailableTeleportCnt = m_dbUserInfo.m_dbVIPList[m_dbUserInfo.m_vipLevel].m_teleportCnt;
        }
        else
        {
            m_dbUserInfo.m_curAvailableRespawnCnt = 0;
            m_dbUserInfo.m_curAvailableTeleportCnt = 0;
        }
       

        this.m_loadCombatScene = true;
        // The host removes itself from the ready wait list directly; a client tells the host
        // through the NotifySceneReady RPC.
        if (Network.isServer)
        {
            this.m_unreadyNP.Remove(Network.player.guid);
        }
        else
        {
            this.m_nv.RPC("NotifySceneReady", RPCMode.Server, Network.player);
        }

        m_fac0AIList.Clear();
        m_fac1AIList.Clear();
        m_isTowerDefense = false;

        // m_testMoney is added to the local player's money at every battle start.
        m_localPI.m_money.EncryptVar += m_testMoney;
        // In the network modes, lottery draws are half the human team total with integer division,
        // e.g. 3 + 2 players gives 2. Tutorial and modes without a case leave the AI queues empty.
        switch (m_ePlayMode)
        {
            case EPlayMode.eOfflineGame:
            {
                m_lotteryCnt = 0;
                m_maxTeamSize = 6;
                this.GenerateAIRankListWithDifficulty();
            }
            break;

            case EPlayMode.eSinglePlayerMode:
            {
                m_lotteryCnt = 0;
                this.GenerateAIRankBySingleMap(); 
            }
            break;

            case EPlayMode.eMultiPlayerMode:
            {
                m_difficultyLevel = 1;
                m_lotteryCnt = (m_fac0TeamSize + m_fac1TeamSize) / 2;
                this.GenerateAIRankListByAutoBalance();
            }
            break;

            case EPlayMode.eFriendAgainstMode:
            {
                m_difficultyLevel = 1;
                m_lotteryCnt = (m_fac0TeamSize + m_fac1TeamSize) / 2;
                m_maxTeamSize = m_dbUserInfo.m_maxPlayer / 2;
                this.GenerateAIRankListWithDifficulty();
            }
            break;

            case EPlayMode.eFriendCooperationMode:
            {
                m_difficultyLevel = 2;
                m_lotteryCnt = (m_fac0TeamSize + m_fac1TeamSize) / 2;
                this.GenerateAIRankListWithFriendCooperationMode();
            }
            break;

            case EPlayMode.eFriendChallengeMode:
            {
                m_difficultyLevel = 3;
                m_lotteryCnt = (m_fac0TeamSize + m_fac1TeamSize) / 2;
                this.GenerateAIRankListWithFriendChallengeMode();
            }
            break;
        }
        this.ComputeAverageRank();
    } 

    /// <summary>
    /// Ends the combat state: modes other than offline disconnect the network service, then all
    /// battle fields are reset and the busy hint is cleared.
    /// </summary>
    public override void EndState()
    {
        if (m_ePlayMode != EPlayMode.eOfflineGame)
        {
            KGameManager.Get().m_networkService.Disconnect();
        }

        this.OnEndCombatState();
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
    }

    /// <summary>
    /// Resets fields to their pre-battle values, destroys each player info object under the player
    /// list transform with DestroyImmediate so none survive into the next battle, and restores the
    /// play mode to eMultiPlayerMode.
    /// </summary>
    public void OnEndCombatState()
    {
        base.EndState();

        m_totalProduct = 0f;
        m_fac0OwnProduct = 0f;
        m_fac1OwnProduct = 0f;
        m_loadCombatScene = false;
        m_startCombat = false;
        m_generateHQ = true;
        m_combatOver = false;
        m_hasShowCombatReport = false;

        m_rtsCam = null;


        m_guidList.Clear();
        m_playerInfoList.Clear();
        m_initPlayerGuid.Clear();
        m_unitList.Clear();

        KPlayerInfo[] curChilds = m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        for (int i = 0; i != curChilds.Length; ++i)
        {
            GameObject.DestroyImmediate(curChilds[i].gameObject);
        }

        m_unreadyNP.Clear();

        m_eEndCombat = KCombatState.EEndCombat.eUndetermined;
        m_destroyHQFacID = -1;
        m_fac0Score = 0;
        m_fac1Score = 0;
        m_isVictory = false;
        m_fac0TeamSize = 0;
        m_fac1TeamSize = 0;
        m_ePlayMode = EPlayMode.eMultiPlayerMode;

        KGameManager.GetGuiPlayerSetting().UpdateAIProxyUI(false);
    }

    /// <summary>
    /// Averages rank levels over the player info objects in the scene and the still-queued AI
    /// ranks, with integer division, e.g. levels 5, 7 and 10 give 22 / 3 = 7. It must run after the
    /// queues are filled.
    /// </summary>
    private void ComputeAverageRank()
    {
        int totalLevel = 0;
        int cnt = 0;

        KPlayerInfo[] curChilds = m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        for (int i = 0; i != curChilds.Length; ++i)
        {
            totalLevel += m_dbUserInfo.GetRankLevel(curChilds[i].m_rank);
            ++cnt;
        }

        for (int i = 0; i != m_fac0AIList.Count; ++i)
        {
            totalLevel += m_dbUserInfo.GetRankLevel(m_fac0AIList[i]);
            ++cnt;
        }

        for (int i = 0; i != m_fac1AIList.Count; ++i)
        {
            totalLevel += m_dbUserInfo.GetRankLevel(m_fac1AIList[i]);
            ++cnt;
        }

        m_averageLevel = totalLevel / cnt;
    }

    /// <summary>
    /// Picks a random rank name from a band chosen by m_difficultyLevel. Random.Range with ints
    /// excludes the upper bound, so 0 or 1 gives levels 1 to 5, 2 gives 6 to 15, 3 gives 16 to 22,
    /// and any other value gives level 1.
    /// </summary>
    public string GetRandomRankByDifficultyLevel()
    {
        int finalLevel = 1;
        switch (m_difficultyLevel)
        {
            case 0:
            case 1:
            {
                finalLevel = UnityEngine.Random.Range(1, 6);
            }
            break;

            case 2:
            {
                finalLevel = UnityEngine.Random.Range(6, 16);
            }
            break;

            case 3:
            {
                finalLevel = UnityEngine.Random.Range(16, 23);
            }
            break;
        }
        KDBRank rankInfo = m_dbUserInfo.GetRank(finalLevel);
        return rankInfo.m_rankName;
    }

    /// <summary>
    /// Copies the AI lists chosen on the single-player panel, putting the friend list on the local
    /// player's faction and the enemy list on the other, and takes the tower-defense flag from the
    /// selected map.
    /// </summary>
    private void GenerateAIRankBySingleMap()
    {
        if (m_generateAI == false)
        {
            return;
        }

        if (m_localPI.m_facID == 0)
        {
            m_fac0AIList.AddRange(m_gameMgr.m_entryState.m_guiSinglePlayerPanel.m_friendAIList);
            m_fac1AIList.AddRange(m_gameMgr.m_entryState.m_guiSinglePlayerPanel.m_enemyAIList);
        }
        else
        {
            m_fac0AIList.AddRange(m_gameMgr.m_entryState.m_guiSinglePlayerPanel.m_enemyAIList);
            m_fac1AIList.AddRange(m_gameMgr.m_entryState.m_guiSinglePlayerPanel.m_friendAIList);
        }
        this.m_isTowerDefense = m_gameMgr.m_entryState.m_guiSinglePlayerPanel.m_curSelMapItem.m_isTowerDefense;
    }

    /// <summary>
    /// Each human's rank is queued as an AI on the opposite faction, mirroring the sides; then
    /// pairs sharing one random rank fill both queues, counting on from the player count up to
    /// m_maxTeamSize. Example: one player per faction and m_maxTeamSize 6 gives each side 1 human,
    /// 1 mirrored AI and 4 random AI.
    /// </summary>
    private void GenerateAIRankListByAutoBalance()
    {
        if (m_generateAI == false)
        {
            return;
        }

        int idx = 0;
        for (; idx != m_playerInfoList.Count; ++idx)
        {
            KPlayerInfo pi = m_playerInfoList[idx];
            if (pi.m_facID == 0)
            {
                m_fac1AIList.Add(pi.m_rank);
            }
            if (pi.m_facID == 1)
            {
                m_fac0AIList.Add(pi.m_rank);
            }
        }

        for (; idx != m_maxTeamSize; ++idx)
        {
            string rank = this.GetRandomRankByDifficultyLevel();
            m_fac0AIList.Add(rank);
            m_fac1AIList.Add(rank);
        }
    }


    /// <summary>
    /// Tops each faction up to m_maxTeamSize with random ranks for the difficulty, e.g. a size of 6
    /// with 2 humans on faction 0 queues 4 AI there; a full or overfull faction gets none.
    /// </summary>
    private void GenerateAIRankListWithDifficulty()
    {
        if (m_generateAI == false)
        {
            return;
        }

        int fac0Reinforce = (this.m_maxTeamSize - this.m_fac0TeamSize);
        if (fac0Reinforce > 0)
        {
            for (int i = 0; i != fac0Reinforce; ++i)
            {
                m_fac0AIList.Add(this.GetRandomRankByDifficultyLevel());
            }
        }

        int fac1Reinforce = (this.m_maxTeamSize - this.m_fac1TeamSize);
        if (fac1Reinforce > 0)
        {
            for (int i = 0; i != fac1Reinforce; ++i)
            {
                m_fac1AIList.Add(this.GetRandomRankByDifficultyLevel());
            }
        }
    }



    /// <summary>
    /// Humans share one faction against AI. Each player info not counting down to destruction is
    /// mirrored by rank onto the enemy faction, which is padded with rank-1 AI up to
    /// m_dbUserInfo.m_maxTeamSize; the human faction gets rank-1 AI up to 5 members.
    /// </summary>
    private void GenerateAIRankListWithFriendCooperationMode()
    {
        if (m_generateAI == false)
        {
            return;
        }

        KPlayerInfo[] curChilds = m_gameMgr.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        List <KPlayerInfo> friendPIList = new List<KPlayerInfo>();
        for (int i = 0; i != curChilds.Length; ++i)
        {
            if (curChilds[i].m_eState != KPlayerInfo.EState.eCountdownDestory)
            {
                friendPIList.Add(curChilds[i]);
            }
        }

        string defaultFriendRank = m_dbUserInfo.GetRank(1).m_rankName;
        if (m_localPI.m_facID == 0)
        {
            int fac0Idx = 0;
            for (; fac0Idx != friendPIList.Count; ++fac0Idx)
            {
                m_fac1AIList.Add(friendPIList[fac0Idx].m_rank);
            }

            for (; fac0Idx < m_dbUserInfo.m_maxTeamSize; ++fac0Idx)
            {
                m_fac1AIList.Add(defaultFriendRank);
            }


            // Example: 2 humans and a team size of 6 give the enemy 2 mirrored plus 4 rank-1
            // entries, and the humans 3 rank-1 allies.
            int total = 5 - friendPIList.Count;
            if (total > 0)
            {
                for (int idx = 0; idx != total; ++idx)
                {
                    m_fac0AIList.Add(defaultFriendRank);
                }
            }
        }
        if (m_localPI.m_facID == 1)
        {
            int fac1Idx = 0;
            for (; fac1Idx != friendPIList.Count; ++fac1Idx)
            {
                m_fac0AIList.Add(friendPIList[fac1Idx].m_rank);
            }

            for (; fac1Idx < m_dbUserInfo.m_maxTeamSize; ++fac1Idx)
            {
                m_fac0AIList.Add(defaultFriendRank);
            }

            int total = 5 - friendPIList.Count;
            if (total > 0)
            {
                for (int idx = 0; idx != total; ++idx)
                {
                    m_fac1AIList.Add(defaultFriendRank);
                }
            }
        }


    }

    /// <summary>
    /// Humans face six AI of rank 22 while their own side is padded with rank-1 AI up to six, e.g.
    /// 2 humans on the faction get 4 allies.
    /// </summary>
    private void GenerateAIRankListWithFriendChallengeMode()
    {
        if (m_generateAI == false)
        {
            return;
        }

        int maxInitTeamSize = 6;

        string defaultFriendRank = m_dbUserInfo.GetRank(1).m_rankName;
        string defaultEnemyRank = m_dbUserInfo.GetRank(22).m_rankName;
        if (m_localPI.m_facID == 0)
        {
            for (int i = 0; i != maxInitTeamSize; ++i)
            {
                m_fac1AIList.Add(defaultEnemyRank);
            }

            int amount = maxInitTeamSize - m_fac0TeamSize;
            if (amount > 0)
            {
                for (int i = 0; i != amount; ++i)
                {
                    m_fac0AIList.Add(defaultFriendRank);
                }
            }
        }
        if (m_localPI.m_facID == 1)
        {
            for (int i = 0; i != maxInitTeamSize; ++i)
            {
                m_fac0AIList.Add(defaultEnemyRank);
            }

            int amount = maxInitTeamSize - m_fac1TeamSize;
            if (amount > 0)
            {
                for (int i = 0; i != amount; ++i)
                {
                    m_fac1AIList.Add(defaultFriendRank);
                }
            }
        }
    }


    /// <summary>
    /// Chooses a random entry from the array for the highest threshold reached, 4000, 3000, 2000 or
    /// 1000; e.g. 2500 draws from m_reinfoceLevel2, and anything below 1000 returns "BadBoy".
    /// </summary>
    public string GetRandomReinforce(int _level)
    {
        if (_level >= 4000)
        {
            int idx = UnityEngine.Random.Range(0, m_reinfoceLevel4.Length);
            return m_reinfoceLevel4[idx];
        }

        if (_level >= 3000)
        {
            int idx = UnityEngine.Random.Range(0, m_reinfoceLevel3.Length);
            return m_reinfoceLevel3[idx];
        }

        if (_level >= 2000)
        {
            int idx = UnityEngine.Random.Range(0, m_reinfoceLevel2.Length);
            return m_reinfoceLevel2[idx];
        }

        if (_level >= 1000)
        {
            int idx = UnityEngine.Random.Range(0, m_reinfoceLevel1.Length);
            return m_reinfoceLevel1[idx];
        }

        return "BadBoy";
    }

    /// <summary>
    /// Moves the local player to the other faction; any ID other than 0 becomes 1.
    /// </summary>
    private void SwitchFaction()
    {
        int curFactionID = m_localPI.m_facID;
        if (curFactionID == 0)
        {
            m_localPI.SetFactionID(1);
        }
        else
        {
            m_localPI.SetFactionID( 0);
        }
    }



    #region RPC Fucntion

    /// <summary>
    /// Host side of the ready handshake: the sender's GUID leaves m_unreadyNP, which lets
    /// OnServerUpdate start combat once the set is empty.
    /// </summary>
    [RPC]
    void NotifySceneReady(NetworkPlayer _np)
    {
        m_unreadyNP.Remove(_np.guid);
        Debug.Log("NotifySceneReady");
    }

    /// <summary>
    /// Runs on each peer when the host starts combat: fresh name pools are copied for
    /// CreatePlayerInfo, the busy hint clears, and the local player either respawns at once under
    /// AI proxy, because its respawn timer is marked fully elapsed, or picks a unit in the factory
    /// panel outside the tutorial.
    /// </summary>
    [RPC]
    void StartCombat()
    {
        Debug.Log("StartCombat");

        m_enemyAINameList = new List<string>(this.m_enemyAIName.ToArray());
        m_friendAINameList = new List<string>(this.m_friendAIName.ToArray());

        m_startCombat = true;
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy == true)
        {
            m_localPI.m_waitForRespawnTimer.m_fElps = m_localPI.m_waitForRespawnTimer.m_fInterval;
            m_localPI.m_eState = KPlayerInfo.EState.eWaitForRespawn;
        }
        else
        {
            if (this.m_ePlayMode != EPlayMode.eTutorialMode)
            {
                OnOpenFactoryPanel();
            }
        }
    }

    /// <summary>
    /// Ends the battle on this peer: the AI commanders stop, and the first call also finalises the
    /// report and hides the combat controls. Setting m_combatOver makes Update wait m_endTimer
    /// before showing the report.
    /// </summary>
    public void EndCombatScene()
    {
        Debug.Log("EndCombatScene");

        KAICommanderGroup.Get().gameObject.SetActive(false);

        if (this.m_combatOver == false)
        {
            this.m_combatReport.UpdateFinalReport();
            this.OnCloseFactoryPanel();
            KGameManager.GetGuiCombatUser().gameObject.SetActive(false);
            this.m_guiMiniMap.gameObject.SetActive(false);
            this.m_guiTouchPad.gameObject.SetActive(false);
        }
        this.m_combatOver = true;
    }

    /// <summary>
    /// Called on the host when the countdown runs out. It sums per faction the scores of
    /// mobile-unit player infos not counting down to destruction; on a tie, 1000 is added to the
    /// local player's faction so one side always leads. Both totals go to every peer.
    /// </summary>
    public void EndCombatSceneBaseOnScore()
    {
        KPlayerInfo[] playerInfos = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
        int fac0Score = 0;
        int fac1Score = 0;
        for (int i = 0; i != playerInfos.Length; ++i)
        {
            KPlayerInfo pi = playerInfos[i];
            if (pi.m_eState == KPlayerInfo.EState.eCountdownDestory)
            {
                continue;
            }
            if (pi.m_ePlayerRole != KPlayerInfo.EPlayerRole.eMobileUnit)
            {
                continue;
            }

            if (pi.m_facID == 0)
            {
                fac0Score += pi.m_score.EncryptVar;
            }
            if (pi.m_facID == 1)
            {
                fac1Score += pi.m_score.EncryptVar;
            }
        }

        if (fac0Score == fac1Score)
        {
            if (KGameManager.Get().m_combatState.m_localPI.m_facID == 0)
            {
                fac0Score += 1000;
            }
            if (KGameManager.Get().m_combatState.m_localPI.m_facID == 1)
            {
                fac1Score += 1000;
            }
        }

        m_nv.RPC("SyncEndCombatSceneBaseOnScore", RPCMode.All, fac0Score, fac1Score);
    }

    /// <summary>
    /// Applies a score-based ending on every peer: moves the camera to the top view, stores the
    /// totals, and sets the end timer one second short of its interval, so the report comes up soon
    /// after instead of after the full delay.
    /// </summary>
    [RPC]
    void SyncEndCombatSceneBaseOnScore(int _fac0Score, int _fac1Score)
    {
        this.m_rtsCam.MoveToTopView();
        this.m_endTimer.m_fElps = this.m_endTimer.m_fInterval - 1f;
        m_fac0Score = _fac0Score;
        m_fac1Score = _fac1Score;

        m_eEndCombat = KCombatState.EEndCombat.eBaseOnScore;

        this.EndCombatScene();
    }

    /// <summary>
    /// Parses the AI count; int.Parse throws FormatException on non-numeric input.
    /// </summary>
    private void OnChangeAINum(string _aiNum)
    {
        m_maxTeamSize = int.Parse(_aiNum);
    }
    #endregion

    // Update is called once per frame
    protected override void Update()
    {
        // While fighting, the countdown ticks and on expiry the host ends the battle by score,
        // except in tutorial; once the battle is over, m_endTimer delays the report, which is
        // shown only once.
        if (m_startCombat)
        {
            if (m_combatOver == false)
            {
                if (m_cutdownTimer.UpdateClamp())
                {
                    if (Network.isServer && m_ePlayMode != EPlayMode.eTutorialMode)
                    {
                        this.EndCombatSceneBaseOnScore();
                    }
                }
            }
            else
            {
                if (!m_hasShowCombatReport)
                {
                    if (m_endTimer.Update())
                    {
                        this.OnShowCombatReport();
                        m_hasShowCombatReport = true;
                    }
                }
            }
        }

        // Host logic runs every frame, including before combat starts.
        if (Network.isServer)
        {
            this.OnServerUpdate();
        }

        // Keyboard control runs only while the local player and camera exist and no outcome is
        // set.
        if (m_localPI != null && m_rtsCam != null)
        {
            if (this.m_eEndCombat == EEndCombat.eUndetermined)
            {
                this.OnPlayerOperation();
            }
        }
    }

    /// <summary>
    /// Host-only per-frame work. Before combat it broadcasts StartCombat as soon as no peer is
    /// unready and drops peers still unready after m_maxWaitTimer. After combat starts it spawns
    /// queued AI and, once, the defensive structures.
    /// </summary>
    private void OnServerUpdate()
    {
        // Prevent network instantiation when loading combat scene
        if (this.m_loadCombatScene == false)
        {
            return;
        }

        if (m_startCombat == false)
        {
            // This check repeats each frame while m_startCombat is false on the host; the
            // StartCombat RPC is what sets it.
            if (m_unreadyNP.Count == 0)
            {
                m_nv.RPC("StartCombat", RPCMode.All);
            }

            if (m_maxWaitTimer.Update())
            {
                // Copies the set to an array because each disconnect removes its GUID from
                // m_unreadyNP during the loop.
                string[] unreadySet = m_unreadyNP.ToArray();
                for (int i = 0; i != unreadySet.Length; ++i)
                {
                    this.OnPlayerDisconnectedToServer(unreadySet[i]);
                }
            }
        }
        else
        {
            KDBUnit preorderUnit = null;
            // Every m_aiConnectTimer interval, one queued AI per faction becomes a host-owned
            // player info, gets a unit from ChooseUnitByAI and leaves its queue; e.g. queues of 4
            // and 5 are empty after 5 intervals of 3 seconds.
            if (m_aiConnectTimer.Update() == true)
            {
                if (m_fac1AIList.Count != 0)
                {
                    KPlayerInfo aiRankInfo0 = this.CreatePlayerInfo(Network.player, m_fac1AIList[0], 1, true, KPlayerInfo.EPlayerRole.eMobileUnit);
                    preorderUnit = this.ChooseUnitByAI(aiRankInfo0);
                    aiRankInfo0.SetPreorderUnit(preorderUnit);
                    m_fac1AIList.RemoveAt(0);

                    // In the two friend modes, AI on the faction opposite the local player are
                    // handed to that faction's AI commander.
                    if (m_ePlayMode == EPlayMode.eFriendCooperationMode || m_ePlayMode == EPlayMode.eFriendChallengeMode)
                    {
                        if (this.m_localPI.m_facID != aiRankInfo0.m_facID)
                        {
                            KAICommanderGroup.Get().m_cmders[aiRankInfo0.m_facID].m_aiMobilePI.Add(aiRankInfo0);
                        }
                    }
                }

                if (m_fac0AIList.Count != 0)
                {
                    KPlayerInfo aiRankInfo1 = this.CreatePlayerInfo(Network.player, m_fac0AIList[0], 0, true, KPlayerInfo.EPlayerRole.eMobileUnit);
                    preorderUnit = this.ChooseUnitByAI(aiRankInfo1);
                    aiRankInfo1.SetPreorderUnit(preorderUnit);
                    m_fac0AIList.RemoveAt(0);

                    if (m_ePlayMode == EPlayMode.eFriendCooperationMode || m_ePlayMode == EPlayMode.eFriendChallengeMode)
                    {
                        if (this.m_localPI.m_facID != aiRankInfo1.m_facID)
                        {
                            KAICommanderGroup.Get().m_cmders[aiRankInfo1.m_facID].m_aiMobilePI.Add(aiRankInfo1);
                        }
                    }
                }
            }

            // Runs once: the structures use the rank for m_averageLevel, cannot buy units, and are
            // funded with exactly the price of "Cannon" or "FieldHQ", so ChooseUnitByAI only
            // reaches tiers up to that price.
            if (m_generateHQ == true)
            {
                string rank = this.m_dbUserInfo.GetRank(this.m_averageLevel).m_rankName;
                KDBUnit dbDefensiveUnit = this.m_dbUserInfo.GetUnitByName("Cannon");

                for (int i = 0; i != this.m_defensiveTrans.GetLength(1); ++i)
                {
                    Transform defensivePos = this.m_defensiveTrans[0, i];
                    if (defensivePos == null)
                    {
                        break;
                    }
                    KPlayerInfo defensivePB = this.CreatePlayerInfo(Network.player, rank, 0, true, KPlayerInfo.EPlayerRole.eDefensiveUnit);
                    defensivePB.m_defensiveSlot = i;
                    defensivePB.m_money.EncryptVar = dbDefensiveUnit.m_price;
                    defensivePB.m_canBuyUnit = false;
                    preorderUnit = this.ChooseUnitByAI(defensivePB);
                    defensivePB.SetPreorderUnit(preorderUnit);
                }

                for (int i = 0; i != this.m_defensiveTrans.GetLength(1); ++i)
                {
                    Transform defensivePos = this.m_defensiveTrans[1, i];
                    if (defensivePos == null)
                    {
                        break;
                    }
                    KPlayerInfo defensivePB = this.CreatePlayerInfo(Network.player, rank, 1, true, KPlayerInfo.EPlayerRole.eDefensiveUnit);
                    defensivePB.m_defensiveSlot = i;
                    defensivePB.m_money.EncryptVar = dbDefensiveUnit.m_price;
                    defensivePB.m_canBuyUnit = false;
                    preorderUnit = this.ChooseUnitByAI(defensivePB);
                    defensivePB.SetPreorderUnit(preorderUnit);
                }

                KDBUnit dbHQ = this.m_dbUserInfo.GetUnitByName("FieldHQ");

                KPlayerInfo pb0 = this.CreatePlayerInfo(Network.player, rank, 0, true, KPlayerInfo.EPlayerRole.eHQUnit);
                pb0.m_money.EncryptVar = dbHQ.m_price;
                pb0.m_canBuyUnit = false;
                preorderUnit = this.ChooseUnitByAI(pb0);
                pb0.SetPreorderUnit(preorderUnit);

                KPlayerInfo pb1 = this.CreatePlayerInfo(Network.player, rank, 1, true, KPlayerInfo.EPlayerRole.eHQUnit);
                pb1.m_money.EncryptVar = dbHQ.m_price;
                pb1.m_canBuyUnit = false;
                preorderUnit = this.ChooseUnitByAI(pb1);
                pb1.SetPreorderUnit(preorderUnit);

                m_generateHQ = false;
                m_nv.RPC("SyncHideStructure", RPCMode.All);
            }
        }
    }

    /// <summary>
    /// Makes every peer's listeners hide structures by emitting a local "HideStructure" message.
    /// </summary>
    [RPC]
    void SyncHideStructure()
    {
        KMsg msg = new KMsg("HideStructure");
        msg.Emit(-1, true);
    }
    /// <summary>
    /// Switches to the strategic top view: hides direct controls, shows the teleport UI, moves the
    /// camera and broadcasts "OnStrategyView" with true; OnTurnOffTopView undoes each step.
    /// </summary>
    public void OnShowTopView()
    {
        KGameManager.SetGuiCombatUser(false);
        this.m_uiTopPanel.SetActive(false);
        this.m_guiTouchPad.gameObject.SetActive(false);
        this.m_guiMiniMap.OnShowTopViewUI();
        this.m_uiHUD.m_uiTeleportTrans.gameObject.SetActive(true);
        this.m_rtsCam.MoveToTopView();

        KMsg1 msg = new KMsg1("OnStrategyView", true);
        msg.Emit(-1, true);
    }

    public void OnTurnOffTopView()
    {
        KGameManager.SetGuiCombatUser(true);
        this.m_uiTopPanel.SetActive(true);
        this.m_guiTouchPad.gameObject.SetActive(KGameManager.GetGuiPlayerSetting().m_isMobile);
        this.m_guiMiniMap.OnTurnOffTopViewUI();
        this.m_uiHUD.m_uiTeleportTrans.gameObject.SetActive(false);
        this.m_rtsCam.MoveToUnitView();

        KMsg1 msg = new KMsg1("OnStrategyView", false);
        msg.Emit(-1, true);
    }

    /// <summary>
    /// Leaves the top view before opening the VIP store page.
    /// </summary>
    private void OnClickUpgradeVIPBtnInMiniMap()
    {
        this.OnTurnOffTopView();
        KGameManager.Get().m_combatState.OpenStoreWithVIPPage();
    }

    /// <summary>
    /// Moves the local unit 6 units along _dir, only when it is idle and AI proxy is off.
    /// </summary>
    public void MoveToDirection(Vector3 _dir)
    {
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy == true)
        {
            this.m_hintService.ShowHUDHint2("eDesc_CannotMoveUnderAIProxy", true);
            return;
        }

        if (m_localPI != null && 
            m_localPI.m_unit != null)
        {
            if (m_localPI.m_unit.m_eUnitState == KUnit.EUnitState.eIdle)
            {
                Vector3 destPos = this.m_localPI.m_unit.m_selfTrans.position;
                destPos += _dir * 6f;
                m_localPI.m_unit.m_navCpt.SetDestination(destPos, KGameManager.s_unitNavNormalMode);
            }
        }
    }

    /// <summary>
    /// Moves an idle unit 6 units along the camera's forward vector, e.g. from (10, 0, 5) with
    /// forward (0, 0, 1) to (10, 0, 11); ReverseUnit does the same backwards.
    /// </summary>
    public void ForwardUnit()
    {
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy == true)
        {
            this.m_hintService.ShowHUDHint2("eDesc_CannotMoveUnderAIProxy", true);
            return;
        }

        if (m_localPI != null &&
            m_localPI.m_unit != null)
        {
            if (m_localPI.m_unit.m_eUnitState == KUnit.EUnitState.eIdle)
            {
                Vector3 destPos = this.m_localPI.m_unit.m_selfTrans.position;
                destPos += m_rtsCam.m_selfTrans.forward * 6f;
                m_localPI.m_unit.m_navCpt.SetDestination(destPos, KGameManager.s_unitNavNormalMode);
            }
        }
    }

    public void ReverseUnit()
    {
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy == true)
        {
            this.m_hintService.ShowHUDHint2("eDesc_CannotMoveUnderAIProxy", true);
            return;
        }

        if (m_localPI != null &&
            m_localPI.m_unit != null)
        {
            if (m_localPI.m_unit.m_eUnitState == KUnit.EUnitState.eIdle)
            {
                Vector3 destPos = this.m_localPI.m_unit.m_selfTrans.position;
                destPos -= m_rtsCam.m_selfTrans.forward * 6f;
                m_localPI.m_unit.m_navCpt.SetDestination(destPos, KGameManager.s_unitNavNormalMode);
            }
        }
    }


    /// <summary>
    /// A and D rotate the camera while held, E cycles the target, Q cycles the weapon, the right
    /// mouse button fires manually, and the scroll wheel zooms by 50 times its axis value, e.g. 0.1
    /// zooms by 5.
    /// </summary>
    private void OnPlayerOperation()
    {
        // If enable keyBoard - Update The Camera Operation
        if (KGameManager.GetGuiPlayerSetting().m_useKeyBoard == true)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                m_rtsCam.OnRotCamCCW(true);
            }
            if (Input.GetKeyUp(KeyCode.A))
            {
                m_rtsCam.OnRotCamCCW(false);
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                m_rtsCam.OnRotCamCW(true);
            }
            if (Input.GetKeyUp(KeyCode.D))
            {
                m_rtsCam.OnRotCamCW(false);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                this.OnChangeTarget();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                this.OnChangeWeapon();
            }

            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                this.OnManualFire();
            }

            float axis = Input.GetAxis("Mouse ScrollWheel");
            if (axis != 0f)
            {
                m_rtsCam.OnCamZoom(axis * 50f);
            }
        }
    }

    /// <summary>
    /// Lets the touch camera pad update only while this object is pressed.
    /// </summary>
    void OnPress(bool _isDown)
    {
        if (_isDown)
        {
            this.m_guiTouchPadCam.m_canUpdate = true;
        }
        else
        {
            this.m_guiTouchPadCam.m_canUpdate = false;
        }
    }

    /// <summary>
    /// Turns a click or tap into a move or attack order after checking AI proxy, that the battle is
    /// running with no outcome, and that the touch ID is not -2.
    /// </summary>
    protected override void OnClick()
    {
        if (KGameManager.GetGuiPlayerSetting().m_useAIProxy == true)
        {
            this.m_hintService.ShowHUDHint2("eDesc_CannotMoveUnderAIProxy", true);
            return;
        }

        if (m_eEndCombat != KCombatState.EEndCombat.eUndetermined)
        {
            return;
        }

        if (this.m_startCombat == false || UICamera.currentTouchID == -2)
        {
            return;
        }

        // In touch mode the first touch is used, unless the touch camera pad is currently tracking
        // touch position.
        if (KGameManager.GetGuiPlayerSetting().m_useTouch)
        {
            if (Input.touchCount != 0)
            {
                if (m_guiTouchPadCam.m_eState != KGuiTouchPadCam.EState.eUpdateTouchPosition)
                {
                    Ray touchRay = m_rtsCam.m_cam.ScreenPointToRay(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0f));
                    this.OnUserInput(touchRay);
                }
            }
        }
        else
        {
            Ray mouseRay = m_rtsCam.m_cam.ScreenPointToRay(Input.mousePosition);
            this.OnUserInput(mouseRay);
        }
    }

    /// <summary>
    /// Raycasts against the nav layer mask: hitting an enemy unit's collider sets it as target, and
    /// any other hit, including own-faction units, is marked and becomes the unit's destination. A
    /// missing or dying unit ignores input.
    /// </summary>
    private void OnUserInput(Ray _ray)
    {
        if (m_localPI.m_unit == null ||
            m_localPI.m_unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory)
        {
            return;
        }

        RaycastHit hitInfo = new RaycastHit();
        if (Physics.Raycast(_ray, out hitInfo, float.PositiveInfinity, (int)KGameManager.Get().m_navLayerMask))
        {
            KUnitCollider unitCollider = hitInfo.collider.GetComponent<KUnitCollider>();
            if (unitCollider != null &&
                unitCollider.m_unit.m_pi.m_facID != m_localPI.m_facID)
            {
                m_localPI.m_unit.m_detectCpt.OnUserSelectTarget(unitCollider.m_unit);
            }
            else
            {
                KGameManager.Get().m_hitMarker.ShowMarker(hitInfo.point);
                m_localPI.m_unit.m_navCpt.SetDestination(hitInfo.point, KGameManager.s_unitNavNormalMode);
            }
        }
    }


    /// <summary>
    /// Runs when this peer becomes host: picks its faction, counts it in the team sizes, creates
    /// the local player info, marks itself unready and admitted, and records its user name as host
    /// name. Multiplayer picks a random map; the friend modes read the mode from the selected mode
    /// index.
    /// </summary>
    void OnRegistedMasterServer()
    {
        Debug.Log("OnRegistedMasterServer");
        int playerFaction = this.GeneratePlayerFaction(true);
        if (playerFaction == 0)
        {
            m_fac0TeamSize += 1;
        }
        if (playerFaction == 1)
        {
            m_fac1TeamSize += 1;
        }
        m_localPI = this.CreatePlayerInfo(Network.player, m_gameMgr.m_dbUserInfo.m_rank, playerFaction);
        m_unreadyNP.Add(Network.player.guid);
        m_guidList.Add(Network.player.guid);

        this.m_isServer = true;
        this.m_hostName = m_dbUserInfo.m_userName;

        switch (m_ePlayMode)
        {
            case EPlayMode.eMultiPlayerMode:
            {
                m_gameMgr.m_entryState.RandomSelectMultiplayerMap();
                m_gameMgr.m_entryState.UpdateMultiPlayerMapUI(this.m_ePlayMode);
            }
            break;

            case EPlayMode.eFriendAgainstMode:
            case EPlayMode.eFriendCooperationMode:
            case EPlayMode.eFriendChallengeMode:
            {
                m_gameMgr.m_entryState.UpdateMultiPlayerMapUI(this.m_ePlayMode);

                if (m_gameMgr.m_entryState.m_selGameModeIdx == 0)
                {
                    this.m_ePlayMode = EPlayMode.eFriendAgainstMode;
                }
                else if (m_gameMgr.m_entryState.m_selGameModeIdx == 1)
                {
                    this.m_ePlayMode = EPlayMode.eFriendCooperationMode;
                }
                else if (m_gameMgr.m_entryState.m_selGameModeIdx == 2)
                {
                    this.m_ePlayMode = EPlayMode.eFriendChallengeMode;
                }
            }
            break;
        }
    }

    /// <summary>
    /// Host admission of a new peer. Players are rejected once combat has started or the mode's
    /// capacity is reached. Accepted players first have any leftover record for their GUID cleared;
    /// then each admitted peer is asked to send its own player info to the newcomer, who is then
    /// added, marked unready, given a faction and sent the session settings.
    /// </summary>
    void OnPlayerConnectedToServer(NetworkPlayer _player)
    {
        bool isAllowed = true;
        if (m_startCombat == true)
        {
            Network.DisconnectForClient(_player.guid);
            isAllowed = false;

            Debug.Log("reject player connect - game is start !");
        }
        else
        {
            // Capacity: multiplayer compares the total of both teams with m_maxTeamSize,
            // friend-against with m_maxPlayer, cooperation and challenge with
            // m_dbUserInfo.m_maxTeamSize.
            int curTeamSize = m_fac0TeamSize + m_fac1TeamSize;
            switch (m_ePlayMode)
            {
                case EPlayMode.eMultiPlayerMode:
                {
                    if (curTeamSize >= m_maxTeamSize)
                    {
                        Network.DisconnectForClient(_player.guid);
                        isAllowed = false;
                        Debug.Log(string.Format("reject player connect - over {0} team size !", m_maxTeamSize));
                    }
                }
                break;

                case EPlayMode.eFriendAgainstMode:
                {
                    if (curTeamSize >= m_dbUserInfo.m_maxPlayer)
                    {
                        Network.DisconnectForClient(_player.guid);
                        isAllowed = false;
                        Debug.Log(string.Format("reject player connect - over {0} player size !", m_dbUserInfo.m_maxPlayer));
                    }
                }
                break;

                case EPlayMode.eFriendCooperationMode:
                case EPlayMode.eFriendChallengeMode:
                {
                    if (curTeamSize >= m_dbUserInfo.m_maxTeamSize)
                    {
                        Network.DisconnectForClient(_player.guid);
                        isAllowed = false;
                        Debug.Log(string.Format("reject player connect - over {0} team size !", m_dbUserInfo.m_maxTeamSize));
                    }
                }
                break;
            }   
        }
        if (isAllowed == false)
        {
            return;
        }

        Debug.Log("OnPlayerConnectedToServer() - accept:  " + _player.guid);
        this.OnPlayerDisconnectedToServer(_player);
        this.ClearPlayerInfo(_player.guid);

        // Sent before the newcomer joins m_guidList, so it is not asked about itself.
        for (int i = 0; i != m_guidList.Count; ++i)
        {
            m_nv.RPC("NotifyOnPlayerConnection", new NetworkPlayer(m_guidList[i]), _player.guid);
        }

        m_guidList.Add(_player.guid);
        m_unreadyNP.Add(_player.guid);

        int playerFaction = this.GeneratePlayerFaction(false);
        if (playerFaction == 0)
        {
            m_fac0TeamSize += 1;
        }
        if (playerFaction == 1)
        {
            m_fac1TeamSize += 1;
        }

        m_nv.RPC( "SyncPlayerInfo", _player,
                    playerFaction, 
                    m_gameMgr.m_entryState.m_selectMultiPlayerMapIdx,
                    (int)m_ePlayMode,
                    this.m_hostName);
    }

    /// <summary>
    /// The host's faction is random 0 or 1, or 0 in tutorial. A joining player in multiplayer or
    /// friend-against goes to the smaller team with ties going to 0, e.g. 2 against 1 gives 1,
    /// while cooperation and challenge put every human on the host's faction. Modes without a case
    /// give 0.
    /// </summary>
    int GeneratePlayerFaction(bool _determineServerFaction)
    {
        int playerFaction = 0;
        if (_determineServerFaction)
        {
            switch (m_ePlayMode)
            {
                case EPlayMode.eTutorialMode:
                {
                    playerFaction = 0;
                }
                break;

                case EPlayMode.eSinglePlayerMode:
                case EPlayMode.eMultiPlayerMode:
                case EPlayMode.eFriendAgainstMode:
                case EPlayMode.eFriendCooperationMode:
                case EPlayMode.eFriendChallengeMode:
                {
                    playerFaction = UnityEngine.Random.Range(0, 2);
                }
                break;
            }



        }
        else
        {
            switch (m_ePlayMode)
            {
                case EPlayMode.eMultiPlayerMode:
                case EPlayMode.eFriendAgainstMode:
                {
                    if (m_fac0TeamSize > m_fac1TeamSize)
                    {
                        playerFaction = 1;
                    }
                    if (m_fac0TeamSize <= m_fac1TeamSize)
                    {
                        playerFaction = 0;
                    }
                    
                }
                break;

                case EPlayMode.eFriendCooperationMode:
                case EPlayMode.eFriendChallengeMode:
                {
                    playerFaction = m_localPI.m_facID;
                }
                break;
            }
        }

        return playerFaction;
    }

    /// <summary>
    /// Client side of admission: adopts the host's map, play mode and name, maps the friend modes
    /// back to selGameModeIdx, and creates its own player info on the assigned faction. The host
    /// ignores it.
    /// </summary>
    [RPC]
    void SyncPlayerInfo(int _playerFac, int _mapIdx, int _playMode, string _hostName)
    {
        if (Network.isServer == true)
        {
            return;
        }

        m_isServer = false;
        this.m_hostName = _hostName;


        m_gameMgr.m_entryState.m_selectMultiPlayerMapIdx = _mapIdx;
        this.m_ePlayMode = (EPlayMode)_playMode;
        switch (this.m_ePlayMode)
        {
            case EPlayMode.eFriendAgainstMode:
            {
                m_gameMgr.m_entryState.m_selGameModeIdx = 0;
            }
            break;

            case EPlayMode.eFriendCooperationMode:
            {
                m_gameMgr.m_entryState.m_selGameModeIdx = 1;
            }
            break;


            case EPlayMode.eFriendChallengeMode:
            {
                m_gameMgr.m_entryState.m_selGameModeIdx = 2;
            }
            break;
        }
        m_gameMgr.m_entryState.UpdateMultiPlayerMapUI(this.m_ePlayMode);
        m_localPI = this.CreatePlayerInfo(Network.player, m_gameMgr.m_dbUserInfo.m_rank, _playerFac);
        Debug.Log("SyncPlayerInfo() - " + m_localPI.name);
    }

    /// <summary>
    /// Acts only on a GUID still in m_guidList, so a second call for the same GUID does nothing.
    /// Peers drop it from m_initPlayerGuid, and on the host its player infos lower the team sizes
    /// and are deactivated along with its units.
    /// </summary>
    void ClearPlayerInfo(string _guid)
    {
        if (m_guidList.Remove(_guid) == true)
        {
            m_unreadyNP.Remove(_guid);

            m_nv.RPC("SyncOnPlayerDisconnectedToServer", RPCMode.All, _guid);

            // Iterates over array copies of the lists.
            KPlayerInfo[] curPIList = m_playerInfoList.ToArray();
            for (int i = 0; i != curPIList.Length; ++i)
            {
                if (curPIList[i].m_nv.viewID.owner_guid == _guid)
                {
                    if (curPIList[i].m_facID == 0)
                    {
                        m_fac0TeamSize -= 1;
                    }
                    if (curPIList[i].m_facID == 1)
                    {
                        m_fac1TeamSize -= 1;
                    }

                    curPIList[i].DeactivePlayerInfo(); 
                }
            }

            KUnit[] curUnitList = m_unitList.ToArray();
            for (int i = 0; i != curUnitList.Length; ++i)
            {
                if (curUnitList[i].m_nv.viewID.owner_guid == _guid)
                {
                    curUnitList[i].DeactiveUnit();
                }
            }
        }
    }

    /// <summary>
    /// Both overloads, for a NetworkPlayer or a raw GUID, clear the player's records and log the
    /// departure.
    /// </summary>
    void OnPlayerDisconnectedToServer(NetworkPlayer _player)
    {
        this.ClearPlayerInfo(_player.guid);
        Debug.Log("OnPlayerDisconnected() ---------------------------- " + _player.guid);
    }

    void OnPlayerDisconnectedToServer(string _guid)
    {
        this.ClearPlayerInfo(_guid);
        Debug.Log("OnPlayerDisconnected() ---------------------------- " + _guid);
    }

    /// <summary>
    /// Forgets a departed human so a later SyncCreatePlayerInfo from the same GUID is not dropped
    /// as a repeat.
    /// </summary>
    [RPC]
    void SyncOnPlayerDisconnectedToServer(string _guid)
    {
        m_initPlayerGuid.Remove(_guid);
    }

    /// <summary>
    /// Connection to the host lost: the main UI is restored, and a client whose battle had no
    /// outcome yet quits the scene and shows an error.
    /// </summary>
    void OnDisconnectedFromServer2(NetworkDisconnection _info)
    {
        if (this.enabled == false)
        {
            return;
        }

        Debug.Log("KCombatState::OnDisconnectedFromServer2()");
        this.OnCloseMainUIInCombat();

        if (m_isServer == false)
        {
            if (m_eEndCombat == EEndCombat.eUndetermined)
            {
                this.OnQuitCombatScene();
                m_hintService.ShowError(KLocalizeManager.EMsgID.eLostConnectToHostServer);
            }
        }
    }

    /// <summary>
    /// On a network disconnect, clears the busy hint, shows an interruption error, loads "Empty",
    /// restores the main UI and returns to login.
    /// </summary>
    protected override void OnDisconnectedFromNetwork()
    {
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_hintService.ShowError(KLocalizeManager.EMsgID.eConnectionInterrupt);
        Application.LoadLevelAsync("Empty");
        this.OnCloseMainUIInCombat();

        m_gameMgr.ChangeGameState(KGameState.EGameState.eLoginState);
    }

    /// <summary>
    /// Shortcut for an AI mobile player info owned by this peer, with rank "PVT" by default.
    /// </summary>
    public KPlayerInfo CreateAIPlayerInfo(int _playerFac, string _rank = "PVT")
    {
        KPlayerInfo playInfo = this.CreatePlayerInfo(Network.player, _rank, _playerFac, true);
        return playInfo;
    }

    /// <summary>
    /// Builds a named unit for an AI player at once, passing the unit's price to ModifyMoney before
    /// the immediate respawn.
    /// </summary>
    public KUnit CreateAIUnit(KPlayerInfo _pi, string _unitName, Transform _trans = null)
    {
        KDBUnit dbUnit = m_dbUserInfo.GetUnitByName(_unitName);
        _pi.ModifyMoney(dbUnit.m_price, false, 0);
        KUnit curUnit = _pi.RespawnUnitImmediately(dbUnit, _trans);
        return curUnit;
    }

    /// <summary>
    /// Instantiates a prefab and gives each NetworkView in it a newly allocated view ID, returning
    /// the IDs in GetComponentsInChildren order; receivers assign them in that same order, so the
    /// prefab hierarchy must match on all peers.
    /// </summary>
    public void AllocateNetworkGameObject(GameObject _goPrefab, Vector3 _pos, Quaternion _qt, out GameObject _go, out NetworkViewID[] _nvis)
    {
        _go = (GameObject)Instantiate(_goPrefab, _pos, _qt);
        NetworkView[] allNetviews = _go.GetComponentsInChildren<NetworkView>();
        _nvis = new NetworkViewID[allNetviews.Length];
        for (int i = 0; i != allNetviews.Length; ++i)
        {
            allNetviews[i].viewID = Network.AllocateViewID();
            _nvis[i] = allNetviews[i].viewID;
        }
    }

    /// <summary>
    /// Creates a player info owned by this peer and replicates it to the others. Humans take the
    /// user name, cannons and HQs a localized label, and mobile AI a name from a pool; AI get head
    /// icon 1 and VIP level 0. Only the host records it in m_playerInfoList.
    /// </summary>
    public KPlayerInfo CreatePlayerInfo(NetworkPlayer _np, string _rank, int _playerFac = 0, bool _isAI = false, KPlayerInfo.EPlayerRole _ePlayerRole = KPlayerInfo.EPlayerRole.eMobileUnit)
    {
        GameObject go = null;
        NetworkViewID[] nvis = null;
        this.AllocateNetworkGameObject(m_playerInfoPrefab, Vector3.zero, Quaternion.identity, out go, out nvis);
        KPlayerInfo pi = go.GetComponent<KPlayerInfo>();

        string playerName = String.Empty;
        if (_isAI)
        {
            switch (_ePlayerRole)
            {
                case KPlayerInfo.EPlayerRole.eMobileUnit:
                {
                    // Faction 0 AI draw from the friend pool and faction 1 from the enemy pool;
                    // each taken name is removed and an empty pool is refilled, so names repeat
                    // only after all 20 are used. The pools exist only after StartCombat.
                    if (_playerFac == 0)
                    {
                        if (m_friendAINameList.Count == 0)
                        {
                            m_friendAINameList.AddRange(m_friendAIName);
                        }

                        int randIdx = UnityEngine.Random.Range(0, m_friendAINameList.Count);
                        playerName = m_friendAINameList[randIdx];
                        m_friendAINameList.RemoveAt(randIdx);
                    }
                    else
                    {
                        if (m_enemyAINameList.Count == 0)
                        {
                            m_enemyAINameList.AddRange(m_enemyAIName);
                        }

                        int randIdx = UnityEngine.Random.Range(0, m_enemyAINameList.Count);
                        playerName = m_enemyAINameList[randIdx];
                        m_enemyAINameList.RemoveAt(randIdx);
                    }
                }
                break;

                case KPlayerInfo.EPlayerRole.eDefensiveUnit:
                {
                    playerName = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_DefenseCannon);
                }
                break;

                case KPlayerInfo.EPlayerRole.eHQUnit:
                {
                    playerName = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_HQ);
                }
                break;
            }
        }
        else
        {
            playerName = m_dbUserInfo.m_userName;
        }

        int headIdx = 1;
        int vipLevel = 0;
        if (!_isAI)
        {
            headIdx = m_dbUserInfo.m_headIconIdx;
            vipLevel = m_dbUserInfo.m_vipLevel;
        }

        int aiFlag = 0;
        if (_isAI)
        {
            aiFlag = 1;
        }

        pi.InitPlayerInfo((int)_ePlayerRole, _rank, playerName, headIdx, _playerFac, aiFlag, vipLevel);
        if (Network.isServer)
        {
            m_playerInfoList.Add(pi);
        }

        m_nv.RPC("SyncCreatePlayerInfo", 
            RPCMode.Others, nvis, 
            (int)_ePlayerRole, _rank, playerName, headIdx, _playerFac, aiFlag, vipLevel);
        return pi;
    }

    /// <summary>
    /// Rebuilds a remote player info: an empty ID array is ignored, a human already seen by owner
    /// GUID is skipped, and IDs go to as many views as both the message and the prefab have.
    /// </summary>
    [RPC]
    void SyncCreatePlayerInfo(NetworkViewID[] _nvis, int _playerRole, string _rank, string _playerName, int _headIdx, int _playerFac, int _aiFlag, int _vipLevel)
    {
        if (_nvis == null || _nvis.Length == 0)
        {
            return;
        }

        // Ignore the repeat msg.
        if (_aiFlag == 0 && m_initPlayerGuid.Contains(_nvis[0].owner_guid) == true)
        {
            return;
        }

        GameObject go = (GameObject)Instantiate(m_playerInfoPrefab, Vector3.zero, Quaternion.identity);
        NetworkView[] allNetviews = go.GetComponentsInChildren<NetworkView>();
        int viewCount = Math.Min(_nvis.Length, allNetviews.Length);
        for (int i = 0; i != viewCount; ++i)
        {
            allNetviews[i].viewID = _nvis[i];
        }

        KPlayerInfo pi = go.GetComponent<KPlayerInfo>();
        pi.InitPlayerInfo(_playerRole, _rank, _playerName, _headIdx, _playerFac, _aiFlag, _vipLevel);
        if (Network.isServer)
        {
            m_playerInfoList.Add(pi);
        }

        if (_aiFlag == 0)
        {
            // Only human entries are recorded and filtered; AI entries are never deduplicated, so
            // any number of them can arrive.
            m_initPlayerGuid.Add(_nvis[0].owner_guid);
        }
    }

    /// <summary>
    /// Answers the host's request by sending the local player's info straight to the new peer's
    /// GUID.
    /// </summary>
    [RPC]
    void NotifyOnPlayerConnection(string _guid)
    {
        NetworkView[] allNetviews = m_localPI.gameObject.GetComponentsInChildren<NetworkView>();
        NetworkViewID[] nvis = new NetworkViewID[allNetviews.Length];
        for (int i = 0; i != allNetviews.Length; ++i)
        {
            nvis[i] = allNetviews[i].viewID;
        }

        int aiFlag = 0;
        if (this.m_localPI.m_isAI)
        {
            aiFlag = 1;
        }
        m_nv.RPC("SyncCreatePlayerInfo", new NetworkPlayer(_guid),
            nvis, (int)m_localPI.m_ePlayerRole, m_localPI.m_rank,
            m_localPI.name, m_localPI.m_headIconIdx, m_localPI.m_facID, aiFlag, m_localPI.m_vipLevel);

    }

    /// <summary>
    /// Spawns a unit for a player and replicates it. The spawn point is _trans, or by role the
    /// faction's factory slot, defensive slot or HQ point. Human units take their bonuses from the
    /// unit data; AI bonuses come from rank and are then scaled by rank level.
    /// </summary>
    public KUnit CreatePlayerUnit(KPlayerInfo _pi, KDBUnit _dbUnit, bool _isAI = false, Transform _trans = null)
    {
        GameObject unitPrefab = null;
        unitPrefab = _dbUnit.m_prefab;

        Transform birthTrans = null;
        if (_trans != null)
        {
            birthTrans = _trans;
        }
        else
        {
            switch (_pi.m_ePlayerRole)
            {
                case KPlayerInfo.EPlayerRole.eMobileUnit:
                {
                    birthTrans = this.m_respawnTrans[_pi.m_facID, _dbUnit.m_factorySlot];
                }
                break;

                case KPlayerInfo.EPlayerRole.eDefensiveUnit:
                {
                    birthTrans = this.m_defensiveTrans[_pi.m_facID, _pi.m_defensiveSlot];
                }
                break;

                case KPlayerInfo.EPlayerRole.eHQUnit:
                {
                    birthTrans = this.m_hqBuildingTrans[_pi.m_facID, 0];
                }
                break;
            }
        }

        GameObject go = null;
        NetworkViewID[] nvis = null;
        this.AllocateNetworkGameObject(unitPrefab, birthTrans.position, birthTrans.rotation, out go, out nvis);

        KUnit ku = go.GetComponent<KUnit>();

        int mountFlag = 0;
        float totalBonusArmor = 0f;
        float totalBonusSpeed = 0f;
        float totalBonusReloadSpeed = 0f;
        float totalBonusHitRate = 0f;
        float totalBonusDetectRange = 0f;
        float totalBonusRepairSpeed = 0f;
        if (!_isAI)
        {
            mountFlag = _dbUnit.m_mountFlag;
            totalBonusArmor = _dbUnit.m_totalBonusArmor;
            totalBonusSpeed = _dbUnit.m_totalBonusSpeed;
            totalBonusReloadSpeed = _dbUnit.m_totalBonusReloadSpeed;
            totalBonusHitRate = _dbUnit.m_totalBonusHitRate;
            totalBonusDetectRange = _dbUnit.m_totalBonusDetectRange;
            totalBonusRepairSpeed = _dbUnit.m_totalRepairSpeed;
        }
        else
        {
            // Rank levels unlock bonuses cumulatively: 4 ESA armor, 7 CA armor, 12 DUA armor, 17
            // AL reload, 19 EMRA armor, 21 AR detect range, and mount bits 0x01, 0x02 and 0x04 at
            // 18, 20 and 22. Example: level 12 gets ESA, CA and DUA armor and no mount bits.
            KDBRank rankInfo = m_dbUserInfo.GetRank(_pi.m_rank);
            
            if (rankInfo.m_rankLevel >= 4)
            {
                totalBonusArmor += m_dbUserInfo.GetTechnology("ESA").m_bonusArmor;
            }
            if (rankInfo.m_rankLevel >= 7)
            {
                totalBonusArmor += m_dbUserInfo.GetTechnology("CA").m_bonusArmor;
            }
            if (rankInfo.m_rankLevel >= 17)
            {
                totalBonusReloadSpeed += m_dbUserInfo.GetTechnology("AL").m_bonusReloadSpeed;
            }

            if (rankInfo.m_rankLevel >= 12)
            {
                totalBonusArmor += m_dbUserInfo.GetTechnology("DUA").m_bonusArmor;
            }
            if (rankInfo.m_rankLevel >= 18)
            {
                mountFlag |= 0x01;
            }

            if (rankInfo.m_rankLevel >= 19)
            {
                totalBonusArmor += m_dbUserInfo.GetTechnology("EMRA").m_bonusArmor;
            }
            if (rankInfo.m_rankLevel >= 20)
            {
                mountFlag |= 0x02;
            }

            if (rankInfo.m_rankLevel >= 21)
            {
                totalBonusDetectRange += m_dbUserInfo.GetTechnology("AR").m_bonusDetectRange;
            }
            if (rankInfo.m_rankLevel >= 22)
            {
                mountFlag |= 0x04;
            }

            totalBonusReloadSpeed += rankInfo.m_bonusReloadSpeed;
            totalBonusHitRate += rankInfo.m_bonusHitRate;
            totalBonusDetectRange += rankInfo.m_bonusDetectRange;
            totalBonusRepairSpeed += rankInfo.m_bonusRepairSpd;

            // Armor is interpolated from -90 toward the bonus by level / 22, and Mathf.Lerp clamps
            // the factor to 0..1. Example: bonus 30 at level 11 gives Lerp(-90, 30, 0.5) = -30.
            float armorZoomRatio0 = 1f * m_dbUserInfo.GetRankLevel(m_dbUserInfo.m_rank) / 22.0f; ;
            float armorZoomRatio1 = 1f * m_averageLevel / 22.0f;
            switch (_pi.m_ePlayerRole)
            {
                case KPlayerInfo.EPlayerRole.eMobileUnit:
                {
                    // Take armor cutdown to improve the gameplay feeling.
                    if (m_ePlayMode == EPlayMode.eSinglePlayerMode)
                    {
                        totalBonusArmor = Mathf.Lerp(-90.0f, totalBonusArmor, armorZoomRatio0);
                    }
                    else
                    {
                        totalBonusArmor = Mathf.Lerp(-90.0f, totalBonusArmor, armorZoomRatio1);
                    }
                }
                break;

                case KPlayerInfo.EPlayerRole.eDefensiveUnit:
                {
                    // Defensive units always gain mount bit 0x01, and HQs always lose 0x04.
                    mountFlag |= 0x01;

                    totalBonusArmor = Mathf.Lerp(-90.0f, totalBonusArmor, armorZoomRatio1);
                }
                break;

                case KPlayerInfo.EPlayerRole.eHQUnit:
                {
                    mountFlag &= ~0x04;

                    totalBonusArmor = Mathf.Lerp(-90.0f, totalBonusArmor, armorZoomRatio1);
                }
                break;
            }
        }
        ku.InitUnit(_pi.m_nv.viewID, unitPrefab.name, _isAI, mountFlag, totalBonusArmor, totalBonusSpeed, totalBonusReloadSpeed, totalBonusHitRate, totalBonusDetectRange, totalBonusRepairSpeed);

        // For humans the GUI, camera and weapon display bind to the new unit, and a first-use hint
        // is offered for it.
        if (!_isAI)
        {
            KMsg1 msg = new KMsg1("SetGuiPlayerInfo", _pi);
            msg.Emit(-1, true);
            this.m_rtsCam.BindUnit(_pi.m_unit);
            this.BindCurrentWeapon(_pi.m_unit.m_fireCtlSysCpt.GetCurrentWeapon());
            this.BindCurrentAmmoName(_pi.m_unit.m_fireCtlSysCpt.GetCurrentAmmoTypeName(), _pi.m_unit.m_fireCtlSysCpt.GetCurrentAmmoName());

            KGameManager.GetGuiCombatUser().m_firstUseUnitPanel.ShowFirstUseHint(_dbUnit.m_unitName);
        }

        int aiInt = 0;
        if (_isAI)
        {
            aiInt = 1;
        }
        m_nv.RPC("SyncCreatePlayerUnit",
            RPCMode.Others, birthTrans.position, birthTrans.rotation, nvis, _pi.m_nv.viewID, unitPrefab.name, aiInt, mountFlag, 
            totalBonusArmor, totalBonusSpeed, totalBonusReloadSpeed, totalBonusHitRate, totalBonusDetectRange, totalBonusRepairSpeed);

        if (Network.isServer)
        {
            this.m_unitList.Add(ku);
        }


        // The local player's unit is registered only under AI proxy, and other AI mobile units
        // always are; cannons, HQs and remote humans are not registered here.
        if (_pi == m_localPI)
        {
            if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
            {
                ku.RegisterUnit();
            }
        }
        else
        {
            if (_isAI && _pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.eMobileUnit)
            {
                ku.RegisterUnit();
            }
        }

        return ku;
    }

    /// <summary>
    /// Builds a replicated unit from a prefab name; an unknown prefab or missing ID array skips it,
    /// and the host also tracks the unit in m_unitList.
    /// </summary>
    [RPC]
    void SyncCreatePlayerUnit(Vector3 _pos, Quaternion _qt, NetworkViewID[] _nvis, NetworkViewID _viewID, string _prefabName, int _aiFlag, int _mountFlag, float _totalBonusArmor, float _totalBonusSpeed, float _totalBonusReloadSpeed, float _totalBonusHitRate, float _totalBonusDetectRange, float _totalBonusRepairSpeed)
    {
        GameObject prefab = m_gameMgr.QueryPrefab(_prefabName);
        if (prefab == null || _nvis == null)
        {
            return;
        }
        GameObject go = (GameObject)Instantiate(prefab, _pos, _qt);

        NetworkView[] allNetviews = go.GetComponentsInChildren<NetworkView>();
        int viewCount = Math.Min(_nvis.Length, allNetviews.Length);
        for (int i = 0; i != viewCount; ++i)
        {
            allNetviews[i].viewID = _nvis[i];
        }

        KUnit ku = go.GetComponent<KUnit>();
        bool aiFlag = false;
        if (_aiFlag == 1)
        {
            aiFlag = true;
        }
        ku.InitUnit(_viewID, _prefabName, aiFlag, _mountFlag, _totalBonusArmor, _totalBonusSpeed, _totalBonusReloadSpeed, _totalBonusHitRate, _totalBonusDetectRange, _totalBonusRepairSpeed);

        if (Network.isServer)
        {
            this.m_unitList.Add(ku);
        }
    }


    /// <summary>
    /// The HUD is hidden while the factory panel is open and shown again on close.
    /// </summary>
    public void OnOpenFactoryPanel()
    {
        this.m_uiHUD.gameObject.SetActive(false);
        KGameManager.GetGuiCombatUser().OnOpenFactoryPanel();

    }
    public void OnCloseFactoryPanel()
    {
        KGameManager.GetGuiCombatUser().OnCloseFactoryPanel();
        this.m_uiHUD.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the user's chosen unit as the next one to produce, shows its respawn info and closes
    /// the factory.
    /// </summary>
    private void PreorderUnitByUser(string _unitName)
    {
        KDBUnit dbUnit = m_dbUserInfo.GetUnitByName(_unitName);
        m_localPI.SetPreorderUnit(dbUnit);
        KGameManager.GetGuiCombatUser().m_guiRespawnUnit.ShowRespawnInfo(dbUnit);
        this.OnCloseFactoryPanel();
    }

    /// <summary>
    /// Picks a unit for the local player under AI proxy. Per type it walks the ascending price
    /// tiers the player can afford and keeps the last unit passing the rank, lock (not OSS) and
    /// ammo checks, the priciest eligible one; then one of up to three such units is picked at
    /// random, or null when none qualifies.
    /// </summary>
    public KDBUnit ChooseUnitByAIProxy()
    {
        KInitUnitParam initUnitParam0 = null;
        KInitUnitParam initUnitParam1 = null;
        KInitUnitParam initUnitParam2 = null;

        List<KInitUnitParam> fac0AvailableUnits = new List<KInitUnitParam>();

        int rankLevel = m_dbUserInfo.GetRankLevel(m_dbUserInfo.m_rank);
        foreach (var lowerBoundKvp in this.m_assultUnitPrices)
        {
            if (this.m_localPI.m_money.EncryptVar >= lowerBoundKvp.Key)
            {
                List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                foreach (var ui in lowerBoundKvp.Value)
                {
                    KDBUnit dbu = m_dbUserInfo.GetUnitByName(ui.m_unitName);
                    if (rankLevel >= dbu.m_requireRankLevel && dbu.m_eLockType != KDBUnit.ELockType.OSS && dbu.HasEnoughAmmo())
                    {
                        initUnitParam0 = ui;
                    }
                }

            }
            else
            {
                break;
            }
        }

        foreach (var lowerBoundKvp in this.m_artilleryUnitPrices)
        {
            if (this.m_localPI.m_money.EncryptVar >= lowerBoundKvp.Key)
            {
                List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                foreach (var ui in lowerBoundKvp.Value)
                {
                    KDBUnit dbu = m_dbUserInfo.GetUnitByName(ui.m_unitName);
                    if (rankLevel >= dbu.m_requireRankLevel && dbu.m_eLockType != KDBUnit.ELockType.OSS && dbu.HasEnoughAmmo())
                    {
                        initUnitParam1 = ui;
                    }
                }
            }
            else
            {
                break;
            }
        }

        foreach (var lowerBoundKvp in this.m_aircraftUnitPrices)
        {
            if (this.m_localPI.m_money.EncryptVar >= lowerBoundKvp.Key)
            {
                List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                foreach (var ui in lowerBoundKvp.Value)
                {
                    KDBUnit dbu = m_dbUserInfo.GetUnitByName(ui.m_unitName);
                    if (rankLevel >= dbu.m_requireRankLevel && dbu.m_eLockType != KDBUnit.ELockType.OSS && dbu.HasEnoughAmmo())
                    {
                        initUnitParam2 = ui;
                    }
                }
            }
            else
            {
                break;
            }
        }

        if (initUnitParam0 != null)
        {
            fac0AvailableUnits.Add(initUnitParam0);
        }
        if (initUnitParam1 != null)
        {
            fac0AvailableUnits.Add(initUnitParam1);
        }
        if (initUnitParam2 != null)
        {
            fac0AvailableUnits.Add(initUnitParam2);
        }

        if (fac0AvailableUnits.Count != 0)
        {
            int ranIdx = UnityEngine.Random.Range(0, fac0AvailableUnits.Count);
            initUnitParam0 = fac0AvailableUnits[ranIdx];
        }

        if (initUnitParam0 == null)
        {
            return null;
        }

        KDBUnit unit0 = this.m_dbUserInfo.GetUnitByName(initUnitParam0.m_unitName);
        return unit0;
    }

    /// <summary>
    /// Picks a unit for an AI player info from the price tables according to its role; returns null
    /// when nothing affordable qualifies.
    /// </summary>
    public KDBUnit ChooseUnitByAI(KPlayerInfo _pi)
    {
        KInitUnitParam initUnitParam = null;

        int rankLevel = m_dbUserInfo.GetRank(_pi.m_rank).m_rankLevel;

        switch (_pi.m_ePlayerRole)
        {
            case KPlayerInfo.EPlayerRole.eMobileUnit:
            {
                // Per type, each affordable tier adds one random rank-eligible unit, and the list
                // keeps only the last N, the N most expensive tiers; N is 3, or 1 in challenge
                // mode.
                int maxAvailableTypeUnitCnt = 3;
                if (this.m_ePlayMode == EPlayMode.eFriendChallengeMode)
                {
                    maxAvailableTypeUnitCnt = 1;
                }

                List<KInitUnitParam> fac0AssaultCandi = new List<KInitUnitParam>();
                List<KInitUnitParam> fac0ArtilleryCandi = new List<KInitUnitParam>();
                List<KInitUnitParam> fac0AircraftCandi = new List<KInitUnitParam>();

                foreach (var lowerBoundKvp in m_assultUnitPrices)
                {
                    if (_pi.m_money.EncryptVar >= lowerBoundKvp.Key)
                    {
                        List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                        foreach (var ui in lowerBoundKvp.Value)
                        {
                            if (ui.m_requireRankLevel <= rankLevel)
                            {
                                curLevelUnitParams.Add(ui);
                            }
                        }

                        if (curLevelUnitParams.Count != 0)
                        {
                            int ranIdx = UnityEngine.Random.Range(0, curLevelUnitParams.Count);
                            KInitUnitParam tempParam = curLevelUnitParams[ranIdx];
                            if (tempParam.m_requireRankLevel <= rankLevel)
                            {
                                fac0AssaultCandi.Add(tempParam);
                                if (fac0AssaultCandi.Count > maxAvailableTypeUnitCnt)
                                {
                                    fac0AssaultCandi.RemoveAt(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                foreach (var lowerBoundKvp in m_artilleryUnitPrices)
                {
                    if (_pi.m_money.EncryptVar >= lowerBoundKvp.Key)
                    {
                        List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                        foreach (var ui in lowerBoundKvp.Value)
                        {
                            if (ui.m_requireRankLevel <= rankLevel)
                            {
                                curLevelUnitParams.Add(ui);
                            }
                        }

                        if (curLevelUnitParams.Count != 0)
                        {
                            int ranIdx = UnityEngine.Random.Range(0, curLevelUnitParams.Count);
                            KInitUnitParam tempParam = curLevelUnitParams[ranIdx];
                            if (tempParam.m_requireRankLevel <= rankLevel)
                            {
                                fac0ArtilleryCandi.Add(tempParam);
                                if (fac0ArtilleryCandi.Count > maxAvailableTypeUnitCnt)
                                {
                                    fac0ArtilleryCandi.RemoveAt(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                foreach (var lowerBoundKvp in m_aircraftUnitPrices)
                {
                    if (_pi.m_money.EncryptVar >= lowerBoundKvp.Key)
                    {
                        List<KInitUnitParam> curLevelUnitParams = new List<KInitUnitParam>();
                        foreach (var ui in lowerBoundKvp.Value)
                        {
                            if (ui.m_requireRankLevel <= rankLevel)
                            {
                                curLevelUnitParams.Add(ui);
                            }
                        }

                        if (curLevelUnitParams.Count != 0)
                        {
                            int ranIdx = UnityEngine.Random.Range(0, curLevelUnitParams.Count);
                            KInitUnitParam tempParam = curLevelUnitParams[ranIdx];
                            if (tempParam.m_requireRankLevel <= rankLevel)
                            {
                                fac0AircraftCandi.Add(tempParam);
                                if (fac0AircraftCandi.Count > maxAvailableTypeUnitCnt)
                                {
                                    fac0AircraftCandi.RemoveAt(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }


                // Assault is weighted three to one; artillery and aircraft enter only above
                // difficulty 0. With all three the pool is [1,1,1,2,3], so assault is chosen 60%
                // of the time.
                List<int> fac0RandomPool = new List<int>();
                if (fac0AssaultCandi.Count != 0)
                {
                    // Add more weighty to Assult candidate
                    fac0RandomPool.Add(1);
                    fac0RandomPool.Add(1);
                    fac0RandomPool.Add(1);
                }

                if (m_difficultyLevel > 0)
                {
                    if (fac0ArtilleryCandi.Count != 0)
                    {
                        fac0RandomPool.Add(2);
                    }
                    if (fac0AircraftCandi.Count != 0)
                    {
                        fac0RandomPool.Add(3);
                    }
                }

                // An empty pool leaves initUnitParam null, and the method then returns null.
                int fac0Pool0 = UnityEngine.Random.Range(0, fac0RandomPool.Count);
                if (fac0RandomPool.Count != 0)
                {
                    int fac0Idx0 = fac0RandomPool[fac0Pool0];
                    switch (fac0Idx0)
                    {
                        case 1:
                        {
                            int ranIdx = UnityEngine.Random.Range(0, fac0AssaultCandi.Count);
                            initUnitParam = fac0AssaultCandi[ranIdx];
                        }
                        break;

                        case 2:
                        {
                            int ranIdx = UnityEngine.Random.Range(0, fac0ArtilleryCandi.Count);
                            initUnitParam = fac0ArtilleryCandi[ranIdx];
                        }
                        break;

                        case 3:
                        {
                            int ranIdx = UnityEngine.Random.Range(0, fac0AircraftCandi.Count);
                            initUnitParam = fac0AircraftCandi[ranIdx];
                        }
                        break;
                    }
                }

            }
            break;

            // Structures take a random unit from the most expensive tier they can afford, e.g.
            // money 500 over tiers 200, 400 and 800 picks from 400.
            case KPlayerInfo.EPlayerRole.eDefensiveUnit:
            {
                foreach(var lowerBoundKvp in m_defensiveUnitPrices)
                {
                    if (_pi.m_money.EncryptVar >= lowerBoundKvp.Key)
                    {
                        int ranIdx = UnityEngine.Random.Range(0, lowerBoundKvp.Value.Count);
                        initUnitParam = lowerBoundKvp.Value[ranIdx];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            break;

            case KPlayerInfo.EPlayerRole.eHQUnit:
            {
                foreach (var lowerBoundKvp in m_hqUnitPrices)
                {
                    if (_pi.m_money.EncryptVar >= lowerBoundKvp.Key)
                    {
                        int ranIdx = UnityEngine.Random.Range(0, lowerBoundKvp.Value.Count);
                        initUnitParam = lowerBoundKvp.Value[ranIdx];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            break;
        }

        if (initUnitParam == null)
        {
            return null;
        }

        KDBUnit db = this.m_dbUserInfo.GetUnitByName(initUnitParam.m_unitName);
        return db;
    }


    /// <summary>
    /// Forwards target cycling to the local unit as a message; without a unit nothing happens.
    /// </summary>
    private void OnChangeTarget()
    {
        if (m_localPI.m_unit == null)
        {
            return;
        }

        KMsg msg = new KMsg("OnChangeTarget");
        msg.Emit(m_localPI.m_unit.gameObject, true);
    }

    public void OnManualFire()
    {
        if (m_localPI.m_unit == null)
        {
            return;
        }
        this.m_localPI.m_unit.m_fireCtlSysCpt.ManualFire();
    }

    /// <summary>
    /// Cycles the unit's weapon and refreshes the head hint and the weapon and ammo GUI.
    /// </summary>
    public void OnChangeWeapon()
    {
        if (m_localPI.m_unit == null)
        {
            return;
        }

        this.m_localPI.m_unit.m_fireCtlSysCpt.SelectNextWeapon();
        this.UpdateWeaponUI();
    }

    public void UpdateWeaponUI()
    {
        m_localPI.m_unit.m_uiHeadInfo.HintChangeWeapon(this.m_localPI.m_unit.m_fireCtlSysCpt.GetCurrentAmmoName());
        this.BindCurrentWeapon(this.m_localPI.m_unit.m_fireCtlSysCpt.GetCurrentWeapon());
        this.BindCurrentAmmoName(this.m_localPI.m_unit.m_fireCtlSysCpt.GetCurrentAmmoTypeName(), this.m_localPI.m_unit.m_fireCtlSysCpt.GetCurrentAmmoName());
    }

    private void BindCurrentWeapon(KWeapon _wpn)
    {
        KGameManager.GetGuiCombatUser().m_guiReload.OnBindCurrentWeapon(_wpn);
    }

    private void BindCurrentAmmoName(string _ammoType, string _ammoName)
    {
        KGameManager.GetGuiCombatUser().SyncCurrentAmmoName(_ammoType, _ammoName);
    }



    private void OnSwitchFaction()
    {
        if (m_localPI == null)
        {
            return;
        }

        if (m_localPI.m_facID == 0)
        {
            m_localPI.SetFactionID(1);
        }
        else if (m_localPI.m_facID == 1)
        {
            m_localPI.SetFactionID(0);
        }
    }

    /// <summary>
    /// Uses a VIP fast respawn: with a count left, the production timer is set 0.1 s short of done
    /// and the use is reported through ReceiveVipStatus; with none, the count goes back to 0 and
    /// nothing else happens, e.g. 1 becomes 0 and respawns, 0 stays 0.
    /// </summary>
    private void ImmediateRespawn()
    {
        m_dbUserInfo.m_curAvailableRespawnCnt -= 1;
        if (m_dbUserInfo.m_curAvailableRespawnCnt < 0)
        {
            m_dbUserInfo.m_curAvailableRespawnCnt = 0;
        }
        else
        {
            m_localPI.m_waitForProduceTimer.m_fElps = m_localPI.m_waitForProduceTimer.m_fInterval - 0.1f;

            GameClient.NetworkHelper.ReceiveVipStatus("R");
        }
    }

    /// <summary>
    /// Grants a draw with probability elapsed over interval of the countdown, so chances rise as
    /// the battle goes on: at 150 of 600 s, a random integer 0..599 falls below 150 a quarter of
    /// the time. Each grant spends one of m_lotteryCnt and goes to the owner of the player info.
    /// </summary>
    public void OnLotteryAmmo(KPlayerInfo _pi)
    {
        if (this.m_lotteryCnt > 0)
        {
            int ran = UnityEngine.Random.Range(0, (int)this.m_cutdownTimer.m_fInterval);

            if (ran < (int)this.m_cutdownTimer.m_fElps)
            {
                --this.m_lotteryCnt;
                this.m_nv.RPC("SyncReceiveLotteryChance", _pi.m_nv.owner);
            }
        }
    }

    /// <summary>
    /// On the receiving peer, requests one lottery draw.
    /// </summary>
    [RPC]
    void SyncReceiveLotteryChance()
    {
        Debug.Log("ReceiveLotteryChance !");
        GameClient.NetworkHelper.UserLottery(1);
    }

    void UserLotteryInvoke(bool _isOK, string _ammoID, int _ammoCount)
    {
        // Lobby draws are the lottery panel's; only a draw in battle is credited here.
        if (!this.enabled || _ammoID.Length == 0)
        {
            return;
        }

        // The draw is credited to the stored ammo, to the live unit if there is one, and to the
        // ammo GUI, then announced to all peers.
        KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmoByID(_ammoID);
        ammo.m_quantity.EncryptVar += _ammoCount;

        
        if (m_localPI.m_unit != null)
        {
            m_localPI.m_unit.m_fireCtlSysCpt.AddAmmo(ammo.m_ammoName, _ammoCount);
        }
        KGameManager.GetGuiCombatUser().UpdateAmmoCount();
        m_nv.RPC("BroadcastLotteryInfo", RPCMode.All, this.m_localPI.name, _ammoID, _ammoCount);
    }

    /// <summary>
    /// Fills the localized template's %1, %2 and %3 with the player name, localized ammo name and
    /// count, and shows it as a HUD hint.
    /// </summary>
    [RPC]
    void BroadcastLotteryInfo(string _playerName, string _ammoID, int _ammoCount)
    {
        KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmoByID(_ammoID);

        string str = KLocalizeManager.GetLocalizeText("eLotteryAmmoInfo");
        str = str.Replace("%1", _playerName);
        str = str.Replace("%2", ammo.GetLocalizeText());
        str = str.Replace("%3", _ammoCount.ToString());

        KGameManager.Get().m_hintService.ShowHUDHint2(str, false);
    }
}
