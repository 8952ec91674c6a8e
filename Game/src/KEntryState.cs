/*
 * Runs the main lobby as a game state. InitState binds dozens of named messages to handlers, and
 * OnDestroy unsubscribes them. Each handler opens or closes a panel, sends a request through
 * GameClient.NetworkHelper, or applies a server reply to the shared user record m_dbUserInfo. Many
 * features work in two steps: a request handler shows the busy indicator and sends, then a
 * matching "Invoke" or "Done" handler hides it and updates data and widgets. Fields such as
 * m_curDBUnit, m_curSlot and m_curDBTech carry context from the request to its reply, so they must
 * still hold the request's values when the reply arrives. Most full-screen panels hide the top,
 * bottom, left and right panels and the unit purchase panel on open and show them again on close.
 */
using UnityEngine;
using System;
using ElnoRa;
using System.Collections.Generic;
using GameClient;


/// <summary>
/// Lobby state component. Several handlers return early when this.enabled is false, so messages
/// that arrive while another game state is active leave the lobby untouched.
/// </summary>
public class KEntryState : KGameState
{
    // Message handler.
    private KMsgHandler0 m_msgOnEnterRoom;
    private KMsgHandler0 m_msgOnEnterConstruction;
	
    // Profiles
    public UISprite m_headIconSprite;
    public UISprite m_profileHeadIconSprite;
    public UILabel m_nameLabel;
    public UILabel m_rankLabel;
    public UISprite m_rankIcon;
    public UILabel m_oreLabel;
    public UILabel m_goldLabel;
    public UILabel m_expCurrentLabel;
    public UILabel m_expRequireLabel;
    public UISlider m_expSlider;
    public GameObject m_profileLabel;
    public UISprite m_vipSprite;
    public GameObject m_quitBtnGO;
    /// <summary>
    /// Gates the periodic equipment refresh in Update. It is built with 0.5f, and OnPutOnComponent
    /// and OnTakeOffComponent reset it so the next refresh waits a full interval after a change.
    /// </summary>
    private KTimer m_updateTimer = new KTimer(0.5f);		
	
    // Modify Profile.
    public UIInput m_uiInput;
    public GameObject m_btnModifyAccount;
    public GameObject m_modifyAccountFlag;
    public GameObject m_renameGO;
    public GameObject m_password1GO;
    public GameObject m_password2GO;
    public UILabel   m_renameLabel;
    public UILabel   m_password1Label;
    public UILabel   m_password2Label;
    private KMsgHandler0 m_msgOnRenameUser;
    private KMsgHandler0 m_msgCreateUserSucceed;
    private KMsgHandler0 m_msgCreateUserFailed;
    private KMsgHandler0 m_msgOnModifyAccount;

    // Factory & Unit List.
    private KMsgHandler1<string> m_msgOnInspectVehicle;
    private KMsgHandler1<string> m_msgOnOpenStorePanelWithAmmoName;
	private KMsgHandler0	m_msgOnBackToUnitGrp;  
	public KGuiAmmoList 	m_guiAmmoList;
	public KGuiCptSlotList 	m_guiCptSlotList;	
    public KGuiTabManager m_uiFactoryTabMgr;
    public KGuiTab m_defaultFactoryTab;
    public KGuiTabManager m_uiUnitTabMgr;
    public KGuiTab m_defaultUnitTab;
    
    // Unit property.
    public KGuiTabManager m_uiUnitPropertyTabMgr;
    public KGuiTab m_defaultUnitPropertyTab;
    private KMsgHandler0 m_msgResetUnitProperty;    

    // Equip panel.
    private KMsgHandler0 m_msgResetBottomTab;	
    /// <summary>
    /// The unit the factory, slot, ammo, parameter and equipment widgets are bound to. BeginState
    /// sets it to the unit named "BadBoy" and OnInspectVehicle replaces it. The mount and unmount
    /// requests read its m_unitID.
    /// </summary>
    private KDBUnit		m_curDBUnit;			
    /// <summary>
    /// Slot index chosen in OnOpenEquipmentPanel. It indexes m_guiCurPutOnEquip and is sent with
    /// mount and unmount requests, so it must not change while a request is pending.
    /// </summary>
    private int 		m_curSlot;	
    /// <summary>
    /// While true, Update calls UpdateEquipmentPanel each time m_updateTimer fires. It is cleared
    /// while a mount or unmount request waits for its reply and set again when the reply is
    /// applied.
    /// </summary>
    public 	bool 		m_needUpdateEquipmentPanel = false;
    private KMsgHandler1<int> m_msgOnOpenEquipmentPanel;    
    private KMsgHandler0 m_msgOnCloseEquipmentPanel;    
    /// <summary>
    /// Per-slot cache of the equipment widget currently marked as put on, indexed by slot ID; slot
    /// IDs must stay below 12. OnPutOnComponent uses the old entry to take the previous equipment
    /// off before marking the new one.
    /// </summary>
    private KGuiEquipment[] 	m_guiCurPutOnEquip = new KGuiEquipment[12];
    public GameObject m_bottomPanel;
    public GameObject m_topPanel;
    public GameObject m_uiHUD;
    public GameObject m_uiBackToBattlefieldBtn;
    public KGuiMiniRoomInfo m_guiMiniRoom;    
    public GameObject m_leftPanel;
    public GameObject m_rightPanel;
    private KMsgHandler1<string> m_msgOnMountComponent;
    private KMsgHandler1<string> m_msgOnUnmountComponent;    
    private	KMsgHandler0	m_msgOnPutOnComponent;
    private	KMsgHandler0	m_msgOnTakeOffComponent;
    /// <summary>
    /// Technology named in the last mount or unmount request. OnPutOnComponent and
    /// OnTakeOffComponent read it, since their messages carry no name of their own.
    /// </summary>
    private 	KDBTechnology		m_curDBTech;
    public GameObject m_guiHUDBtn;		

    // Store panel.
    private KMsgHandler0 m_msgOnOpenStorePanel;
    private KMsgHandler0 m_msgOpenStoreWithGoldPage;
    private KMsgHandler0 m_msgOnCloseStorePanel;

    // Setting panel.
    private KMsgHandler0 m_msgOnOpenSettingPanel;
    private KMsgHandler0 m_msgOnCloseSettingPanel;    
    public GameObject m_profilesPanel;
    private KMsgHandler0 m_msgOnOpenProfilesPanel;
    private KMsgHandler0 m_msgOnCloseProfilesPanel;	
	public KGuiIconItem[] 		m_guiIconItemGrp;
	public UISprite		m_selectHeadIcon;
    private KMsgHandler1<int> m_msgOnSelectHeadIcon;
	/// <summary>
	/// Head icon chosen in the profile panel but not yet confirmed. It is 1-based: icon N is drawn
	/// by m_guiIconItemGrp[N - 1]. OnChangeHeadIconInvoke copies it into m_dbUserInfo only after
	/// the server accepts it.
	/// </summary>
	private int m_curSelectHeadIconIdx;
    private KMsgHandler0 m_msgOnChangeHeadIcon;
	private KMsgHandler1<bool> m_msgOnChangeHeadIconInvoke;
	
	// Resource update;
    public KGuiUnitParamPanel 		m_guiUnitParamPanel;
    public KGuiUnitAttrPanel		m_guiUnitAttrPanel;
    private KMsgHandler0 m_msgUpdateResource;
	
	// Promotion rank.
    private KMsgHandler1<bool> m_msgUpgradeRank;
    private KMsgHandler0 m_msgHideUpgradeRankUI;
	public KGuiPromotion			m_guiPromotion;
	/// <summary>
	/// Set by UpgradeRank so the promotion screen opens from Update on the next frame rather than
	/// inside the message handler; ShowUpgradeRankUI clears it again.
	/// </summary>
	public bool						m_needShowUpgradeRankUI = false;

	// Combat mode panel.
    public GameObject m_combatModePanel;
    private KMsgHandler0 m_msgOnOpenCombatModePanel;
    private KMsgHandler0 m_msgOnCloseCombatModePanel;
    public KGuiSinglePlayerPanel m_guiSinglePlayerPanel;
    private KMsgHandler2<int,bool> m_msgGetSingleInvoke;
    private KMsgHandler0 m_msgOnOpenSinglePlayerPanel;
    private KMsgHandler0 m_msgOnCloseSinglePlayerPanel;
    private KMsgHandler0 m_msgOnStartSinglePlayerBattle;
    private KMsgHandler0 m_msgOnLoadedCombatScene;
    private KMsgHandler0 m_msgOnOpenFriendCombatPanel;
    private KMsgHandler0 m_msgOnCloseFriendCombatPanel;
    private KMsgHandler0 m_msgSubscribeMasterInvoke;
    private KMsgHandler1<int> m_msgOnCloseFriendCombatPanelFromRoom;
    /// <summary>
    /// Map table shared by single player and multiplayer. m_selectSinglePlayerMapIdx and
    /// m_selectMultiPlayerMapIdx index into it, and each entry's m_mapID is the scene name loaded
    /// for a single player battle.
    /// </summary>
    public KMapItem[] 				    m_mapList;
	public int 						    m_selectSinglePlayerMapIdx;
	public int 						    m_selectMultiPlayerMapIdx;
    public string[] 				    m_gameModeList;
	/// <summary>
	/// Index into m_gameModeList that builds the "eGameMode_" localization key.
	/// OnOpenMultiPlayerPanel resets it to 0.
	/// </summary>
	public int 						    m_selGameModeIdx;
    public KGuiTabManager 			    m_mapListTabMgr;
    public KGuiTab 				        m_defaultMapTab;
    
    // Leaderboard panel.
    private KMsgHandler0 m_msgOnOpenLeaderboardPanel;
    private KMsgHandler0 m_msgOnCloseLeaderboardPanel;
    private KMsgHandler1<bool> m_msgOnFindRankInfoInvoke;

    // Message panel.
    private KMsgHandler0 m_msgOnOpenMailPanel;
    private KMsgHandler0 m_msgOnCloseMailPanel;
    private KMsgHandler1<bool> m_msgOnReadIncomingMailDone;

    // Help panel.
    private KMsgHandler0 m_msgOnOpenHelpPanel;
    private KMsgHandler0 m_msgOnCloseHelpPanel;

    // Login out.
    private KMsgHandler0 m_msgLoginOut;
    /// <summary>
    /// Set by LoginOut before it disconnects. OnDisconnectedFromNetwork then knows the drop was
    /// asked for, skips the connection error and clears the flag.
    /// </summary>
    private bool m_isLogOut = false;
    
    // Giveaway.
    private KMsgHandler0 m_msgOnOpenLotteryPanel;
    private KMsgHandler0 m_msgOnCloseLotteryPanel;

    // Msg Hint.
    public KGuiMsgHint m_mailNumHint;
    public KGuiMsgHint m_worldChatNumHint;
    public KGuiMsgHint m_personChatNumHint;

    // Unit Purchase.
    private KMsgHandler0 m_msgOnCloseUnitPurchasePanel;
	
	// Initial gift.
    public KGuiTabManager 			m_bottomTabMgr;
    public KGuiTab 					m_unitTab;
    private KMsgHandler1<ElnoRa.DBResponseMessage> m_msgOnLoginSucceed;
    /// <summary>
    /// Mark grants whose server request has been sent but not yet confirmed. AddOreOrCoinsInvoke
    /// clears one flag per successful reply, checking in the order gold 1, gold 2, ore. If both the
    /// ore and second gold grants are pending, the first successful reply is booked as gold 2 and
    /// the second as ore.
    /// </summary>
    private bool m_isGiveGold1 = false;
    private bool m_isGiveGold2 = false;
    private bool m_isGiveOre = false;
    private KMsgHandler1<bool> m_msgAddOreOrCoinsInvoke;
	/// <summary>
	/// Grant amounts sent with AddOreOrCoins and then credited locally. OnLoadCombatTutorialScene
	/// shows "+4" and "+30000" as literal text, so those hints match these values only while both
	/// are kept equal.
	/// </summary>
	private int m_giveGold1 = 4;
	private int m_giveGold2 = 4;
	private int m_giveOre = 30000;
	
	// Disconnection from server host.
    private KMsgHandler1<GameClient.NetworkDisconnection> m_msgOnDisconnectedFromServer2;
    private KMsgHandler0 m_msgOnDisconnectedFromNoServer;

	// Multiplayer room.
    private KMsgHandler0 m_msgOnOpenMultiPlayerPanel;
    private KMsgHandler1<int> m_msgOnCloseMultiPlayerPanel;
    private KMsgHandler0 m_msgSwitchMainUIFromMP;

	// Friend combat ui.
    private KMsgHandler0 m_msgSwitchMainUIFromFC;
	public enum ERoomInfo
	{
		eNone_Room = 0,
		eMP_Room = 1,
		eFC_Room = 2
	}
	/// <summary>
	/// Records which room flow was opened last: OnOpenMultiPlayerPanel sets eMP_Room and
	/// OnOpenFriendCombatPanel sets eFC_Room.
	/// </summary>
	public ERoomInfo			m_eRoomInfo = ERoomInfo.eNone_Room;
	
	// Tutorials.
    private KMsgHandler0 m_msgOnLoadCombatTutorialScene;
    /// <summary>
    /// True from the start of a single player scene load until OnLoadedCombatScene handles it. If a
    /// disconnect arrives meanwhile, the handler loads "1mainScene" and sets
    /// m_shouldTerminateLoadingCombatScene, which makes the late scene-loaded message be ignored.
    /// </summary>
    public bool m_onLoadingCombatScene;
    public bool m_shouldTerminateLoadingCombatScene;

    // Task & Vip UI.
	public KGuiTaskHint				m_guiTaskHint;

	// Gift.
	public KGuiGiftPanel			m_guiGiftPanel;
	/// <summary>
	/// Position in m_dbUserInfo.m_dbGiftPack of the gift pack being shown. CheckGiftState restarts
	/// it at 0, and GetNextGift returns to the lobby once it equals the pack count.
	/// </summary>
	public int						m_curGiftPackIdx = 0;

	// Gift code.
	public GameObject				m_giftCodePanel;
	public UIInput					m_giftCodeInput;
    private KMsgHandler2<EServerResponse,DBResponseMessage> m_msgExchangeCodeInvoke;    
    
    // Active arena timer.
	public UILabel					m_activeArenaTimerLabel;
	
    public KEntryState()
    {
        
    }

    /// <summary>
    /// Subscribes every lobby message. Each KMsgHandler wraps one method, and SubscribeMsg binds it
    /// to a message name, so emitters must use exactly these strings.
    /// </summary>
    public override void InitState()
    {
        base.InitState();

        m_msgOnEnterRoom = new KMsgHandler0(OnEnterRoom);
        // Message names usually equal the method names, but not always; search by the string when
        // tracing who sends a message.
        m_msgOnEnterRoom.SubscribeMsg("OnEnterRoom");		
		
        m_msgOnEnterConstruction = new KMsgHandler0(OnEnterConstruction);
        m_msgOnEnterConstruction.SubscribeMsg("OnEnterConstruction");		
		
        m_msgOnRenameUser = new KMsgHandler0(OnRenameUser);
        m_msgOnRenameUser.SubscribeMsg("OnRenameUser");
		
        m_msgCreateUserSucceed = new KMsgHandler0(CreateUserSucceed);
        m_msgCreateUserSucceed.SubscribeMsg("CreateUserSucceed");				

        m_msgCreateUserFailed = new KMsgHandler0(CreateUserFailed);
        m_msgCreateUserFailed.SubscribeMsg("CreateUserFailed");				

        m_msgOnModifyAccount = new KMsgHandler0(OnModifyAccount);
        m_msgOnModifyAccount.SubscribeMsg("OnModifyAccount");		 
		
        m_msgOnInspectVehicle = new KMsgHandler1<string>(OnInspectVehicle);
        m_msgOnInspectVehicle.SubscribeMsg("OnInspectVehicle");		
        
        m_msgOnOpenStorePanelWithAmmoName = new KMsgHandler1<string>(OnOpenStorePanelWithAmmoName);
        m_msgOnOpenStorePanelWithAmmoName.SubscribeMsg("OnOpenStorePanelWithAmmoName");

        m_msgOnBackToUnitGrp = new KMsgHandler0(OnBackToUnitGrp);
        m_msgOnBackToUnitGrp.SubscribeMsg("OnBackToUnitGrp");
		
        m_msgOnOpenEquipmentPanel = new KMsgHandler1<int>(OnOpenEquipmentPanel);
        m_msgOnOpenEquipmentPanel.SubscribeMsg("OnOpenEquipmentPanel");
		
        m_msgOnCloseEquipmentPanel = new KMsgHandler0(OnCloseEquipmentPanel);
        m_msgOnCloseEquipmentPanel.SubscribeMsg("OnCloseEquipmentPanel");
		
        m_msgOnMountComponent = new KMsgHandler1<string>(OnMountComponent);
        m_msgOnMountComponent.SubscribeMsg("OnMountComponent");
        
        m_msgOnUnmountComponent = new KMsgHandler1<string>(OnUnmountComponent);
        m_msgOnUnmountComponent.SubscribeMsg("OnUnmountComponent");		
		
        m_msgOnPutOnComponent = new KMsgHandler0(OnPutOnComponent);
        m_msgOnPutOnComponent.SubscribeMsg("OnPutOnComponent");
		
        m_msgOnTakeOffComponent = new KMsgHandler0(OnTakeOffComponent);
        m_msgOnTakeOffComponent.SubscribeMsg("OnTakeOffComponent");				

        m_msgOnOpenStorePanel = new KMsgHandler0(OnOpenStorePanel);
        m_msgOnOpenStorePanel.SubscribeMsg("OnOpenStorePanel");

        m_msgOpenStoreWithGoldPage = new KMsgHandler0(OpenStoreWithGoldPage);
        m_msgOpenStoreWithGoldPage.SubscribeMsg("OpenStoreWithGoldPage");
		
        m_msgOnCloseStorePanel = new KMsgHandler0(OnCloseStorePanel);
        m_msgOnCloseStorePanel.SubscribeMsg("OnCloseStorePanel");
        
        m_msgOnOpenSettingPanel = new KMsgHandler0(OnOpenSettingPanel);
        m_msgOnOpenSettingPanel.SubscribeMsg("OnOpenSettingPanel");
		
        m_msgOnCloseSettingPanel = new KMsgHandler0(OnCloseSettingPanel);
        m_msgOnCloseSettingPanel.SubscribeMsg("OnCloseSettingPanel");				

        m_msgOnOpenProfilesPanel = new KMsgHandler0(OnOpenProfilesPanel);
        m_msgOnOpenProfilesPanel.SubscribeMsg("OnOpenProfilesPanel");						
		
        m_msgOnCloseProfilesPanel = new KMsgHandler0(OnCloseProfilesPanel);
        m_msgOnCloseProfilesPanel.SubscribeMsg("OnCloseProfilesPanel");						
		
        m_msgOnSelectHeadIcon = new KMsgHandler1<int>(OnSelectHeadIcon);
        m_msgOnSelectHeadIcon.SubscribeMsg("OnSelectHeadIcon");						
		
        m_msgOnChangeHeadIcon = new KMsgHandler0(OnChangeHeadIcon);
        m_msgOnChangeHeadIcon.SubscribeMsg("OnChangeHeadIcon");						

        m_msgOnChangeHeadIconInvoke = new KMsgHandler1<bool>(OnChangeHeadIconInvoke);
        m_msgOnChangeHeadIconInvoke.SubscribeMsg("OnChangeHeadIconInvoke");						

        m_msgUpdateResource = new KMsgHandler0(UpdateResource);
        m_msgUpdateResource.SubscribeMsg("UpdateResource");						

        m_msgUpgradeRank = new KMsgHandler1<bool>(UpgradeRank);
        m_msgUpgradeRank.SubscribeMsg("UpgradeRank");						

        m_msgHideUpgradeRankUI = new KMsgHandler0(HideUpgradeRankUI);
        m_msgHideUpgradeRankUI.SubscribeMsg("HideUpgradeRankUI");						

        m_msgOnOpenCombatModePanel = new KMsgHandler0(OnOpenCombatModePanel);
        m_msgOnOpenCombatModePanel.SubscribeMsg("OnOpenCombatModePanel");						
        
        m_msgOnCloseCombatModePanel = new KMsgHandler0(OnCloseCombatModePanel);
        m_msgOnCloseCombatModePanel.SubscribeMsg("OnCloseCombatModePanel");						

        m_msgOnOpenSinglePlayerPanel = new KMsgHandler0(OnOpenSinglePlayerPanel);
        m_msgOnOpenSinglePlayerPanel.SubscribeMsg("OnOpenSinglePlayerPanel");    
        
        m_msgGetSingleInvoke = new KMsgHandler2<int,bool>(GetSingleInvoke);
        m_msgGetSingleInvoke.SubscribeMsg("GetSingleInvoke");
    
        m_msgOnCloseSinglePlayerPanel = new KMsgHandler0(OnCloseSinglePlayerPanel);
        m_msgOnCloseSinglePlayerPanel.SubscribeMsg("OnCloseSinglePlayerPanel");    
        
        m_msgOnStartSinglePlayerBattle = new KMsgHandler0(OnStartSinglePlayerBattle);
        m_msgOnStartSinglePlayerBattle.SubscribeMsg("OnStartSinglePlayerBattle");    

        m_msgOnLoadedCombatScene = new KMsgHandler0(OnLoadedCombatScene);
        // The combat scene announces itself with "InitCombatScene", and that name is bound to
        // OnLoadedCombatScene.
        m_msgOnLoadedCombatScene.SubscribeMsg("InitCombatScene");

        // Leaderboard panel.
        m_msgOnOpenLeaderboardPanel = new KMsgHandler0(OnOpenLeaderboardPanel);
        m_msgOnOpenLeaderboardPanel.SubscribeMsg("OnOpenLeaderboardPanel");

        m_msgOnCloseLeaderboardPanel = new KMsgHandler0(OnCloseLeaderboardPanel);
        m_msgOnCloseLeaderboardPanel.SubscribeMsg("OnCloseLeaderboardPanel");
		
        // The mail messages are named "OnOpenMailPanel", "OnCloseMailPanel" and
        // "OnReadSystemMessageDone" but run OnOpenMessagePanel, OnCloseMessagePanel and
        // OnReadSystemMessageDone.
        m_msgOnOpenMailPanel = new KMsgHandler0(OnOpenMessagePanel);
        m_msgOnOpenMailPanel.SubscribeMsg("OnOpenMailPanel");
        
        m_msgOnCloseMailPanel = new KMsgHandler0(OnCloseMessagePanel);
        m_msgOnCloseMailPanel.SubscribeMsg("OnCloseMailPanel");
        
        m_msgOnReadIncomingMailDone = new KMsgHandler1<bool>(OnReadSystemMessageDone);
        m_msgOnReadIncomingMailDone.SubscribeMsg("OnReadSystemMessageDone");

        m_msgOnFindRankInfoInvoke = new KMsgHandler1<bool>(OnFindRankInfoInvoke);
        m_msgOnFindRankInfoInvoke.SubscribeMsg("OnFindRankInfoInvoke");
        
        m_msgOnOpenHelpPanel = new KMsgHandler0(OnOpenHelpPanel);
        m_msgOnOpenHelpPanel.SubscribeMsg("OnOpenHelpPanel");
        
        m_msgOnCloseHelpPanel = new KMsgHandler0(OnCloseHelpPanel);
        m_msgOnCloseHelpPanel.SubscribeMsg("OnCloseHelpPanel");

        m_msgLoginOut = new KMsgHandler0(LoginOut);
        m_msgLoginOut.SubscribeMsg("LoginOut");

        m_msgOnOpenLotteryPanel = new KMsgHandler0(OnOpenLotteryPanel);
        m_msgOnOpenLotteryPanel.SubscribeMsg("OnOpenLotteryPanel");
        
        m_msgOnCloseLotteryPanel = new KMsgHandler0(OnCloseLotteryPanel);
        m_msgOnCloseLotteryPanel.SubscribeMsg("OnCloseLotteryPanel");
        
		m_msgOnOpenFriendCombatPanel = new KMsgHandler0(OnOpenFriendCombatPanel);
		m_msgOnOpenFriendCombatPanel.SubscribeMsg("OnOpenFriendCombatPanel");
		
		m_msgOnCloseFriendCombatPanel = new KMsgHandler0(OnCloseFriendCombatPanel);
		m_msgOnCloseFriendCombatPanel.SubscribeMsg("OnCloseFriendCombatPanel");
        
        m_msgSubscribeMasterInvoke = new KMsgHandler0(SubscribeMasterInvoke);
        m_msgSubscribeMasterInvoke.SubscribeMsg("SubscribeMasterInvoke");
		
		m_msgOnCloseFriendCombatPanelFromRoom = new KMsgHandler1<int>(OnCloseFriendCombatPanelFromRoom);
		m_msgOnCloseFriendCombatPanelFromRoom.SubscribeMsg("OnCloseFriendCombatPanelFromRoom");
        
        m_msgOnCloseUnitPurchasePanel = new KMsgHandler0(OnCloseUnitPurchasePanel);
        m_msgOnCloseUnitPurchasePanel.SubscribeMsg("OnCloseUnitPurchasePanel");
		
        m_msgAddOreOrCoinsInvoke = new KMsgHandler1<bool>(AddOreOrCoinsInvoke);
        m_msgAddOreOrCoinsInvoke.SubscribeMsg("AddOreOrCoinsInvoke");		
		
        m_msgOnLoginSucceed = new KMsgHandler1<DBResponseMessage>(OnLoginSucceed);
        m_msgOnLoginSucceed.SubscribeMsg("OnLoginSucceed");

        m_msgOnDisconnectedFromServer2 = new KMsgHandler1<GameClient.NetworkDisconnection>(OnDisconnectedFromServer2);
        m_msgOnDisconnectedFromServer2.SubscribeMsg("OnDisconnectedFromServer2");
        
        m_msgOnDisconnectedFromNoServer = new KMsgHandler0(OnDisconnectedFromNoServer);
        m_msgOnDisconnectedFromNoServer.SubscribeMsg("OnDisconnectedFromNoServer");
		
        m_msgOnOpenMultiPlayerPanel = new KMsgHandler0(OnOpenMultiPlayerPanel);
        m_msgOnOpenMultiPlayerPanel.SubscribeMsg("OnOpenMultiPlayerPanel");
		
        m_msgOnCloseMultiPlayerPanel = new KMsgHandler1<int>(OnCloseMultiPlayerPanel);
        m_msgOnCloseMultiPlayerPanel.SubscribeMsg("OnCloseMultiPlayerPanel");
        
        m_msgSwitchMainUIFromMP = new KMsgHandler0(SwitchMainUIFromMP);
        m_msgSwitchMainUIFromMP.SubscribeMsg("SwitchMainUIFromMP");	
        
        m_msgSwitchMainUIFromFC = new KMsgHandler0(SwitchMainUIFromFC);
        m_msgSwitchMainUIFromFC.SubscribeMsg("SwitchMainUIFromFC");	
		
        m_msgOnLoadCombatTutorialScene = new KMsgHandler0(OnLoadCombatTutorialScene);
        m_msgOnLoadCombatTutorialScene.SubscribeMsg("OnLoadCombatTutorialScene");    
        
        m_msgResetUnitProperty = new KMsgHandler0(ResetUnitProperty);
        m_msgResetUnitProperty.SubscribeMsg("ResetUnitProperty");
		
        m_msgResetBottomTab = new KMsgHandler0(ResetBottomTab);
        m_msgResetBottomTab.SubscribeMsg("ResetBottomTab");
		
        m_msgExchangeCodeInvoke = new KMsgHandler2<EServerResponse,DBResponseMessage>(ExchangeCodeInvoke);
        m_msgExchangeCodeInvoke.SubscribeMsg("ExchangeCodeInvoke");        
    }

    /// <summary>
    /// Unsubscribes the same handlers that InitState created. Any message added in InitState needs
    /// a matching line here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        KMessageManager.UnSubscribeMsg(m_msgOnEnterRoom);
        KMessageManager.UnSubscribeMsg(m_msgOnEnterConstruction);
        KMessageManager.UnSubscribeMsg(m_msgOnRenameUser);
        KMessageManager.UnSubscribeMsg(m_msgCreateUserSucceed);
        KMessageManager.UnSubscribeMsg(m_msgCreateUserFailed);
        KMessageManager.UnSubscribeMsg(m_msgOnModifyAccount);
        KMessageManager.UnSubscribeMsg(m_msgOnInspectVehicle);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenStorePanelWithAmmoName);
        KMessageManager.UnSubscribeMsg(m_msgOnBackToUnitGrp);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenEquipmentPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseEquipmentPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnMountComponent);
        KMessageManager.UnSubscribeMsg(m_msgOnUnmountComponent);
        KMessageManager.UnSubscribeMsg(m_msgOnPutOnComponent);
        KMessageManager.UnSubscribeMsg(m_msgOnTakeOffComponent);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenStorePanel);
        KMessageManager.UnSubscribeMsg(m_msgOpenStoreWithGoldPage);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseStorePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenSettingPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseSettingPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenProfilesPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseProfilesPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnSelectHeadIcon);
        KMessageManager.UnSubscribeMsg(m_msgOnChangeHeadIcon);
        KMessageManager.UnSubscribeMsg(m_msgOnChangeHeadIconInvoke);
        KMessageManager.UnSubscribeMsg(m_msgUpdateResource);
        KMessageManager.UnSubscribeMsg(m_msgUpgradeRank);
        KMessageManager.UnSubscribeMsg(m_msgHideUpgradeRankUI);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenCombatModePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseCombatModePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenSinglePlayerPanel);
        KMessageManager.UnSubscribeMsg(m_msgGetSingleInvoke);        
        KMessageManager.UnSubscribeMsg(m_msgOnCloseSinglePlayerPanel);    
        KMessageManager.UnSubscribeMsg(m_msgOnStartSinglePlayerBattle);    
        KMessageManager.UnSubscribeMsg(m_msgOnLoadedCombatScene);    
        KMessageManager.UnSubscribeMsg(m_msgOnOpenLeaderboardPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseLeaderboardPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenMailPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseMailPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnReadIncomingMailDone);
        KMessageManager.UnSubscribeMsg(m_msgOnFindRankInfoInvoke);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenHelpPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseHelpPanel);
        KMessageManager.UnSubscribeMsg(m_msgLoginOut);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenLotteryPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseLotteryPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenFriendCombatPanel);		
        KMessageManager.UnSubscribeMsg(m_msgOnCloseFriendCombatPanel);		
        KMessageManager.UnSubscribeMsg(m_msgSubscribeMasterInvoke);		
        KMessageManager.UnSubscribeMsg(m_msgOnCloseFriendCombatPanelFromRoom);		
        KMessageManager.UnSubscribeMsg(m_msgOnCloseUnitPurchasePanel);			
        KMessageManager.UnSubscribeMsg(m_msgAddOreOrCoinsInvoke);		
        KMessageManager.UnSubscribeMsg(m_msgOnLoginSucceed);		
        KMessageManager.UnSubscribeMsg(m_msgOnDisconnectedFromServer2);		
        KMessageManager.UnSubscribeMsg(m_msgOnDisconnectedFromNoServer);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenMultiPlayerPanel);		
        KMessageManager.UnSubscribeMsg(m_msgOnCloseMultiPlayerPanel);		
        KMessageManager.UnSubscribeMsg(m_msgSwitchMainUIFromMP);	
        KMessageManager.UnSubscribeMsg(m_msgSwitchMainUIFromFC);	
        KMessageManager.UnSubscribeMsg(m_msgOnLoadCombatTutorialScene);	
        KMessageManager.UnSubscribeMsg(m_msgResetUnitProperty);
        KMessageManager.UnSubscribeMsg(m_msgResetBottomTab);
        KMessageManager.UnSubscribeMsg(m_msgExchangeCodeInvoke);
    }

    /// <summary>
    /// Runs each time the lobby becomes the active state. It closes every side panel, shows the top
    /// panel and HUD, selects the unit tab, rebinds the default unit, refreshes the profile labels,
    /// then starts the gift and tutorial chain.
    /// </summary>
    public override void BeginState()
    {
        base.BeginState();
        
        // Reset network flag. 
        KDBUserInfo.m_isSendingRequest = false;
        
        // Clear both combat-load flags so a load cancelled on an earlier visit cannot make
        // OnLoadedCombatScene ignore the next one.
        m_onLoadingCombatScene = false;
        m_shouldTerminateLoadingCombatScene = false;
        
        // Open ui.
        m_topPanel.SetActive(true);
        m_uiHUD.SetActive(true);
        m_guiMiniRoom.gameObject.SetActive(false);
        m_uiBackToBattlefieldBtn.SetActive(false);
        m_combatModePanel.SetActive(false);
        KGameManager.SetGuiEquipmentPanel(false);
        KGameManager.SetGuiHelpPanel(false);
        m_quitBtnGO.SetActive(true);
        m_guiHUDBtn.SetActive(true);
        KGameManager.SetGuiLeaderboardPanel(false);
        // The unit purchase panel object stays active while its inner m_uiGO stays hidden;
        // OnInspectVehicle shows m_uiGO only for a unit that can be bought.
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        KGameManager.SetGuiMailPanel(false);
        m_guiPromotion.gameObject.SetActive(false);
        m_guiSinglePlayerPanel.gameObject.SetActive(false);
        KGameManager.SetGuiMultiPlayerPanel(false);
        KGameManager.SetGuiFriendCombatPanel(false);
        m_giftCodePanel.SetActive(false);
		
        m_bottomPanel.SetActive(true);
		// Only switch tabs when needed; the unit tab may already be current.
		if (m_bottomTabMgr.m_curTab != m_unitTab)
		{
			m_bottomTabMgr.ActiveTab(m_unitTab);
		}
		
        // Init world chat panel.
		KGameManager.GetGuiWorldChatPanel().InitWorldChatPanel();
		
		m_isLogOut = false;
		
		// View unit group.
		if (m_uiFactoryTabMgr.gameObject.activeSelf == false)
		{
			// If the property view was left open, return to the factory list so the lobby always
			// starts on the unit group.
			OnBackToUnitGrp();
		}		
		
        // Init unit param panel & attr panel.
        m_curDBUnit = m_dbUserInfo.GetUnitByName("BadBoy");
        // Final parameters depend on the user's rank, so they are recomputed before the attribute
        // panel binds the unit.
        m_curDBUnit.UpdateFinalParameter(m_dbUserInfo.GetRank(m_dbUserInfo.m_rank));
        m_guiUnitAttrPanel.OnBindUnit(m_curDBUnit);
        
        // Active default tab.
        m_uiFactoryTabMgr.ActiveTab(m_defaultFactoryTab);
        // Both tab managers fall back to their default tabs on every entry, whatever was selected
        // before.
        m_uiUnitTabMgr.ActiveTab(m_defaultUnitTab);
		
        UpdateHUDVipUI();
        
        // Update profile ui.
        m_headIconSprite.spriteName = "headIcon" + m_dbUserInfo.m_headIconIdx.ToString();
        m_nameLabel.text = m_dbUserInfo.m_userName;
        m_rankLabel.text = KLocalizeManager.GetLocalizeText("eRank_" + m_dbUserInfo.m_rank);		
        m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID((KPlayerInfo)null);
        UpdateExpUI();
        // Gold and ore are read through EncryptVar, as in every label update in this class.
        m_goldLabel.text = m_dbUserInfo.m_gold.EncryptVar.ToString();
        m_oreLabel.text = m_dbUserInfo.m_ore.EncryptVar.ToString();
        
        // Check gift state,just do it once.
        CheckGiftState();
    }
    
    public override void EndState()
    {        
        base.EndState();
        // Close ui.
        KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
        KGameManager.GetGuiMailPanel().gameObject.SetActive(false);
        KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);
        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);
        m_quitBtnGO.SetActive(false);
    }
    
    /// <summary>
    /// Fills the experience labels and slider. The slider shows progress within the current rank
    /// band, not total experience; at the top rank the slider is full and the label shows the
    /// current rank's requirement.
    /// </summary>
    public void UpdateExpUI()
    {
        KDBRank currentRank = m_dbUserInfo.GetUserRank();
        KDBRank nextRank = m_dbUserInfo.GetUserNextRank();
        m_expCurrentLabel.text = m_dbUserInfo.m_exp.ToString();
        if (nextRank != null)
        {
            m_expRequireLabel.text = nextRank.m_requireExp.ToString();
            int currentExp = m_dbUserInfo.m_exp - currentRank.m_requireExp;
            int nextRankExp = nextRank.m_requireExp - currentRank.m_requireExp;
            // Example: current rank needs 100, next rank needs 300, user has 200 exp; currentExp =
            // 100, nextRankExp = 200, slider = 0.5.
            m_expSlider.sliderValue = (float)currentExp / (float)nextRankExp;
        }
        else
        {
            m_expRequireLabel.text = currentRank.m_requireExp.ToString();
            m_expSlider.sliderValue = 1.0f;
        }
    }

	
	/// <summary>
	/// Restarts the gift sequence from the first pack. With no packs, GetNextGift goes straight to
	/// the tutorial check.
	/// </summary>
	private void CheckGiftState()
	{
		m_curGiftPackIdx = 0;
		GetNextGift();
	}
	
	/// <summary>
	/// Shows the pack at m_curGiftPackIdx with the lobby hidden behind it, or, once the index
	/// equals the pack count, closes the gift panel, restores the lobby and checks tutorials.
	/// Example: with two packs, index 0 and 1 show packs, and only index 2 returns to the lobby.
	/// </summary>
	public void GetNextGift()
	{
		// Equality, not greater-or-equal, marks the end, so the index must move up one pack at a
		// time.
		if (m_curGiftPackIdx == m_dbUserInfo.m_dbGiftPack.Count)
		{
			m_guiGiftPanel.gameObject.SetActive(false);				
			m_uiHUD.SetActive(true);
			m_bottomPanel.SetActive(true);
			KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
			m_leftPanel.SetActive(true);
			m_rightPanel.SetActive(true);
			
			// Tutorials are checked only after every gift pack has been shown.
			CheckTutorialState();
		}
		else
		{
			m_uiHUD.SetActive(false);
			m_bottomPanel.SetActive(false);
			KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
			m_leftPanel.SetActive(false);
			m_rightPanel.SetActive(false);
			
			m_guiGiftPanel.gameObject.SetActive(true);
			m_guiGiftPanel.ShowGiftPack(m_dbUserInfo.m_dbGiftPack[m_curGiftPackIdx]);
		}
	}

    /// <summary>
    /// Starts the first tutorial stage the user has not finished, in the order combat, first
    /// battle, construction, entry. Before a stage starts it sends any starting resource grant not
    /// yet recorded in the user state. Once all stages are done, it submits stored offline
    /// experience instead.
    /// </summary>
    private void CheckTutorialState()
    {
        if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eFinishCombatTutorial) == false)
        {
			if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eGiveGold1) == false)
			{
		        // m_isGiveGold1 marks this grant so AddOreOrCoinsInvoke credits it and records
		        // eGiveGold1 when the server confirms.
		        GameClient.NetworkHelper.AddOreOrCoins(0,m_giveGold1);				
                m_isGiveGold1 = true;
			}

			KGameManager.GetGuiPlayerSetting().UpdateAutoFireUI(true);
			KGameManager.GetGuiPlayerSetting().UpdateAIProxyUI(false);

            // The combat tutorial starts from a network connection and its own panel, so the lobby
            // UI is hidden first.
            m_ui.SetActive(false);
            OnStartCombatTutorial();
        }
        else if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eFinishFirstBattle) == false)
        {
        	KGameManager.GetGuiPlayerSetting().UpdateAutoFireUI(true);
			
            OnStartFirstBattleTutorial();
        }
        else if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eFinishConstructTutorial) == false)
        {
			if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eGiveOre) == false)
			{
		        // The construction stage can send two grants, ore and the second gold, one after
		        // another; each success reply clears one pending flag.
		        GameClient.NetworkHelper.AddOreOrCoins(m_giveOre,0);				
                m_isGiveOre = true;
			}
			
			if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eGiveGold2) == false)
			{
		        GameClient.NetworkHelper.AddOreOrCoins(0,m_giveGold2);				
                m_isGiveGold2 = true;
			}
			
            OnStartConstructTutorial();
        }
        else if (m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eFinishEntryTutorial) == false)
        {
            OnStartEntryTutorial();
        }
        else
        {
            // Offline experience is stored per selected server and user ID. It is submitted only
            // when it is positive and m_canSummitOfflineExp allows it, and OfflineRecordInvoke
            // handles the reply.
            int offlineExp = m_dbUserInfo.GetUserConfigOfflineExp(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
            if (m_dbUserInfo.m_canSummitOfflineExp && offlineExp > 0)
            {
                GameClient.NetworkHelper.OfflineRecord(offlineExp);
            }
        }
    }

    /// <summary>
    /// Applies the server reply to an offline experience submission. Over or Failed changes
    /// nothing. Otherwise it zeroes the stored amount, adds the experience, raises the rank for the
    /// upgrade response, refreshes the bar and adds a local "Admin" message announcing the gain.
    /// </summary>
    public void OfflineRecordInvoke(EServerResponse _eSR, int _exp)
    {
        if (_eSR == EServerResponse.eSubmitOfflineExp_Over || _eSR == EServerResponse.eSubmitOfflineExp_Failed)
        {
            return;
        }

        // Zeroing the stored value first keeps a later CheckTutorialState from submitting the same
        // experience again.
        m_dbUserInfo.SetUserConfigOfflineExp(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID, 0);
        m_dbUserInfo.m_exp += _exp;

        // UpgradeRank runs before UpdateExpUI so the bar is computed against the new rank.
        if (_eSR == EServerResponse.eSubmtOfflineExp_Upgrade)
        {
            UpgradeRank(true);
        }

        UpdateExpUI();

        // The message exists only in the local list; the mail hint is refreshed from
        // GetUnReadMailNum so the new message counts as unread.
        KDBMsg msg = new KDBMsg();
        msg.m_msgType = string.Empty;
        msg.m_sender = "Admin";
        msg.m_sendDate = DateTime.Now.ToString();
        msg.m_message = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_SubmitOfflineExp) + _exp.ToString() + " !";
        m_dbUserInfo.m_dbMsgList.Add(msg);

        KGameManager.Get().m_entryState.m_mailNumHint.ShowMsgHint(m_dbUserInfo.GetUnReadMailNum());
    }

    /// <summary>
    /// VIP level 0 shows the profile label. Any other level shows the VIP sprite named "vip" plus
    /// the level, for example "vip3" for level 3.
    /// </summary>
    public void UpdateHUDVipUI()
    {
        if (m_dbUserInfo.m_vipLevel == 0)
        {
            m_profileLabel.SetActive(true);
            m_vipSprite.gameObject.SetActive(false);
        }
        else
        {
            m_profileLabel.SetActive(false);
            m_vipSprite.gameObject.SetActive(true);
            m_vipSprite.spriteName = "vip" + m_dbUserInfo.m_vipLevel.ToString();
        }
    }

    /// <summary>
    /// Sets the combat play mode to tutorial before connecting, so the combat state knows which
    /// mode it runs in. Both mode panels are closed so none stays open behind the tutorial panel.
    /// </summary>
    private void OnStartCombatTutorial()
    {
        m_gameMgr.m_combatState.m_ePlayMode = KCombatState.EPlayMode.eTutorialMode;
        OnCloseSinglePlayerPanel();
        OnCloseCombatModePanel();
        GameClient.Network.PVEConnect();
        
        KGameManager.GetGuiCombatTutorialPanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel();		
    }

    /// <summary>
    /// The hint amounts are literal text, not read from m_giveGold1 or m_giveOre.
    /// </summary>
    private void OnLoadCombatTutorialScene()
    {
        m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold) + " +4", Color.yellow, 1.0f, false);
        m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore) + " +30000", Color.yellow, 1.0f, false);
        // The load is asynchronous, so a busy indicator covers the lobby until it finishes.
        Application.LoadLevelAsync("3sceneTutorial");
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
    }

    private void OnStartFirstBattleTutorial()
    {
        KGameManager.GetGuiFirstBattleTutorialPanel().gameObject.SetActive(true);        
    }

    private void OnStartConstructTutorial()
    {        
        KGameManager.GetGuiConstructTutorialPanel().gameObject.SetActive(true);        
        KGameManager.GetGuiBuildingProductionPanel();
        KGameManager.GetGuiBuildingResearchPanel();
		// Sets m_initBuildingAcceptClick on the construct state to false before the construction
		// tutorial runs.
		KGameManager.Get().m_constructState.m_initBuildingAcceptClick = false;
    }

    private void OnStartEntryTutorial()
    {        
        KGameManager.GetGuiEntryTutorialPanel().gameObject.SetActive(true);
        KGameManager.GetGuiEquipmentPanel();
        KGameManager.GetGuiStorePanel();		
    }

    /// <summary>
    /// Per-frame work: open the promotion screen if UpgradeRank asked for it, refresh the equipment
    /// panel at the timer's pace while it is flagged, and tick the arena countdown label while it
    /// is visible.
    /// </summary>
    protected override void Update()
    {        
        // Showing the promotion screen here instead of inside UpgradeRank defers it to the next
        // frame.
        if (m_needShowUpgradeRankUI)
		{
			ShowUpgradeRankUI();
		}
		
        // The timer limits UpdateEquipmentPanel, which walks every equipment widget, to once per
        // interval rather than every frame.
        if (m_updateTimer.Update())
        {
            if (m_needUpdateEquipmentPanel)
            {
                UpdateEquipmentPanel();
            }
        }
        
        // The countdown is cast to whole seconds and formatted only while the label is visible in
        // the hierarchy.
        if (m_activeArenaTimerLabel.gameObject.activeInHierarchy)
        {
            m_activeArenaTimerLabel.text = KAuxLib.FormatSeconds((int)m_dbUserInfo.m_arenaActiveTimer.GetRemainingTime(), true);
        }
    }

    /// <summary>
    /// Clears the construct state's building map before the construction scene loads, so buildings
    /// from a previous visit are not kept.
    /// </summary>
    private void OnEnterConstruction()
    {
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
        KGameManager.Get().m_constructState.m_mapBaseBuilding.Clear();
        Application.LoadLevelAsync("2construction");
    }

    /// <summary>
    /// Multiplayer rooms need at least three finished battles, counting wins plus losses. Example:
    /// 2 wins and 0 losses gives 2, so only the red hint appears; 2 wins and 1 loss gives 3 and the
    /// room state opens.
    /// </summary>
    private void OnEnterRoom()
    {
		int engageNum = m_dbUserInfo.m_victoryCnt + m_dbUserInfo.m_defeatCnt;
		// Connection starts before the state change, and the busy indicator stays up until room
		// info arrives.
		if (engageNum >= 3)
		{
			OnCloseCombatModePanel();
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForUpdateRoomInfo);
			GameClient.Network.AutoConnect();
			m_gameMgr.ChangeGameState(KGameState.EGameState.eRoomState);
		}
		else
		{
			m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_RequireEngageCountForMP, Color.red);
		}
    }

    /// <summary>
    /// On a network drop it loads the "Empty" scene, ends any combat, returns to the login state
    /// and resets the hint service. The connection error is shown unless LoginOut set m_isLogOut.
    /// </summary>
    protected override void OnDisconnectedFromNetwork()
    {        
        Application.LoadLevelAsync("Empty");
        m_gameMgr.m_combatState.OnEndCombatState();
        m_gameMgr.ChangeGameState(KGameState.EGameState.eLoginState);
        m_hintService.Reset();
        
        // The logout flag is consumed here so a later unplanned drop still shows the error.
        if (m_isLogOut)
        {
            m_isLogOut = false;
        }
        else
        {
            m_hintService.ShowError(KLocalizeManager.EMsgID.eConnectionInterrupt);
        }
    }
    
    /// <summary>
    /// Cleans up after losing the connection while no server was reached. It cancels a pending
    /// combat load, returns the mini room to the room UI, and closes an open friend or multiplayer
    /// panel with code 1, which skips the lost-host error.
    /// </summary>
    private void OnDisconnectedFromNoServer()
    {
        if (this.enabled == false)
        {
            return;
        }
        
        Debug.Log("KEntryState::OnDisconnectedFromNoServer()");
        m_hintService.ShowBusy(false);
        m_gameMgr.m_combatState.OnEndCombatState();
        
        // Loading "1mainScene" replaces the pending combat load, and the terminate flag makes
        // OnLoadedCombatScene ignore the late scene-loaded message.
        if (m_onLoadingCombatScene)
        {
            Application.LoadLevelAsync("1mainScene");
            m_shouldTerminateLoadingCombatScene = true;
            m_onLoadingCombatScene = false;
        }

        if (m_guiMiniRoom.gameObject.activeSelf)
        {
            m_guiMiniRoom.ReturnToRoomUI();
        }
        
        // The friend panel is checked first and the early return means at most one room panel is
        // closed per disconnect.
        if (KGameManager.GetGuiFriendCombatPanel().gameObject.activeSelf)
		{
			OnCloseFriendCombatPanelFromRoom(1);
			return;
		}
		
		if (KGameManager.GetGuiMultiPlayerPanel().gameObject.activeSelf)
		{
			OnCloseMultiPlayerPanel(1);
			return;
		}
    }

	/// <summary>
	/// Same cleanup as OnDisconnectedFromNoServer, but it closes room panels with code 0, so a
	/// client that is not the host sees the lost-host error.
	/// </summary>
	private void OnDisconnectedFromServer2(GameClient.NetworkDisconnection _info)
    {        
        if (this.enabled == false)
        {
            return;
        }
        
        Debug.Log("KEntryState::OnDisconnectedFromServer2()");
        m_hintService.ShowBusy(false);
        m_gameMgr.m_combatState.OnEndCombatState();
        
        if (m_onLoadingCombatScene)
        {
            Application.LoadLevelAsync("1mainScene");
            m_shouldTerminateLoadingCombatScene = true;
            m_onLoadingCombatScene = false;
        }

        if (m_guiMiniRoom.gameObject.activeSelf)
        {
            m_guiMiniRoom.ReturnToRoomUI();
        }
        
        if (KGameManager.GetGuiFriendCombatPanel().gameObject.activeSelf)
		{
			// Code 0 is what makes OnCloseFriendCombatPanelFromRoom show eLostConnectToHostServer.
			OnCloseFriendCombatPanelFromRoom(0);
			return;
		}
		
		if (KGameManager.GetGuiMultiPlayerPanel().gameObject.activeSelf)
		{
			OnCloseMultiPlayerPanel(0);
			return;
		}
    }

    /// <summary>
    /// Toggles rename mode. When it is off, it asks for confirmation only if the user holds at
    /// least 50 gold, the same amount CreateUserSucceed deducts. When it is on, pressing again
    /// locks the name input and greys the label.
    /// </summary>
    private void OnModifyAccount()
    {
        if (m_modifyAccountFlag.activeSelf == false)
        {
            m_hintService.AddStackGameObject(m_profilesPanel);

            // Registering m_profilesPanel with the hint service before each dialog matches every
            // error path in this profile flow. The yes and no callbacks are passed as method-name
            // strings, so renaming OnModifyAccountYes or OnModifyAccountNo breaks the link without
            // a compile error.
            if (m_dbUserInfo.m_gold.EncryptVar >= 50)
            {
                m_hintService.m_callBackGO = this.gameObject;
                m_hintService.m_yesCallBack = "OnModifyAccountYes";
                m_hintService.m_noCallBack = "OnModifyAccountNo";
                m_hintService.ShowQuestion(KLocalizeManager.EMsgID.eDesc_QuestModifyAccount);
            }
            else
            {
                m_hintService.ShowHint(KLocalizeManager.EMsgID.eDesc_NotEnough50GoldToRename);
            }
        }
        else
        {
            // Leaving rename mode only changes widgets; no request is sent.
            m_uiInput.enabled = false;
            m_renameLabel.color = Color.grey;
            m_modifyAccountFlag.SetActive(false);
        }
    }

    /// <summary>
    /// Called by name from the hint service when the user confirms; it unlocks the name input and
    /// marks rename mode active.
    /// </summary>
    private void OnModifyAccountYes()
    {
        m_modifyAccountFlag.SetActive(true);
        m_uiInput.enabled = true;
        m_renameLabel.color = Color.white;
    }

    private void OnModifyAccountNo()
    {
        // Do nothing.
    }

    /// <summary>
    /// Checks the name and password fields in a fixed order and reports only the first failure:
    /// empty name, a name with a space, an unchanged name while renaming, a password under 6
    /// characters, then mismatched passwords. Example: "abc12" has 5 characters and fails the
    /// length check. If all checks pass, it sends one of two create requests.
    /// </summary>
    private void OnRenameUser()
    {
        if (m_renameLabel.text == string.Empty)
        {
            m_hintService.AddStackGameObject(m_profilesPanel);
            m_hintService.ShowError(KLocalizeManager.EMsgID.eNullUserName);
        }
        else if(m_renameLabel.text.Contains(" "))
        {
            m_hintService.AddStackGameObject(m_profilesPanel);
            m_hintService.ShowError(KLocalizeManager.EMsgID.eUserNameWithSpace);
        }
        else if (m_modifyAccountFlag.activeSelf && m_renameLabel.text == m_dbUserInfo.m_userName)
        {
            m_hintService.AddStackGameObject(m_profilesPanel);
            m_hintService.ShowError(KLocalizeManager.EMsgID.eSameUserName);
        }
        else if (m_password1Label.text.Length < 6)
        {
            m_hintService.AddStackGameObject(m_profilesPanel);
            m_hintService.ShowError(KLocalizeManager.EMsgID.ePasswordRequire6Char);
        }
        else if (m_password2Label.text != m_password1Label.text)
        {
            m_hintService.AddStackGameObject(m_profilesPanel);
            m_hintService.ShowError(KLocalizeManager.EMsgID.eInconsistentPassword);
        }
        else
        {
            // Send request to login server.
            if(!m_dbUserInfo.m_hasName)
            {
                // A user without a name registers one with the free request.
                GameClient.NetworkHelper.CreateUserInfo(m_renameLabel.text, m_password1Label.text);
            }
            else if(m_renameLabel.text == m_dbUserInfo.m_userName)
            {
                // An unchanged name reaches here only outside rename mode, since the check above
                // rejects it while renaming, so this sends the free request for a password change.
                GameClient.NetworkHelper.CreateUserInfo(m_renameLabel.text, m_password1Label.text);
            }
            else
            {
                // A new name for a user who already has one uses the paid request;
                // CreateUserSucceed deducts the 50 gold locally.
                GameClient.NetworkHelper.CreateUserInfoForPaid(m_renameLabel.text, m_password1Label.text);
            }
            m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        }
    }

    /// <summary>
    /// Applies a successful create or rename. A rename in rename mode costs 50 gold. A first
    /// registration sets the has-name state and locks the input. Both then store the name locally,
    /// in the header and in the per-server user config with the password, and notify the platform.
    /// </summary>
    private void CreateUserSucceed()
    {
        m_hintService.ShowBusy(false);

        // m_hasName is tested before the second block sets it, so a first registration never pays
        // the 50 gold.
        if (m_dbUserInfo.m_hasName && m_modifyAccountFlag.activeSelf)
        {			
            m_dbUserInfo.ModifyGold(-50);

            m_modifyAccountFlag.SetActive(false);
            m_uiInput.enabled = false;
            m_renameLabel.color = Color.grey;
        }

        if (m_dbUserInfo.m_hasName == false)
        {
            m_dbUserInfo.SetHasNameState(true);

            m_btnModifyAccount.SetActive(true);
            m_modifyAccountFlag.SetActive(false);
            m_uiInput.enabled = false;
            m_renameLabel.color = Color.grey;
        }

        // Update it locally.
        m_dbUserInfo.m_userName = m_renameLabel.text;
        m_nameLabel.text = m_renameLabel.text;
        
        // Save the user id to user config.
        m_dbUserInfo.SetUserConfigName(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID, m_renameLabel.text);
        // Name and password are stored under the selected server and user ID, the same keys used
        // for offline experience.
        m_dbUserInfo.SetUserConfigPassword(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID, m_password1Label.text);

        m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eModifyUserNameOK, Color.yellow);
        m_gameMgr.m_platform.CreateUserSucceed();
    }

    /// <summary>
    /// Any create failure is reported as the name already existing, with the profile panel restored
    /// through the hint stack.
    /// </summary>
    private void CreateUserFailed()
    {
        m_hintService.ShowBusy(false);
        m_hintService.AddStackGameObject(m_profilesPanel);
        m_hintService.ShowError(KLocalizeManager.EMsgID.eUserNameAlreadyExist);
        m_gameMgr.m_platform.CreateUserFailed();
    }

    /// <summary>
    /// Makes the named unit current and switches the factory list to the unit property view. It
    /// tells the scene to show the vehicle, warns if the user's rank is too low, offers purchase
    /// for units with lock type eNone, and rebinds every unit widget.
    /// </summary>
    private void OnInspectVehicle(string _vehicleName)
    {
        // Broadcasts "ShowVehicle" with the unit name before any checks, so the vehicle is shown
        // even when it is still locked by rank.
        KMsg1 msg = new KMsg1("ShowVehicle", _vehicleName);
        msg.Emit(-1, true);
           
        m_curDBUnit = m_dbUserInfo.GetUnitByName(_vehicleName);
        // Rank levels are compared as numbers, and the hint shows the localized name of the
        // required rank.
        if (m_dbUserInfo.GetRankLevel(m_dbUserInfo.m_rank) < m_curDBUnit.m_requireRankLevel)
        {
            string result = KLocalizeManager.GetLocalizeText("eUnlockUnitRequireRank");
            // The localized text holds the placeholder "%1", which is replaced with the unit name;
            // the rank name is appended after it.
            result = result.Replace("%1", m_curDBUnit.m_unitName);
            string requiredRank = m_dbUserInfo.GetRankLocalizeID(m_curDBUnit.m_requireRankLevel);
            m_hintService.ShowHUDHint(result + requiredRank, Color.yellow, 2.0f, false);
        }
        else if (m_curDBUnit.m_eLockType == KDBUnit.ELockType.eNone)
        {
            // Only an unlocked unit gets the purchase panel; a rank-locked unit skips this branch.
            KGameManager.GetGuiUnitPurchasePanel().BindUnit(m_curDBUnit);
            KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(true);
        }
        
        // Parameters are recomputed for the user's rank before the attribute and parameter panels
        // read them.
        m_curDBUnit.UpdateFinalParameter(m_dbUserInfo.GetRank(m_dbUserInfo.m_rank));
        m_guiUnitAttrPanel.OnBindUnit(m_curDBUnit);
        m_guiUnitParamPanel.ShowUnitParam(m_curDBUnit);
        
        KDBRank userRank = m_dbUserInfo.GetUserRank();
        m_guiCptSlotList.UpdateAllCptSlotUI(m_dbUserInfo, userRank, m_curDBUnit, KGameManager.GetGuiEquipmentPanel().m_mapGuiEquipment);
        m_guiAmmoList.UpdateUnitAmmoListUI(m_curDBUnit);
        // Equipment parameters are refreshed after the slot and ammo lists are rebuilt and before
        // the equipment bonus panel reads them.
        m_curDBUnit.UpdateEquipmentParameter();
        
        // Update equipment panel.
        KGameManager.GetGuiEquipmentPanel().m_guiUnitBonus.UpdateUnitBonus(m_curDBUnit);

        // The factory tab's active objects are hidden before the manager itself, and
        // OnBackToUnitGrp reverses both steps.
        m_uiFactoryTabMgr.m_curTab.ShowAllActiveGO(false);
        m_uiFactoryTabMgr.gameObject.SetActive(false);
        
        m_uiUnitPropertyTabMgr.gameObject.SetActive(true);
        // On first use no property tab is current, so the default tab is activated; afterwards the
        // last tab is shown again.
        if (m_uiUnitPropertyTabMgr.m_curTab == null)
        {
            m_uiUnitPropertyTabMgr.ActiveTab(m_defaultUnitPropertyTab);
        }
        else
        {
            m_uiUnitPropertyTabMgr.ShowCurTab(true);
        }

        m_hintService.ShowBusy(false);	
    }

    /// <summary>
    /// Returns from the unit property view to the factory list and hides the purchase widget,
    /// undoing OnInspectVehicle.
    /// </summary>
    private void OnBackToUnitGrp()
    {
        m_uiUnitPropertyTabMgr.gameObject.SetActive(false);
        m_uiUnitPropertyTabMgr.ShowCurTab(false);
        
        m_uiFactoryTabMgr.m_curTab.ShowAllActiveGO(true);
        m_uiFactoryTabMgr.gameObject.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
    }

    /// <summary>
    /// Opens equipment selection for one slot of m_curDBUnit. It hides the lobby panels, caches the
    /// widget of the technology already in the slot, and sets each equipment widget's state and
    /// tint. It also turns on the periodic refresh.
    /// </summary>
    private void OnOpenEquipmentPanel(int _slotID)
    {
        m_needUpdateEquipmentPanel = true;
        // Later mount and unmount requests and replies use this slot, so it is stored before
        // anything else.
        m_curSlot = _slotID;

        m_bottomPanel.SetActive(false);        
        KGameManager.GetGuiEquipmentPanel().gameObject.SetActive(true);
        m_topPanel.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
        
        // Query the put on tech.
        KDBTechnology curTech = m_curDBUnit.m_slots[_slotID];
        if (curTech != null)
        {
            // The cache is keyed by slot so OnPutOnComponent can unmark the old equipment when a
            // new one replaces it.
            m_guiCurPutOnEquip[_slotID] = KGameManager.GetGuiEquipmentPanel().m_mapGuiEquipment[curTech.m_techName];
        }
        
        // Each widget gets one of five states: not usable by this unit (dimmed); owned and free
        // (mount button); owned and in this slot (unmount button); owned but in another slot
        // (label); not owned (require label, dimmed). GetPutOnSlotID returns -1 for owned
        // equipment not put on any slot.
        for (int i = 0; i != KGameManager.GetGuiEquipmentPanel().m_guiEquipments.Length; ++i)
        {
            bool isReady = true;
            KGuiEquipment equip = KGameManager.GetGuiEquipmentPanel().m_guiEquipments[i];
            KDBTechnology dbTech = m_dbUserInfo.GetTechnology(equip.m_equipName);
            if (dbTech.CanMatchUnit(m_curDBUnit.m_unitID) == false)
            {
                // Show can't match unit label.
                equip.ShowNotMatchUnitLabel();
                isReady = false;
            }
            else if (m_curDBUnit.HasEquipment(equip.m_equipName))
            {
                int putOnIndex = m_curDBUnit.GetPutOnSlotID(equip.m_equipName);
                if (putOnIndex == -1)
                {
                    // Show mount btn.
                    equip.ShowMountBotton();
                }
                else if (putOnIndex == _slotID)
                {
                    // Show take off btn.
                    equip.ShowUnmountBotton();
                }
                else
                {
                    // Show other place mount.
                    equip.ShowOtherMountLabel();
                }
            }
            else
            {
                // Show require label.
                equip.ShowRequireLabel();
                isReady = false;
            }

            if (isReady)
            {
                equip.m_equipIcon.color = Color.white;
            }
            else
            {
                // Widgets that cannot be used are tinted dark grey at full opacity; usable ones
                // are drawn in white.
                equip.m_equipIcon.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            }
        }
        
        // Update unit bonus.
        KGameManager.GetGuiEquipmentPanel().m_guiUnitBonus.m_unitIcon.spriteName = m_curDBUnit.m_unitName;
        KGameManager.GetGuiEquipmentPanel().m_guiUnitBonus.m_unitNameLabel.text = m_curDBUnit.m_unitName;
    }
        
    /// <summary>
    /// Reapplies the state and tint rules of OnOpenEquipmentPanel using the stored m_curSlot;
    /// Update calls it each timer tick while the panel needs refreshing.
    /// </summary>
    private void UpdateEquipmentPanel()
    {
        for (int i = 0; i != KGameManager.GetGuiEquipmentPanel().m_guiEquipments.Length; ++i)
        {
            bool isReady = true;
            KGuiEquipment equip = KGameManager.GetGuiEquipmentPanel().m_guiEquipments[i];
            KDBTechnology dbTech = m_dbUserInfo.GetTechnology(equip.m_equipName);
            if (dbTech.CanMatchUnit(m_curDBUnit.m_unitID) == false)
            {
                // Show can't match unit label.
                equip.ShowNotMatchUnitLabel();
                isReady = false;
            }
            else if (m_curDBUnit.HasEquipment(equip.m_equipName))
            {
                int putOnIndex = m_curDBUnit.GetPutOnSlotID(equip.m_equipName);
                if (putOnIndex == -1)
                {
                    // Show mount btn.
                    equip.ShowMountBotton();
                }
                else if (putOnIndex == m_curSlot)
                {
                    // Show take off btn.
                    equip.ShowUnmountBotton();
                }
                else
                {
                    // Show other place mount.
                    equip.ShowOtherMountLabel();
                }
            }
            else
            {
                // Show require label.
                equip.ShowRequireLabel();
                isReady = false;
            }

            if (isReady)
            {
                equip.m_equipIcon.color = Color.white;
            }
            else
            {
                equip.m_equipIcon.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Closes equipment selection, stops the periodic refresh, restores the lobby panels, and
    /// recomputes the current unit's parameters so the parameter panel shows the new equipment.
    /// </summary>
    public void OnCloseEquipmentPanel()
    {
        m_needUpdateEquipmentPanel = false;
        KGameManager.SetGuiEquipmentPanel(false);

        m_bottomPanel.SetActive(true);
        m_topPanel.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        
        // Update unit param panel.
        m_curDBUnit.UpdateFinalParameter(m_dbUserInfo.GetRank(m_dbUserInfo.m_rank));
        // Parameters are recalculated from the rank just before display so equipment changes made
        // in the panel are included.
        m_guiUnitParamPanel.ShowUnitParam(m_curDBUnit);        
    }
    
    /// <summary>
    /// Sends a request to mount a technology in the current slot. The static m_isSendingRequest
    /// flag blocks a second mount or unmount until OnPutOnComponent or OnTakeOffComponent clears
    /// it. The technology is kept in m_curDBTech for that reply.
    /// </summary>
    private void OnMountComponent(string _cptName)
    {
        // The request flag is static on KDBUserInfo and BeginState clears it on entry.
        if (KDBUserInfo.m_isSendingRequest)
        {
            return;
        }
        
        KDBUserInfo.m_isSendingRequest = true;

        m_curDBTech = m_dbUserInfo.GetTechnology(_cptName);
        GameClient.NetworkHelper.ClothingSkill(m_curDBUnit.m_unitID, m_curDBTech.m_techID, m_curSlot);
        
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        
        // The periodic refresh pauses so widgets are not redrawn from a unit model that has not
        // yet changed.
        m_needUpdateEquipmentPanel = false;
    }

    /// <summary>
    /// Applies a confirmed mount. Any equipment cached for the slot is unmarked and taken off the
    /// unit first. The new widget is then cached and marked, the slot widget and bonus are updated,
    /// the technology is put on the unit, and the refresh resumes after a fresh timer interval.
    /// </summary>
    private void OnPutOnComponent()
    {
        KDBUserInfo.m_isSendingRequest = false;

        // Hide "ON" mark of last equipment.
        if (m_guiCurPutOnEquip[m_curSlot] != null)
        {
            // Update last tech info.
            m_guiCurPutOnEquip[m_curSlot].ShowMountBotton();
            
            // Taking the old technology off before PutOnEquipment keeps the unit from holding two
            // technologies in the same slot.
            m_curDBUnit.TakeOffEquipment(m_guiCurPutOnEquip[m_curSlot].m_equipName, m_curSlot);
        }
        
        // Update equipment panel.
        m_guiCurPutOnEquip[m_curSlot] = KGameManager.GetGuiEquipmentPanel().GetGuiEquipment(m_curDBTech.m_techName);
        m_guiCurPutOnEquip[m_curSlot].m_okSprite.SetActive(true);
        
        // Update cpt slot panel.
        m_guiCptSlotList.UpdateCptSlotUI(m_curSlot, m_guiCurPutOnEquip[m_curSlot]);

        // The unit model changes only after the server reply, so a failed request leaves it as it
        // was.
        m_curDBUnit.PutOnEquipment(m_curDBTech.m_techName, m_curSlot);
        KGameManager.GetGuiEquipmentPanel().m_guiUnitBonus.UpdateUnitBonus(m_curDBUnit);
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_updateTimer.Reset();
        // Resetting the timer before re-enabling the refresh delays the first redraw by one full
        // interval.
        m_needUpdateEquipmentPanel = true;
    }

    /// <summary>
    /// Sends a request to unmount a technology from the current slot, with the same static request
    /// guard, busy indicator and refresh pause as OnMountComponent.
    /// </summary>
    private void OnUnmountComponent(string _cptName)
    {
        if (KDBUserInfo.m_isSendingRequest)
        {
            return;
        }


        KDBUserInfo.m_isSendingRequest = true;
        
        m_curDBTech = m_dbUserInfo.GetTechnology(_cptName);
        GameClient.NetworkHelper.NOClothingSkill(m_curDBUnit.m_unitID, m_curDBTech.m_techID, m_curSlot);        

        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        
        m_needUpdateEquipmentPanel = false;
    }

    /// <summary>
    /// Applies a confirmed unmount. It removes the mark from the cached widget, clears the slot
    /// cache and the slot widget, takes the technology off the unit and updates the bonus, then
    /// resumes the refresh.
    /// </summary>
    private void OnTakeOffComponent()
    {
        KDBUserInfo.m_isSendingRequest = false;

        // Hide "ON" mark of last equipment.
        if (m_guiCurPutOnEquip[m_curSlot] != null)
        {
            m_guiCurPutOnEquip[m_curSlot].m_okSprite.SetActive(false);
        }

        // The cache is cleared so the next mount in this slot finds nothing to take off.
        m_guiCurPutOnEquip[m_curSlot] = null;
        
        // Update cpt slot panel.
        m_guiCptSlotList.ResetCptSlotUI(m_curSlot);
        
        // Update unit info.
        m_curDBUnit.TakeOffEquipment(m_curDBTech.m_techName, m_curSlot);
        KGameManager.GetGuiEquipmentPanel().m_guiUnitBonus.UpdateUnitBonus(m_curDBUnit);
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_updateTimer.Reset();
        m_needUpdateEquipmentPanel = true;
    }
    
    /// <summary>
    /// Hides the five lobby parts the store covers. OnCloseStorePanel shows the same five again.
    /// </summary>
    private void PrepareForOpenStorePanel()
    {
        m_topPanel.SetActive(false);
        m_bottomPanel.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
    }
    
    /// <summary>
    /// Each store opener returns early while m_ui is inactive. They differ only in which
    /// InitGuiStore variant picks the starting page.
    /// </summary>
    private void OnOpenStorePanel()
    {
        if(!m_ui.activeSelf)
        {
            return;
        }
        
        PrepareForOpenStorePanel();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel().InitGuiStore();
    }
	
    /// <summary>
    /// Opens the store on the ore page, with the same m_ui guard.
    /// </summary>
    private void OnOpenStorePanelWithOre()
    {
        if(!m_ui.activeSelf)
        {
            return;
        }
        
        PrepareForOpenStorePanel();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel().InitGuiStoreWithOre();
    }
    
    /// <summary>
    /// Opens the store on the special card page; ConfirmBuySpCard calls it when the user has no
    /// free plays and no cards.
    /// </summary>
    private void OnOpenStorePanelWithSpCard()
    {        
        if(!m_ui.activeSelf)
        {
            return;
        }
        
        PrepareForOpenStorePanel();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel().InitGuiStoreWithSpCard();
    }

    public void OpenStoreWithGoldPage()
    {
        if(!m_ui.activeSelf)
        {
            return;
        }
        
        PrepareForOpenStorePanel();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel().InitGuiStoreWithGoldPage();
    }
    
    /// <summary>
    /// Opens the store at a named ammo, but refuses with a red hint while the combat state is in
    /// offline mode.
    /// </summary>
    private void OnOpenStorePanelWithAmmoName(string _ammoName)
    {
        if(!m_ui.activeSelf)
        {
            return;
        }
       
        // The offline check comes after the m_ui guard, so the hint appears only while m_ui is
        // active.
        if (m_gameMgr.m_combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
        {
            m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }
                 
        PrepareForOpenStorePanel();
        KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
        KGameManager.GetGuiStorePanel().InitGuiStore(_ammoName);
    }

    /// <summary>
    /// Hides the store and restores the five panels PrepareForOpenStorePanel hid, with the same
    /// m_ui guard.
    /// </summary>
    private void OnCloseStorePanel()
    {        
        if(!m_ui.activeSelf)
        {
            return;
        }
        
        // Hide store panel.
        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);

        // Show unit display panel.
        m_bottomPanel.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        m_topPanel.SetActive(true);
    }

    /// <summary>
    /// The enabled guard keeps the lobby from reshaping its panels when the settings message
    /// arrives while another state is active.
    /// </summary>
    private void OnOpenSettingPanel()
    {		
        if (!this.enabled)
        {
            return;
        }
		
        m_topPanel.SetActive(false);
        KGameManager.GetGuiPlayerSetting().ShowUI();
        m_bottomPanel.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
    }

    private void OnCloseSettingPanel()
    {		
        if (!this.enabled)
        {
            return;
        }
		
        KGameManager.GetGuiPlayerSetting().HideUI();
        m_bottomPanel.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        m_topPanel.SetActive(true);
    }

    /// <summary>
    /// The relation panel covers only the left panel.
    /// </summary>
    private void OnOpenRelationPanel()
    {
        KGameManager.GetGuiRelationPanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(false);
    }

    /// <summary>
    /// Closing also resets the personal chat counters through ResetPersonChatInfo.
    /// </summary>
    private void OnCloseRelationPanel()
    {
        KGameManager.GetGuiRelationPanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(true);

        // Reset.
        m_dbUserInfo.ResetPersonChatInfo();
    }

    /// <summary>
    /// World chat covers only the left panel.
    /// </summary>
    private void OnOpenWorldChatPanel()
    {
        KGameManager.GetGuiWorldChatPanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(false);
    }

    /// <summary>
    /// Closing resets the new world chat count through ResetNewWorldChatNum.
    /// </summary>
    private void OnCloseWorldChatPanel()
    {
        KGameManager.GetGuiWorldChatPanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(true);
        m_dbUserInfo.ResetNewWorldChatNum();
    }	
	
    /// <summary>
    /// The task panel covers only the left panel.
    /// </summary>
    private void OnOpenTaskPanel()
    {
        KGameManager.GetGuiTaskPanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(false);
    }

    private void OnCloseTaskPanel()
    {
        KGameManager.GetGuiTaskPanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(true);
    }
	
    /// <summary>
    /// Opens the profile editor. A user with a name sees it locked and greyed with the modify
    /// button shown; a user without one gets an empty, editable field. The head icon grid is
    /// preselected from m_headIconIdx.
    /// </summary>
    private void OnOpenProfilesPanel()
    {
        m_profilesPanel.SetActive(true);
        m_bottomPanel.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
        m_guiHUDBtn.SetActive(false);
		
        // The platform is notified before the fields are filled.
        m_gameMgr.m_platform.OnOpenProfilePanel();
		
        // Use in-game name only.
        if (m_dbUserInfo.m_hasName)
        {
            // A named user must press the modify button, which costs 50 gold, before the name can
            // be edited.
            m_uiInput.enabled = false;
            m_renameLabel.text = m_dbUserInfo.m_userName;					
            m_renameLabel.color = Color.grey;
            m_btnModifyAccount.SetActive(true);					
			m_modifyAccountFlag.SetActive(false);
        }
        else
        {
            m_uiInput.enabled = true;
            m_renameLabel.text = string.Empty;			
            m_renameLabel.color = Color.white;              
            m_btnModifyAccount.SetActive(false);
        }

		m_profileHeadIconSprite.spriteName = "headIcon" + m_dbUserInfo.m_headIconIdx.ToString();
		m_selectHeadIcon.spriteName = "headIcon" + m_dbUserInfo.m_headIconIdx.ToString();		
		m_curSelectHeadIconIdx = m_dbUserInfo.m_headIconIdx;
		for (int i = 0; i != m_guiIconItemGrp.Length; ++i)
		{
			// Head icon indices start at 1 while the grid starts at 0. Example: m_headIconIdx 3
			// gives the "unitBK3" background to m_guiIconItemGrp[2] and "unitBK1" to all others.
			if (i == m_dbUserInfo.m_headIconIdx - 1)
			{
				m_guiIconItemGrp[i].m_iconBK.spriteName = "unitBK3";
			}
			else
			{
				m_guiIconItemGrp[i].m_iconBK.spriteName = "unitBK1";
			}
		}
    }

    /// <summary>
    /// Closes the profile editor and restores the lobby panels and HUD button that
    /// OnOpenProfilesPanel hid.
    /// </summary>
    private void OnCloseProfilesPanel()
    {
        m_profilesPanel.SetActive(false);
        m_bottomPanel.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        m_guiHUDBtn.SetActive(true);
    }
	
	/// <summary>
	/// Moves the highlight from the previous choice to the new one and updates the preview sprite.
	/// Selecting the current icon again does nothing.
	/// </summary>
	private void OnSelectHeadIcon(int _selectIdx)
	{
		if (m_curSelectHeadIconIdx == _selectIdx)
		{
			return;
		}
		
		// Both indices are 1-based, so each is reduced by one to address the grid.
		m_guiIconItemGrp[m_curSelectHeadIconIdx - 1].m_iconBK.spriteName = "unitBK1";
		m_guiIconItemGrp[_selectIdx - 1].m_iconBK.spriteName = "unitBK3";
		
		m_curSelectHeadIconIdx = _selectIdx;
		m_selectHeadIcon.spriteName = "headIcon" + _selectIdx.ToString();
		
	}
	
	/// <summary>
	/// Sends a change request only when the chosen icon differs from the stored one; otherwise
	/// nothing happens and no busy indicator appears.
	/// </summary>
	private void OnChangeHeadIcon()
	{
		if (m_curSelectHeadIconIdx != m_dbUserInfo.m_headIconIdx)
		{
            GameClient.NetworkHelper.ModifyImage(m_curSelectHeadIconIdx.ToString());
			m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}
	
    /// <summary>
    /// On success it copies the chosen icon into m_dbUserInfo and both head sprites. On failure the
    /// stored icon stays as it was and an error appears.
    /// </summary>
    private void OnChangeHeadIconInvoke(bool _isOK)
    {
        m_hintService.ShowBusy(false);
        if(_isOK)
        {
            m_dbUserInfo.m_headIconIdx = m_curSelectHeadIconIdx;
            m_headIconSprite.spriteName = "headIcon" + m_curSelectHeadIconIdx.ToString();
            m_profileHeadIconSprite.spriteName = "headIcon" + m_curSelectHeadIconIdx.ToString();
        }
        else
        {
            m_hintService.ShowError("change head icon  -- failed");
        }
    }
    
    /// <summary>
    /// Copies the stored ore and gold into the header labels when the "UpdateResource" message
    /// arrives.
    /// </summary>
    private void UpdateResource()
    {
        // Update ore & gold.
        m_oreLabel.text = m_dbUserInfo.m_ore.EncryptVar.ToString();
        m_goldLabel.text = m_dbUserInfo.m_gold.EncryptVar.ToString();        
    }

    /// <summary>
    /// Raises the user one rank when the reply reports an upgrade. It refreshes the rank label,
    /// icon, experience bar and ore label, prepares the promotion panel, and asks Update to show
    /// it. A false argument, or a user already at the top rank, changes nothing.
    /// </summary>
    private void UpgradeRank(bool _isUpgrade)
    {
		if (_isUpgrade == false)
		{
			return;
		}

        // The rank is advanced by name to the next rank, so one call moves up exactly one rank.
        KDBRank userNextRank = m_dbUserInfo.GetUserNextRank();
        if (userNextRank != null)
        {
            m_dbUserInfo.m_rank = userNextRank.m_rankName;
            m_rankLabel.text = KLocalizeManager.GetLocalizeText("eRank_" + m_dbUserInfo.m_rank);
            m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID((KPlayerInfo)null);

            KDBRank currentRank = m_dbUserInfo.GetUserRank();
            KDBRank nextRank = m_dbUserInfo.GetUserNextRank();
            m_expCurrentLabel.text = m_dbUserInfo.m_exp.ToString();
            // Same band calculation as UpdateExpUI, done after m_rank changes so it measures
            // against the new rank.
            if (nextRank != null)
            {
                m_expRequireLabel.text = nextRank.m_requireExp.ToString();
                int currentExp = m_dbUserInfo.m_exp - currentRank.m_requireExp;
                int nextRankExp = nextRank.m_requireExp - currentRank.m_requireExp;
                m_expSlider.sliderValue = (float)currentExp / (float)nextRankExp;
            }
            else
            {
                m_expRequireLabel.text = currentRank.m_requireExp.ToString();
                m_expSlider.sliderValue = 1.0f;
            }

            m_oreLabel.text = m_dbUserInfo.m_ore.EncryptVar.ToString();
			m_guiPromotion.OnUpdatePromotion(userNextRank, true);
			// The promotion screen opens from Update on the next frame rather than here.
			m_needShowUpgradeRankUI = true;
        }
    }
	
	/// <summary>
	/// Opens the promotion panel over a hidden lobby and clears the request flag so it opens once
	/// per upgrade.
	/// </summary>
	private void ShowUpgradeRankUI()
	{
		m_guiPromotion.gameObject.SetActive(true);
        m_bottomPanel.SetActive(false);
        m_guiHUDBtn.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
        m_topPanel.SetActive(false);
		m_needShowUpgradeRankUI = false;		
	}
	
	/// <summary>
	/// Closes the promotion panel and restores every lobby part ShowUpgradeRankUI hid.
	/// </summary>
	private void HideUpgradeRankUI()
	{
		m_guiPromotion.gameObject.SetActive(false);
		m_bottomPanel.SetActive(true);
        m_guiHUDBtn.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        m_topPanel.SetActive(true);
	}
	
    /// <summary>
    /// Forwards scene-loaded events to the construct state while this state is enabled, which
    /// covers the construction scene loaded by OnEnterConstruction.
    /// </summary>
    protected override void OnTargetSceneLoaded()
    {
        if (!this.enabled)
        {
            return;
        }
        
        m_gameMgr.m_constructState.OnSceneLoaded();
    }
    
    /// <summary>
    /// Shows the combat mode chooser with the bottom panel, HUD, purchase panel and side panels
    /// hidden; OnCloseCombatModePanel reverses each step.
    /// </summary>
    public void OnOpenCombatModePanel()
    {
        m_combatModePanel.SetActive(true);
        m_bottomPanel.SetActive(false);
        m_uiHUD.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
    }

    private void OnCloseCombatModePanel()
    {
        m_combatModePanel.SetActive(false);
        m_bottomPanel.SetActive(true);
        m_uiHUD.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
    }

    /// <summary>
    /// Single player starts with a server query for free plays; GetSingleInvoke receives the reply.
    /// </summary>
    private void OnOpenSinglePlayerPanel()
    {
        GameClient.NetworkHelper.GetSingle();
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }
    
    /// <summary>
    /// Stores the free play count and asks the user to continue. Free plays come first, then
    /// special cards, and with neither it offers to buy cards. Example: 0 free plays and 2 cards
    /// shows the card question with 2. A failed query only writes a log line.
    /// </summary>
    private void GetSingleInvoke(int _freeCnt, bool _isOK)
    {
        m_hintService.ShowBusy(false);
        if(_isOK)
        {
            m_dbUserInfo.m_freeSpNum = _freeCnt;
            m_hintService.AddStackGameObject(m_combatModePanel);
            m_hintService.m_callBackGO = this.gameObject;
			
			// Callbacks are given by method name, and both confirm questions lead to
			// ConfirmOpenSinglePlayerPanel.
			if (m_dbUserInfo.m_freeSpNum > 0)
            {
                string question = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_QuestSpCombat1) + m_dbUserInfo.m_freeSpNum.ToString() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_QuestSpCombat2);
                m_hintService.m_yesCallBack = "ConfirmOpenSinglePlayerPanel";
                m_hintService.m_noCallBack = "CancelOpenSinglePlayerPanel";
                m_hintService.ShowQuestion(question);
            }
            else if (m_dbUserInfo.m_spCardNum > 0)
            {
                // Special cards are offered only when no free plays remain.
                string question = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_QuestUseSpCard1) + m_dbUserInfo.m_spCardNum.ToString() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_QuestUseSpCard2);
                m_hintService.m_yesCallBack = "ConfirmOpenSinglePlayerPanel";
                m_hintService.m_noCallBack = "CancelOpenSinglePlayerPanel";
                m_hintService.ShowQuestion(question);
            }
            else
            {
                // With no free plays and no cards, "yes" leads to the store through
                // ConfirmBuySpCard.
                m_hintService.m_yesCallBack = "ConfirmBuySpCard";
                m_hintService.m_noCallBack = "CancelOpenSinglePlayerPanel";
                m_hintService.ShowQuestion(KLocalizeManager.EMsgID.eDesc_QuestNotEnoughSpCard);
            }
        }
        else
        {
            Debug.Log("CheckSingleInvoke() - failed");
        }
    }
    
    /// <summary>
    /// Replaces the combat mode chooser with the single player panel and selects the default map
    /// tab on first use.
    /// </summary>
    private void ConfirmOpenSinglePlayerPanel()
    {        
        m_combatModePanel.SetActive(false);
        m_guiSinglePlayerPanel.gameObject.SetActive(true);
        
        if (m_mapListTabMgr.m_curTab == null)
        {
            m_mapListTabMgr.ActiveTab(m_defaultMapTab);
        }
    }

    /// <summary>
    /// Closes the combat mode chooser before opening the store on the special card page, so the
    /// store's guard and panel hiding start from the normal lobby layout.
    /// </summary>
    private void ConfirmBuySpCard()
    {
		OnCloseCombatModePanel();
		OnOpenStorePanelWithSpCard();
    }
    
    private void CancelOpenSinglePlayerPanel()
    {
        // Do nothing.
    }

    private void OnCloseSinglePlayerPanel()
    {
        m_guiSinglePlayerPanel.gameObject.SetActive(false);
        m_combatModePanel.SetActive(true);
    }

    /// <summary>
    /// Starts a single player battle on the selected map. It sets the play mode, closes both mode
    /// panels, connects, starts the async scene load, and marks the load as pending so a disconnect
    /// can cancel it.
    /// </summary>
    private void OnStartSinglePlayerBattle()
    {
        m_gameMgr.m_combatState.m_ePlayMode = KCombatState.EPlayMode.eSinglePlayerMode;
        OnCloseSinglePlayerPanel();
        OnCloseCombatModePanel();
        GameClient.Network.PVEConnect();
        
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
        // The map's m_mapID is used as the scene name, and the index must lie inside m_mapList.
        Application.LoadLevelAsync(m_mapList[m_selectSinglePlayerMapIdx].m_mapID);
        m_onLoadingCombatScene = true;
        m_shouldTerminateLoadingCombatScene = false;
    }

    /// <summary>
    /// Runs when the combat scene reports itself. It switches to the combat state unless this state
    /// is disabled or a disconnect has cancelled the load.
    /// </summary>
    private void OnLoadedCombatScene()
    {
        if (!this.enabled)
        {
            return;
        }
        
        // A cancelled load leaves the busy indicator and state as the disconnect handler set them.
        if (m_shouldTerminateLoadingCombatScene)
        {
            return;
        }
         
        Debug.Log("OnLoadedCombatScene");     
        m_hintService.ShowBusy(false);
        m_gameMgr.ChangeGameState(KGameState.EGameState.eCombatState);
        m_onLoadingCombatScene = false;
    }

    /// <summary>
    /// Hides the side panels and fetches leaderboard data only once; later opens show the
    /// downloaded data right away.
    /// </summary>
    private void OnOpenLeaderboardPanel()
    {
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);

        // m_downLoadLeaderboard is set in OnFindRankInfoInvoke, so only the first open sends
        // FindRankInfo.
        if(!m_dbUserInfo.m_downLoadLeaderboard)
        {
            GameClient.NetworkHelper.FindRankInfo();
            m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        }
        else
        {
            OnFindRankInfoInvoke(true);
        }
    }

    /// <summary>
    /// Called with the server reply and also directly with true from OnOpenLeaderboardPanel. Either
    /// way it marks the data as downloaded, hides the busy indicator and shows the panel.
    /// </summary>
    private void OnFindRankInfoInvoke(bool _isOK)
    {
        m_dbUserInfo.m_downLoadLeaderboard = true;
        m_hintService.ShowBusy(false);
        KGameManager.GetGuiLeaderboardPanel().ShowLeaderboardPanel();
        KGameManager.SetGuiLeaderboardPanel(true);
    }

    private void OnCloseLeaderboardPanel()
    {
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        KGameManager.GetGuiLeaderboardPanel().HideLeaderboardPanel();
    }

    /// <summary>
    /// Fetches system messages only when new mail is counted; otherwise it opens the mail panel at
    /// once through the same completion handler.
    /// </summary>
    private void OnOpenMessagePanel()
    {
        if (m_dbUserInfo.m_newMailNum != 0)
        {
            GameClient.NetworkHelper.ReadSystemMessage();
            m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        }
        else
        {
            OnReadSystemMessageDone(true);
        }
    }

    /// <summary>
    /// On success it shows the mail panel over hidden side panels and clears the new mail count; on
    /// failure it shows an error and leaves the lobby as it was.
    /// </summary>
    private void OnReadSystemMessageDone(bool _isOK)
    {
        m_hintService.ShowBusy(false);

        if (_isOK)
        {
            m_leftPanel.SetActive(false);
            m_rightPanel.SetActive(false);

            KGameManager.GetGuiMailPanel().gameObject.SetActive(true);
            KGameManager.GetGuiMailPanel().UpdateUI(0);
            // Clearing the count makes the next open skip the server request.
            m_dbUserInfo.m_newMailNum = 0;
        }
        else
        {
            m_hintService.ShowError(KLocalizeManager.EMsgID.eReadSystemMessageError);
        }
    }

    /// <summary>
    /// Restores the side panels, hides mail, and refreshes the unread hint, since messages read in
    /// the panel change the count.
    /// </summary>
    private void OnCloseMessagePanel()
    {
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        KGameManager.GetGuiMailPanel().gameObject.SetActive(false);
        m_mailNumHint.ShowMsgHint(m_dbUserInfo.GetUnReadMailNum());
    }
    
    /// <summary>
    /// Registers the top panel and the five parts EnableOrginalUI toggles with the hint service
    /// stack.
    /// </summary>
    private void AddStackOrginalUI()
    {
        m_hintService.AddStackGameObject(m_topPanel);
        m_hintService.AddStackGameObject(m_bottomPanel);
        m_hintService.AddStackGameObject(m_guiHUDBtn);
        m_hintService.AddStackGameObject(m_leftPanel);
        m_hintService.AddStackGameObject(m_rightPanel);
        m_hintService.AddStackGameObject(KGameManager.GetGuiUnitPurchasePanel().gameObject);
	}

    /// <summary>
    /// Shows or hides the bottom panel, HUD button, purchase panel and both side panels together;
    /// the top panel is not included, so callers set it themselves.
    /// </summary>
    private void EnableOrginalUI(bool _enable)
    {
        m_bottomPanel.SetActive(_enable);
        m_guiHUDBtn.SetActive(_enable);        
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(_enable);
        m_leftPanel.SetActive(_enable);
        m_rightPanel.SetActive(_enable);
    }

    /// <summary>
    /// Opens help over the hidden lobby, guarded like the store by m_ui being active.
    /// </summary>
    private void OnOpenHelpPanel()
    {
        if (!m_ui.activeSelf)
        {
            return;
        }
        
        KGameManager.GetGuiHelpPanel().gameObject.SetActive(true);
        m_topPanel.SetActive(false);
        EnableOrginalUI(false);
    }

    private void OnCloseHelpPanel()
    {
        if (!m_ui.activeSelf)
        {
            return;
        }

        // The bottom tab is reset on close, as is done when the lottery closes.
        m_bottomTabMgr.ResetTab();
        KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);
        m_topPanel.SetActive(true);
        EnableOrginalUI(true);
    }

    /// <summary>
    /// Logs out on the platform, clears tutorial panels, sets m_isLogOut so the coming disconnect
    /// shows no error, closes settings, then disconnects. The current thread then sleeps 500 ms
    /// before NetworkHelper is closed.
    /// </summary>
    private void LoginOut()
    {
        m_gameMgr.m_platform.Logout();
		KGameManager.ClearTutorialPanel();
        // The flag must be set before Disconnect, because OnDisconnectedFromNetwork reads it when
        // the drop is handled.
        m_isLogOut = true;
        OnCloseSettingPanel();
        GameClient.Network.Disconnect();
        // Thread.Sleep blocks the calling thread for the full 500 ms before the helper is closed.
        System.Threading.Thread.Sleep(500);
        GameClient.NetworkHelper.Close();
    }
    
    /// <summary>
    /// Resets and shows the lottery over the hidden lobby. m_freeLotteryFlag equal to 1 picks the
    /// free-per-day text for the reset button; any other value picks the play-again text.
    /// </summary>
    private void OnOpenLotteryPanel()
    {
        KGameManager.GetGuiLotteryPanel().Reset();
        KGameManager.GetGuiLotteryPanel().gameObject.SetActive(true);
        if (m_dbUserInfo.m_freeLotteryFlag == 1)
        {
            KGameManager.GetGuiLotteryPanel().m_resetBtnDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_GainFreeLotteryPerDay);
        }
        else
        {
            KGameManager.GetGuiLotteryPanel().m_resetBtnDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_LotteryAgain);
        }        
        EnableOrginalUI(false);
    }

    private void OnCloseLotteryPanel()
    {
    	m_bottomTabMgr.ResetTab();    
        KGameManager.GetGuiLotteryPanel().gameObject.SetActive(false);
        EnableOrginalUI(true);
    }
	
    /// <summary>
    /// Hides the purchase widget only while the lobby is the active game state, so the message has
    /// no effect during other states.
    /// </summary>
    private void OnCloseUnitPurchasePanel()
    {		
        if (m_gameMgr.m_actGameState == m_gameMgr.m_entryState)
        {
            KGameManager.GetGuiUnitPurchasePanel().m_uiGO.SetActive(false);
        }            
    }	
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so with 4 maps the result is 0 to
	/// 3.
	/// </summary>
	public void RandomSelectMultiplayerMap()
	{
		m_selectMultiPlayerMapIdx = UnityEngine.Random.Range(0, m_mapList.Length);
	}
	
	/// <summary>
	/// Writes the selected map's texture, localized name and game mode to the multiplayer panel or
	/// to the friend panel, depending on the play mode; any other mode changes nothing.
	/// </summary>
	public void UpdateMultiPlayerMapUI(KCombatState.EPlayMode _ePlayMode)
	{
		switch(_ePlayMode)
		{
		case KCombatState.EPlayMode.eMultiPlayerMode:
            KGameManager.GetGuiMultiPlayerPanel().m_mapTex.mainTexture = m_mapList[m_selectMultiPlayerMapIdx].m_mapTex;
            KGameManager.GetGuiMultiPlayerPanel().m_mapNameLabel.text = KLocalizeManager.GetLocalizeText("eMap_" + m_mapList[m_selectMultiPlayerMapIdx].m_mapName);
            KGameManager.GetGuiMultiPlayerPanel().m_gameModeLabel.text = KLocalizeManager.GetLocalizeText("eGameMode_" + m_gameModeList[m_selGameModeIdx]);
			break;
			
		case KCombatState.EPlayMode.eFriendAgainstMode:
		case KCombatState.EPlayMode.eFriendCooperationMode:
		case KCombatState.EPlayMode.eFriendChallengeMode:
            KGameManager.GetGuiFriendCombatPanel().m_roomMapTex.mainTexture = m_mapList[m_selectMultiPlayerMapIdx].m_mapTex;
            KGameManager.GetGuiFriendCombatPanel().m_roomMapNameLabel.text = KLocalizeManager.GetLocalizeText("eMap_" + m_mapList[m_selectMultiPlayerMapIdx].m_mapName);
            KGameManager.GetGuiFriendCombatPanel().m_roomGameModeLabel.text = KLocalizeManager.GetLocalizeText("eGameMode_" + m_gameModeList[m_selGameModeIdx]);
			break;
		}
	}
	
	public KMapItem GetSelectMultiPlayerMap()
	{
		return m_mapList[m_selectMultiPlayerMapIdx];
	}
	
	/// <summary>
	/// Credits one confirmed starting grant per successful reply. The first pending flag in the
	/// order gold 1, gold 2, ore decides what is credited and which user state is recorded. A
	/// failed reply leaves all flags set.
	/// </summary>
	public void AddOreOrCoinsInvoke(bool _isOK)
    {
        if (!_isOK)
        {
            return;
        }

        // The else-if chain means a reply never clears more than one flag.
        if (m_isGiveGold1)
        {
            Debug.Log("give gold 1: " + m_giveGold1.ToString());
            m_dbUserInfo.ModifyGold(m_giveGold1);
            m_dbUserInfo.SetState(KDBUserInfo.EUserState.eGiveGold1);
            m_isGiveGold1 = false;
        }
        else if (m_isGiveGold2)
        {
            Debug.Log("give gold 2: " + m_giveGold2.ToString());
            m_dbUserInfo.ModifyGold(m_giveGold2);
            m_dbUserInfo.SetState(KDBUserInfo.EUserState.eGiveGold2);
            m_isGiveGold2 = false;
        }
        else if (m_isGiveOre)
        {
            Debug.Log("give ore : " + m_giveOre.ToString());
            m_dbUserInfo.ModifyOre(m_giveOre);
            m_dbUserInfo.SetState(KDBUserInfo.EUserState.eGiveOre);
            m_isGiveOre = false;
        }
    }
	
    /// <summary>
    /// Initializes the relation panel after a successful login.
    /// </summary>
    private void OnLoginSucceed(DBResponseMessage _responseMsg)
    {
        KGameManager.GetGuiRelationPanel().InitRelationPanel();
    }
    
	/// <summary>
	/// Starts the friend combat flow by subscribing to the master server. Off PC, the arena must be
	/// active; otherwise it shows a hint and sends nothing. SubscribeMasterInvoke opens the panel
	/// when the reply arrives.
	/// </summary>
	private void OnOpenFriendCombatPanel()
	{
        // Only non-PC platforms check m_isActiveArena.
        if (m_gameMgr.m_platform.m_ePlatform != KPlatform.EPlatform.ePC
            && m_dbUserInfo.m_isActiveArena == false)
        {
            m_hintService.ShowHUDHint("eWaitForEnableArenaMode", Color.yellow, 3.0f, true);
            return;
        }
        
		m_eRoomInfo = ERoomInfo.eFC_Room;
		
		GameClient.NetworkHelper.SubscribeMaster();
		m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}
    
    /// <summary>
    /// Builds the room list and shows the friend combat panel in place of the mode chooser and top
    /// panel, once the master subscription is confirmed.
    /// </summary>
    private void SubscribeMasterInvoke()
    {
        m_hintService.ShowBusy(false);
        
        KGameManager.GetGuiFriendCombatPanel().InitRoomList();
		KGameManager.GetGuiFriendCombatPanel().gameObject.SetActive(true);
		m_combatModePanel.SetActive(false);
		m_topPanel.SetActive(false);
    }
	
	/// <summary>
	/// Closes the friend panel, brings back the mode chooser and top panel, and unsubscribes from
	/// the master server that OnOpenFriendCombatPanel subscribed to.
	/// </summary>
	private void OnCloseFriendCombatPanel()
	{
		KGameManager.SetGuiFriendCombatPanel(false);
		m_combatModePanel.SetActive(true);
		m_topPanel.SetActive(true);
		
        GameClient.NetworkHelper.UnSubscribeMaster();
	}
	
	/// <summary>
	/// Leaves a friend combat room. It ends the combat state, empties the cached room list and
	/// closes the panel. Code 0 from a client that is not the host also shows the lost-host error;
	/// code 1, or a host, shows nothing.
	/// </summary>
	private void OnCloseFriendCombatPanelFromRoom(int _isManualClose)
	{
		if (m_gameMgr.m_combatState.m_isServer == false && _isManualClose == 0)
		{
			m_hintService.ShowError(KLocalizeManager.EMsgID.eLostConnectToHostServer);
		}
		
		m_gameMgr.m_combatState.EndState();
		m_dbUserInfo.m_roomList.Clear();
		OnCloseFriendCombatPanel();
	}
	
    /// <summary>
    /// Opens the multiplayer panel in its initial room state with game mode 0, hides the mode
    /// chooser and top panel, then connects automatically behind a busy indicator.
    /// </summary>
    public void OnOpenMultiPlayerPanel()
    {
		m_eRoomInfo = ERoomInfo.eMP_Room;
        m_selGameModeIdx = 0;
        KGameManager.GetGuiMultiPlayerPanel().InitRoomState();
        KGameManager.SetGuiMultiPlayerPanel(true);
        m_combatModePanel.SetActive(false);
        m_topPanel.SetActive(false);
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForUpdateRoomInfo);
        GameClient.Network.AutoConnect();
    }

    /// <summary>
    /// Closes the multiplayer panel and ends the combat state, using the same error rule for code 0
    /// as OnCloseFriendCombatPanelFromRoom.
    /// </summary>
    public void OnCloseMultiPlayerPanel(int _isManualClose)
    {
		if (m_gameMgr.m_combatState.m_isServer == false && _isManualClose == 0)
		{
			m_hintService.ShowError(KLocalizeManager.EMsgID.eLostConnectToHostServer);
		}
		
        KGameManager.SetGuiMultiPlayerPanel(false);
        m_combatModePanel.SetActive(true);
        m_topPanel.SetActive(true);

        m_gameMgr.m_combatState.EndState();
    }

    /// <summary>
    /// The multiplayer and friend flows share the mini room widget when returning to the main UI.
    /// </summary>
    private void SwitchMainUIFromMP()
    {
        m_guiMiniRoom.ShowMiniRoomInfo();
    }

    private void SwitchMainUIFromFC()
    {
        m_guiMiniRoom.ShowMiniRoomInfo();
    }
    
    /// <summary>
    /// Shows the lobby during combat in a reduced form. The HUD, mini room and every side panel are
    /// hidden, the bottom panel stays, and the back-to-battlefield button appears.
    /// </summary>
    public void OnOpenMainUIInCombat()
    {
		m_ui.SetActive(true);
        m_topPanel.SetActive(true);
        m_uiHUD.SetActive(false);
        m_guiMiniRoom.gameObject.SetActive(false);
        m_combatModePanel.SetActive(false);
        KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);
        m_guiHUDBtn.SetActive(false);
        KGameManager.SetGuiLeaderboardPanel(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        KGameManager.GetGuiMailPanel().gameObject.SetActive(false);
        m_guiPromotion.gameObject.SetActive(false);
        m_guiSinglePlayerPanel.gameObject.SetActive(false);
        KGameManager.SetGuiMultiPlayerPanel(false);
        KGameManager.SetGuiFriendCombatPanel(false);		
        m_bottomPanel.SetActive(true);
        KGameManager.GetGuiLotteryPanel().gameObject.SetActive(false);
        KGameManager.SetGuiEquipmentPanel(false);
        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);
        m_uiBackToBattlefieldBtn.SetActive(true);
    }

    /// <summary>
    /// Leaves the in-combat lobby: it restores the unit tab and HUD, hides the store and button,
    /// and hides m_ui.
    /// </summary>
    public void OnCloseMainUIInCombat()
    {
		m_bottomTabMgr.ActiveTab(m_unitTab);
        m_uiBackToBattlefieldBtn.SetActive(false);
        m_uiHUD.SetActive(true);
        KGameManager.GetGuiStorePanel().gameObject.SetActive(false);
        m_ui.SetActive(false);
    }
    
    public void ResetUnitProperty()
    {
        m_uiUnitPropertyTabMgr.ActiveTab(m_defaultUnitPropertyTab);
    }
	
	public void ResetBottomTab()
	{
		m_bottomTabMgr.ResetTab();
	}

    /// <summary>
    /// Only the rank label is rebuilt from a localization key here; other labels keep their text.
    /// </summary>
    private void UpdateLanguageUI()
    {
        m_rankLabel.text = KLocalizeManager.GetLocalizeText("eRank_" + m_dbUserInfo.m_rank);
    }
	
	/// <summary>
	/// Opens the gift code entry with the lobby parts hidden and the input cleared, so no earlier
	/// code is reused.
	/// </summary>
	private void OnOpenGiftCodePanel()
	{
		m_giftCodePanel.SetActive(true);
        m_bottomPanel.SetActive(false);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(false);
        m_leftPanel.SetActive(false);
        m_rightPanel.SetActive(false);
        m_guiHUDBtn.SetActive(false);
        m_giftCodeInput.text = string.Empty;
	}
	
	private void OnCloseGiftCodePanel()
	{
		m_giftCodePanel.SetActive(false);
        m_bottomPanel.SetActive(true);
        KGameManager.GetGuiUnitPurchasePanel().gameObject.SetActive(true);
        m_leftPanel.SetActive(true);
        m_rightPanel.SetActive(true);
        m_guiHUDBtn.SetActive(true);
	}
	
	/// <summary>
	/// An empty code is ignored without any request or hint.
	/// </summary>
	private void OnSubmitGiftCode()
	{
		if (m_giftCodeInput.text.Length == 0)
		{
			return;
		}
        
        GameClient.NetworkHelper.ExchangeCode(m_giftCodeInput.text);
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		
    }
        
    /// <summary>
    /// Applies the reply to a gift code exchange. An invalid code shows a hint and clears the
    /// input. A valid one closes the panel, collects every attachment from all packages, and
    /// credits each by type. Any other response only hides the busy indicator.
    /// </summary>
    private void ExchangeCodeInvoke(EServerResponse _eSR, DBResponseMessage _responseMsg)
    {
        m_hintService.ShowBusy(false);

        if (_eSR == EServerResponse.eExchangeCode_Invalid)
        {
            m_hintService.ShowHUDHint("eInvalidExchangeCode", Color.red, 1.0f, true);
            m_giftCodeInput.text = string.Empty;
            return;
        }
        else if (_eSR == EServerResponse.eExchangeCode_OK)
        {
            OnCloseGiftCodePanel();
            
            // Pick up the package.
            List<KDBAttachment> dbAttachmentList = new List<KDBAttachment>();
            // The attachment count of each package is read from its buildingtype field. Example:
            // buildingtype 2 parses messageattachment[0] and [1].
            for (int iPackage = 0; iPackage < _responseMsg.packagetype.Count; ++iPackage)
            {
                int attachmentCount = _responseMsg.packagetype[iPackage].buildingtype;
                for (int iAttachment = 0; iAttachment != attachmentCount; ++iAttachment)
                {
                    KDBAttachment dbAttachment = m_gameMgr.m_networkService.ParseAttachment(_responseMsg.packagetype[iPackage].messageattachment[iAttachment]);
                    dbAttachmentList.Add(dbAttachment);
                }
            }
            
            // Check the contents.
            for (int i = 0; i != dbAttachmentList.Count; ++i)
            {
                KDBAttachment curAttachment = dbAttachmentList[i];
                // Types are matched by exact string; ore, gold, ammo, exp2 and spCard are credited
                // locally with a HUD hint, and any other type is skipped.
                if (curAttachment.m_attachmentType == "ore")
                {
                    m_dbUserInfo.ModifyOre(curAttachment.m_count);
                    m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore) + " +" + curAttachment.m_count.ToString(), Color.yellow, 2.0f, false);
                }
                else if (curAttachment.m_attachmentType == "gold")
                {
                    m_dbUserInfo.ModifyGold(curAttachment.m_count);
                    m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold) + " +" + curAttachment.m_count.ToString(), Color.yellow, 2.0f, false);
                }
                else if (curAttachment.m_attachmentType == "ammo")
                {
                    KDBAmmo dbAmmo = m_dbUserInfo.GetAmmo(curAttachment.m_ammoName);
                    dbAmmo.m_quantity.EncryptVar += curAttachment.m_count;
                    m_hintService.ShowHUDHint(dbAmmo.GetLocalizeText() + " +" + curAttachment.m_count.ToString(), Color.yellow, 2.0f, false);
                }
                else if (curAttachment.m_attachmentType == "exp2")
                {
                    m_dbUserInfo.m_exp2Num += curAttachment.m_count;
                    m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2) + " +" + curAttachment.m_count.ToString(), Color.yellow, 2.0f, false);
                }
                else if (curAttachment.m_attachmentType == "spCard")
                {
                    m_dbUserInfo.m_spCardNum += curAttachment.m_count;
                    m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_SpCard) + " +" + curAttachment.m_count.ToString(), Color.yellow, 2.0f, false);
                }
            }
        }
    }

}
