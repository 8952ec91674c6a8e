/*
 * Runs the login screen. InitState subscribes handlers for named UI and network messages.
 * BeginState resets the login flags, rebuilds the server rows from m_dbUserInfo, restores the last
 * server and loads or creates the user GUID. Each login path, by SID, by GUID or by name and
 * password, opens a NetworkHelper connection, and the server's answer returns as messages such as
 * OnLoginSucceed or OnLoginFailed. Success starts a scene load, and a later scene-loaded message
 * moves the game to the entry state, while the offline path loads a map and moves to combat.
 * m_isLogging blocks overlapping attempts, and failures freeze the login buttons until
 * m_freezeTimer fires.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

/// <summary>
/// Holds the last announcement accepted by OnReceiveStartInfo; m_url is the address that
/// OpenStartInfoURL opens.
/// </summary>
[System.Serializable]
public class KStartInfo
{
    public string           m_title;
    public string           m_content;
    public string           m_url;
}

public class KLoginState : KGameState
{
    public  KStartInfo                  m_startInfo = new KStartInfo();
    public  GameObject                  m_startInfoPanel;
    public  UILabel                     m_startInfoLabel;
    public  GameObject                  m_visitWebsiteBtn;

    public  UIDraggablePanel            m_draggablePanel;
    public  UILabel                     m_versionLabel;
    /// <summary>
    /// Set when a new user is sent to the server list before logging in, so that OnCloseServerPanel
    /// then asks the platform to begin auto login.
    /// </summary>
    public  bool                        m_autoLogging;
    /// <summary>
    /// Guards against overlapping logins; the busy, failure and disconnect handlers and
    /// OnLoginSucceed all clear it.
    /// </summary>
    public  bool                        m_isLogging;
    /// <summary>
    /// Set only in OnSubmitAccount, so OnLoginSucceed stores the typed password just for that path.
    /// </summary>
    public  bool                        m_loggingWithPassword;
    /// <summary>
    /// Index into m_serverItemList; every lookup with it needs the list to hold more items than
    /// this value.
    /// </summary>
    public  int                         m_curSelectServerIdx;
    public  GameObject                  m_serverListBtn;
    public  UILabel[]                   m_serverListBtnLabels;
    public  GameObject                  m_serverPanel;
    public  GameObject                  m_serverItemPrefab;
    public  Transform                   m_serverParentTrans;
    /// <summary>
    /// Vertical step between server rows: row i sits at i * m_offsetY, so row 2 is at -192.46.
    /// </summary>
    public  float                       m_offsetY = -96.23f;
    private KMsgHandler0                m_msgOnOpenServerPanel;
    private KMsgHandler0                m_msgOnCloseServerPanel;
    private KMsgHandler1<int>           m_msgOnSelectServer;
    public  List<KServerItem>           m_serverItemList = new List<KServerItem>();

    public  GameObject                  m_centerPanel;
    public  GameObject                  m_bottomLeftPanel;
    public  GameObject                  m_bottomPanel;

    public  GameObject                  m_changeAccountPanel;
    public  KGuiEditPopupList           m_guiAccountPopupList;

    public  GameObject                  m_offlineGamePanel;
    public  UILabel                     m_offlineExpLabel;
    public  UILabel                     m_offlineGameDifficultyLabel;

    public  GameObject                  m_upgradePanel;

    public  UILabel                     m_userName;
    public  UILabel                     m_userPassword;
    public  UILabel                     m_curLoginName;

    private KMsgHandler0                m_msgOnEnterEntry;
    private KMsgHandler0                m_msgOnOpenAccountPanel;
    private KMsgHandler0                m_msgOnCloseAccountPanel;
    private KMsgHandler0                m_msgOnSubmitAccount;
    private KMsgHandler1<ElnoRa.DBResponseMessage>   m_msgOnLoginSucceed;
    private KMsgHandler0                m_msgOnServerBusy;
    private KMsgHandler0                m_msgOnLoginFailed;
    private KMsgHandler0                m_msgOnRequireNewVersion;
    private KMsgHandler0                m_msgOnLoadedCombatScene;
    private KMsgHandler0                m_msgQuitGame;

    public  GameObject                  m_iosPlatform;
    public  GameObject                  m_nonIOSPlatform;

    private KMsgHandler1<string>        m_msgOpenGameBBS;
    private KMsgHandler0                m_msgStartOfflineGame;
    private KMsgHandler0                m_msgOnOpenOfflineGamePanel;
    private KMsgHandler0                m_msgOnCloseOfflineGamePanel;
    /// <summary>
    /// Drives the cooldown after a failure; Update polls it only while m_startFreeze is true.
    /// </summary>
    private KTimer                      m_freezeTimer = new KTimer(1);
    public  bool                        m_startFreeze = false;
    public  UIButton                    m_loginBtn1;
    public  UIButton                    m_loginBtn2;
    public  GameObject                  m_officalWebsiteCN;
    public  GameObject                  m_officalWebsiteEN;

    public override void InitState()
    {
        base.InitState();
        UpdateLanguageUI();

        m_msgOnEnterEntry = new KMsgHandler0(OnEnterEntry);
        m_msgOnEnterEntry.SubscribeMsg("OnEnterEntry");

        // OnDisable does not fire for an already disabled component, so the entry handler is muted
        // here; OnEnable unmutes it later.
        if (this.enabled == false)
            m_msgOnEnterEntry.SetConnectFlag(false);

        m_msgOnOpenAccountPanel = new KMsgHandler0(OnOpenAccountPanel);
        m_msgOnOpenAccountPanel.SubscribeMsg("OnOpenAccountPanel");

        m_msgOnCloseAccountPanel = new KMsgHandler0(OnCloseAccountPanel);
        m_msgOnCloseAccountPanel.SubscribeMsg("OnCloseAccountPanel");

        m_msgOnSubmitAccount = new KMsgHandler0(OnSubmitAccount);
        m_msgOnSubmitAccount.SubscribeMsg("OnSubmitAccount");

        m_msgOnLoginSucceed = new KMsgHandler1<ElnoRa.DBResponseMessage>(OnLoginSucceed);
        m_msgOnLoginSucceed.SubscribeMsg("OnLoginSucceed");

        m_msgOnServerBusy = new KMsgHandler0(OnServerBusy);
        m_msgOnServerBusy.SubscribeMsg("OnServerBusy");

        m_msgOnLoginFailed = new KMsgHandler0(OnLoginFailed);
        m_msgOnLoginFailed.SubscribeMsg("OnLoginFailed");

        m_msgOnRequireNewVersion = new KMsgHandler0(OnRequireNewVersion);
        m_msgOnRequireNewVersion.SubscribeMsg("OnRequireNewVersion");

        m_msgOnOpenServerPanel = new KMsgHandler0(OnOpenServerPanel);
        m_msgOnOpenServerPanel.SubscribeMsg("OnOpenServerPanel");

        m_msgOnCloseServerPanel = new KMsgHandler0(OnCloseServerPanel);
        m_msgOnCloseServerPanel.SubscribeMsg("OnCloseServerPanel");

        m_msgOnSelectServer = new KMsgHandler1<int>(OnSelectServer);
        m_msgOnSelectServer.SubscribeMsg("OnSelectServer");

        m_msgQuitGame = new KMsgHandler0(QuitGame);
        m_msgQuitGame.SubscribeMsg("QuitGame");

        m_msgOpenGameBBS = new KMsgHandler1<string>(OpenGameBBS);
        m_msgOpenGameBBS.SubscribeMsg("OpenGameBBS");

        m_msgStartOfflineGame = new KMsgHandler0(StartOfflineGame);
        m_msgStartOfflineGame.SubscribeMsg("StartOfflineGame");

        m_msgOnOpenOfflineGamePanel = new KMsgHandler0(OnOpenOfflineGamePanel);
        m_msgOnOpenOfflineGamePanel.SubscribeMsg("OnOpenOfflineGamePanel");

        m_msgOnCloseOfflineGamePanel = new KMsgHandler0(OnCloseOfflineGamePanel);
        m_msgOnCloseOfflineGamePanel.SubscribeMsg("OnCloseOfflineGamePanel");

        m_msgOnLoadedCombatScene = new KMsgHandler0(OnLoadedCombatScene);
        // Combat scene readiness arrives as the InitCombatScene message; this subscription is
        // never muted, so OnLoadedCombatScene checks enabled itself.
        m_msgOnLoadedCombatScene.SubscribeMsg("InitCombatScene");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        KMessageManager.UnSubscribeMsg(m_msgOnOpenAccountPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseAccountPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnLoginSucceed);
        KMessageManager.UnSubscribeMsg(m_msgOnServerBusy);
        KMessageManager.UnSubscribeMsg(m_msgOnLoginFailed);
        KMessageManager.UnSubscribeMsg(m_msgOnRequireNewVersion);
        KMessageManager.UnSubscribeMsg(m_msgOnEnterEntry);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenServerPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseServerPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnSelectServer);
        KMessageManager.UnSubscribeMsg(m_msgQuitGame);
        KMessageManager.UnSubscribeMsg(m_msgOpenGameBBS);
        KMessageManager.UnSubscribeMsg(m_msgStartOfflineGame);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenOfflineGamePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseOfflineGamePanel);
        KMessageManager.UnSubscribeMsg(m_msgOnLoadedCombatScene);
    }

    /// <summary>
    /// Unity calls this every frame while the component is enabled; it hides the empty base Update
    /// rather than overriding it.
    /// </summary>
    private void Update()
    {
        // Flags set elsewhere on m_dbUserInfo are acted on here once and then cleared, so each
        // request runs once.
        if (m_dbUserInfo.m_needShowUpgradePanel == true)
        {
            OpenUpgradePanel();
            m_dbUserInfo.m_needShowUpgradePanel = false;
        }

        if (m_dbUserInfo.m_needUpdateServerList == true)
        {
            // After a server list refresh the selection falls back to the first row; an empty list
            // makes the indexing throw, and a non-numeric port makes int.Parse throw.
            UpdateServerScrollUI();
            m_curSelectServerIdx = 0;
            m_gameMgr.m_curSelectServer = m_serverItemList[m_curSelectServerIdx].m_dbSI.m_ip;
            m_gameMgr.m_serverPort = int.Parse(m_serverItemList[m_curSelectServerIdx].m_dbSI.m_port);
            for (int _i = 0; _i != m_serverListBtnLabels.Length; ++_i)
                m_serverListBtnLabels[_i].text = m_serverItemList[m_curSelectServerIdx].m_dbSI.m_name;
            m_dbUserInfo.m_needUpdateServerList = false;
        }

        // The && short-circuits, so the timer only advances while a freeze is pending.
        if ((m_startFreeze == true) && (m_freezeTimer.Update() == true))
        {
            m_loginBtn1.isEnabled = true;
            m_loginBtn2.isEnabled = true;
            m_startFreeze = false;
        }
    }

    protected override void OnEnable()
    {
        // The base call unmutes the disconnect handler, and the entry handler follows it.
        base.OnEnable();
        m_msgOnEnterEntry.SetConnectFlag(true);
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        m_msgOnEnterEntry.SetConnectFlag(false);
    }

    public override void BeginState()
    {
        // The base call shows m_ui and enables the component, which unmutes the entry and
        // disconnect handlers through OnEnable.
        base.BeginState();

        // Clears flags left from an earlier visit, including a pending button freeze and its
        // timer.
        m_autoLogging = false;
        m_isLogging = false;
        m_loggingWithPassword = false;
        m_startFreeze = false;
        m_freezeTimer.Reset();
        m_dbUserInfo.Clear();

        // Null entries in the shared UI list are skipped rather than dereferenced.
        for (int _i = 0; _i != KGameManager.Get().m_sharedUIList.Count; ++_i)
            if (KGameManager.Get().m_sharedUIList[_i] != null)
                KGameManager.Get().m_sharedUIList[_i].SetActive(false);

        m_bottomLeftPanel.SetActive(true);
        m_bottomPanel.SetActive(true);
        m_centerPanel.SetActive(true);

        m_changeAccountPanel.SetActive(false);
        m_offlineGamePanel.SetActive(false);
        m_startInfoPanel.SetActive(false);

        // The saved index is used against the freshly rebuilt list, so it must be lower than the
        // number of entries in m_dbServerList.
        m_curSelectServerIdx = m_dbUserInfo.GetLastSelectServer();
        UpdateServerScrollUI();
        m_gameMgr.m_curSelectServer = m_serverItemList[m_curSelectServerIdx].m_dbSI.m_ip;
        m_gameMgr.m_serverPort = int.Parse(m_serverItemList[m_curSelectServerIdx].m_dbSI.m_port);
        for (int _i = 0; _i != m_serverListBtnLabels.Length; ++_i)
            m_serverListBtnLabels[_i].text = m_serverItemList[m_curSelectServerIdx].m_dbSI.m_name;

        m_dbUserInfo.m_userID = m_dbUserInfo.GettLastLoginGUID();
        // A missing GUID marks a first run. A new one is made in the "N" format, which is 32 hex
        // digits without hyphens, and saved for later sessions. The manager then flags a new user,
        // which sends OnAOSLogin and OnUCLoginInvoke through the server list first.
        if (m_dbUserInfo.m_userID == string.Empty)
        {
            m_dbUserInfo.m_userID = System.Guid.NewGuid().ToString("N"); 
            m_dbUserInfo.SetLastLoginGUID(m_dbUserInfo.m_userID);
            m_gameMgr.m_isNewUser = true;
        }
        else
        {
            m_gameMgr.m_isNewUser = false;
        }

        // The name, the has-name flag and the password are stored per server and per user ID, so
        // OnSelectServer repeats these three reads whenever the server changes.
        m_curLoginName.text = m_dbUserInfo.GetUserConfigName(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
        m_dbUserInfo.m_hasName = m_dbUserInfo.GetUserConfigHasName(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
        m_dbUserInfo.m_password = m_dbUserInfo.GetUserConfigPassword(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
    }

    public void OnReceiveStartInfo(string _title, string _content, string _url)
    {
        // An empty title means there is no announcement, so the panel stays closed and m_startInfo
        // keeps its old values.
        if (_title.Length == 0)
            return;

        m_startInfo.m_title = _title;
        m_startInfo.m_content = _content;
        m_startInfo.m_url = _url;

        // Title and content share one label on two lines; title "News" with content "Hi" shows
        // "News" above "Hi". The visit button is shown only when a URL was given.
        m_startInfoLabel.text = _title + "\n" + _content;
        if (_url.Length == 0)
        {
            m_visitWebsiteBtn.SetActive(false);
        }
        else
        {
            m_visitWebsiteBtn.SetActive(true);
        }

        OnOpenStartInfoPanel();
    }

    private void OpenStartInfoURL()
    {
        Application.OpenURL(m_startInfo.m_url);
    }

    /// <summary>
    /// Hides the main panels and any account or offline panel so that only the announcement shows;
    /// OnCloseStartInfoPanel reverses this.
    /// </summary>
    public void OnOpenStartInfoPanel()
    {
        m_bottomLeftPanel.SetActive(false);
        m_bottomPanel.SetActive(false);
        m_centerPanel.SetActive(false);
        m_changeAccountPanel.SetActive(false);
        m_offlineGamePanel.SetActive(false);

        m_startInfoPanel.SetActive(true);
    }

    public void OnCloseStartInfoPanel()
    {
        m_startInfoPanel.SetActive(false);

        m_bottomLeftPanel.SetActive(true);
        m_bottomPanel.SetActive(true);
        m_centerPanel.SetActive(true);

        m_changeAccountPanel.SetActive(false);
        m_offlineGamePanel.SetActive(false);
    }

    private void OnEnterEntry()
    {
        // This runs only while the component is enabled, because its handler is muted in
        // OnDisable.
        m_gameMgr.m_platform.OnSubmitLogin();
    }

    // UC
    public void OnUCLogin()
    {
        // Does nothing until UCPlatform reports that it has been initialised.
        if (!UCPlatform.inited) 
        { 
            return; 
        }
        UCPlatform.Login(); 
    }

    public void OnUCLoginInvoke()
    {
        // New users pick a server first; closing the server panel then starts auto login because
        // m_autoLogging is set.
        if (m_gameMgr.m_isNewUser)
        {
            m_autoLogging = true;
            OnOpenServerPanel();
        }
        else
        {
            OnLoginWithUC();
        }
    }

    // AOS
    public void OnAOSLogin()
    {
        // Further taps while a login is in flight are ignored.
        if (m_isLogging)
            return;
        m_isLogging = true;
        Debug.Log(GameClient.Network.peerType.ToString());
        if (m_gameMgr.m_isNewUser)
        {
            m_autoLogging = true;
            OnOpenServerPanel();
        }
        else
        {
            OnLoginWithGuid();
        }
    }

    public void OnLoginWithUC()
    {
        // A login is sent only from the Disconnected state; in any other state only a log line is
        // written.
        if (GameClient.Network.peerType == GameClient.NetworkPeerType.Disconnected)
        {
            // In the web player the socket policy must be fetched from the server host before
            // NetworkHelper opens its socket.
            if (Application.isWebPlayer)
            {
                Security.PrefetchSocketPolicy(m_gameMgr.m_curSelectServer, 843);
            }

            bool _initOK = NetworkHelper.Init(m_gameMgr.m_curSelectServer, m_gameMgr.m_serverPort, true);
            // The session ID from UCGameSdk is the credential here, sent together with the
            // device's OS string.
            string _sid = UCGameSdk.getSid();
            NetworkHelper.LoginSIDGame(_sid, SystemInfo.operatingSystem);
            m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLogin);
        }
        else
        {
            Debug.Log("Failed connect to server!");
        }
    }

    public void OnLoginWithGuid()
    {
        if (GameClient.Network.peerType == GameClient.NetworkPeerType.Disconnected)
        {
            if (Application.isWebPlayer)
            {
                Security.PrefetchSocketPolicy(m_gameMgr.m_curSelectServer, 843);
            }

            bool _initOK = NetworkHelper.Init(m_gameMgr.m_curSelectServer, m_gameMgr.m_serverPort, true);
            // There are three cases. With no name yet, the saved GUID is registered. A name
            // without a saved password opens the account panel so the user can type one. A saved
            // password logs in under the shown name.
            if (m_dbUserInfo.m_hasName == false)
            {
                Debug.Log("login with guid");
                string _guidTemp = m_dbUserInfo.GettLastLoginGUID();
                NetworkHelper.myguid = _guidTemp;
                NetworkHelper.RegisterGUID(NetworkHelper.myguid, SystemInfo.operatingSystem);
                m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLogin);
            }
            else
            {
                if (m_dbUserInfo.m_password == string.Empty)
                {
                    OnOpenAccountPanel();
                    // Cleared so that OnSubmitAccount, which returns early while m_isLogging is
                    // true, can accept the typed password.
                    m_isLogging = false;

                    m_userName.text = m_curLoginName.text;
                }
                else
                {
                    Debug.Log("login with password");
                    NetworkHelper.LoginbyUserInfo(m_curLoginName.text, m_dbUserInfo.m_password, SystemInfo.operatingSystem);
                    m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLogin);
                }
            }
        }
        else
        {
            Debug.Log("Failed connect to server!");
            // Cleared so that the next tap can try again.
            m_isLogging = false;
        }
    }

    protected override void OnDisconnectedFromNetwork()
    {
        // Hides the busy hint, passing eInvalidID as the message ID.
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);        
        m_isLogging = false;

        // Both login buttons stay disabled until Update sees m_freezeTimer fire and enables them
        // again.
        m_loginBtn1.isEnabled = false;
        m_loginBtn2.isEnabled = false;
        m_startFreeze = true;
        m_hintService.ShowError(KLocalizeManager.EMsgID.eConnectToServerFailed);
      
    }

    private void OnLoginSucceed(ElnoRa.DBResponseMessage _responseMsg)
    {
        m_isLogging = false;

        if (m_loggingWithPassword == true)
        {
            // Saves the text field's value, keyed by server and user ID, so a later BeginState
            // loads it and OnLoginWithGuid can log in without the panel.
            m_dbUserInfo.SetUserConfigPassword(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID, m_userPassword.text);
        }

        // Asynchronous load; OnTargetSceneLoaded continues when the message named in
        // m_onTargetSceneLoadedMsg arrives.
        Application.LoadLevelAsync("1mainScene");
    }
    
    protected override void OnTargetSceneLoaded()
    {
        // The scene-loaded subscription is never muted, so a disabled login state has to ignore
        // it.
        if (!this.enabled)
            return;

        m_gameMgr.ChangeGameState(EGameState.eEntryState);
        // Building data is requested right after the state switch, and a busy hint stays up while
        // the data syncs.
        NetworkHelper.RequestBuildingAll();
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    /// <summary>
    /// Unlike a failed login, a busy server does not freeze the login buttons.
    /// </summary>
    private void OnServerBusy()
    {
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_isLogging = false;
        m_hintService.ShowError(KLocalizeManager.EMsgID.eServerBusy);
    }

    private void OnLoginFailed()
    {
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_isLogging = false;

        m_loginBtn1.isEnabled = false;
        m_loginBtn2.isEnabled = false;
        m_startFreeze = true;
        m_hintService.ShowError(KLocalizeManager.EMsgID.eLoginFailed);

        // The platform layer is told last, after the UI has been reset.
        m_gameMgr.m_platform.OnLoginFailed();
    }

    private void OnRequireNewVersion()
    {
        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_isLogging = false;
        m_hintService.ShowError(KLocalizeManager.EMsgID.eRequireNewVersion);

        // Shows the error and opens the download address straight away.
        Application.OpenURL(m_dbUserInfo.m_downloadAddr);
    }

    private void OpenUpdateURL()
    {
        Application.OpenURL(m_dbUserInfo.m_downloadAddr);
    }

    public void OnOpenAccountPanel()
    {
        m_centerPanel.SetActive(false);
        m_bottomLeftPanel.SetActive(false);
        m_bottomPanel.SetActive(false);
        m_changeAccountPanel.SetActive(true);

        // The password field starts blank on every open.
        m_userPassword.text = string.Empty;

        m_guiAccountPopupList.m_popupList.items.Clear();
        // The popup items are replaced by the stored user names; when there are none, the
        // selection is left as it was.
        m_guiAccountPopupList.m_popupList.items = m_dbUserInfo.ReadUserList();
        if (m_guiAccountPopupList.m_popupList.items.Count != 0)
            m_guiAccountPopupList.m_popupList.selection = m_guiAccountPopupList.m_popupList.items[0];
    }

    private void OnCloseAccountPanel()
    {
        m_changeAccountPanel.SetActive(false);
        m_centerPanel.SetActive(true);
        m_bottomLeftPanel.SetActive(true);
        m_bottomPanel.SetActive(true);
    }

    private void OnSubmitAccount()
    {
        if (m_isLogging == true)
            return;

        // Both fields must be non-empty; each check shows its own error and leaves m_isLogging
        // false.
        if (m_userName.text == string.Empty)
        {
            m_hintService.ShowError(KLocalizeManager.EMsgID.eNullUserName);
            return;
        }

        if (m_userPassword.text == string.Empty)
        {
            m_hintService.ShowError(KLocalizeManager.EMsgID.eNullPassword);
            return;
        }
        Debug.Log("login with password");
        // Set only after validation passes, so a rejected form does not block a retry.
        m_isLogging = true;
        m_loggingWithPassword = true;

        // An existing connection is reused; only a disconnected peer gets a fresh Init first.
        if (GameClient.Network.peerType == GameClient.NetworkPeerType.Disconnected)
        {
            if (Application.isWebPlayer)
            {
                Security.PrefetchSocketPolicy(m_gameMgr.m_curSelectServer, 843);
            }
            bool _initOK = NetworkHelper.Init(m_gameMgr.m_curSelectServer, m_gameMgr.m_serverPort, true);
            Debug.Log("NetworkHelper.Init() - " + _initOK.ToString());
            NetworkHelper.LoginbyUserInfo(m_userName.text, m_userPassword.text, SystemInfo.operatingSystem);
        }
        else
        {
            NetworkHelper.LoginbyUserInfo(m_userName.text, m_userPassword.text, SystemInfo.operatingSystem);
        }

        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    private void OnOpenServerPanel()
    {
        // Active panels are pushed onto KStackUI before the server list opens; OnCloseServerPanel
        // pairs this with KStackUI.RecoveryUI.
        if (m_centerPanel.activeSelf == true)
            KStackUI.AddStackUI(m_centerPanel);
        if (m_serverListBtn.activeSelf == true)
            KStackUI.AddStackUI(m_serverListBtn);
        if (m_bottomLeftPanel.activeSelf == true)
            KStackUI.AddStackUI(m_bottomLeftPanel);
        if (m_centerPanel.activeSelf == true)
            KStackUI.AddStackUI(m_centerPanel);
        if (m_centerPanel.activeSelf == true)
            KStackUI.AddStackUI(m_centerPanel);
        if (m_changeAccountPanel.activeSelf == true)
            KStackUI.AddStackUI(m_changeAccountPanel);
        if (m_bottomPanel.activeSelf == true)
            KStackUI.AddStackUI(m_bottomPanel);

        m_serverPanel.SetActive(true);
        // The current server's row gets sprite unitBK3, and every other row gets unitBK4.
        for (int _i = 0; _i != m_serverItemList.Count; ++_i)
        {
            if (_i == m_curSelectServerIdx)
            {
                m_serverItemList[_i].m_bk.spriteName = "unitBK3";
            }
            else
            {
                m_serverItemList[_i].m_bk.spriteName = "unitBK4";
            }
        }
    }

    private void OnCloseServerPanel()
    {
        KStackUI.RecoveryUI();

        m_serverPanel.SetActive(false);
        // Only the new-user login paths set this, so a normal server change just closes the panel.
        if (m_autoLogging == true)
        {
            m_gameMgr.m_platform.OnBeginAutoLogin();
        }
    }

    public string GetCurrentServerName()
    {
        // Throws when the list is empty or the index is out of range.
        return m_serverItemList[m_curSelectServerIdx].m_dbSI.m_name;
    }

    private void OnSelectServer(int _idx)
    {
        // The old row is reset before the index changes; doing it afterwards would lose the old
        // index and leave that row at unitBK3.
        m_serverItemList[m_curSelectServerIdx].m_bk.spriteName = "unitBK4";

        m_curSelectServerIdx = _idx;
        m_serverItemList[m_curSelectServerIdx].m_bk.spriteName = "unitBK3";
        m_gameMgr.m_curSelectServer = m_serverItemList[_idx].m_dbSI.m_ip;
        m_gameMgr.m_serverPort = int.Parse(m_serverItemList[_idx].m_dbSI.m_port);
        for (int _i = 0; _i != m_serverListBtnLabels.Length; ++_i)
            m_serverListBtnLabels[_i].text = m_serverItemList[_idx].m_dbSI.m_name;

        // The index is saved so that BeginState restores this server next time, and then the
        // per-server account data is reloaded for it.
        m_dbUserInfo.SetLastSelectServer(_idx);
        m_curLoginName.text = m_dbUserInfo.GetUserConfigName(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
        m_dbUserInfo.m_hasName = m_dbUserInfo.GetUserConfigHasName(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
        m_dbUserInfo.m_password = m_dbUserInfo.GetUserConfigPassword(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);

        // Closing the panel may start auto login, so it runs only after the new server's address
        // and account data are in place.
        OnCloseServerPanel();
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    private void OpenGameBBS(string _bbs)
    {
        Application.OpenURL(_bbs);
    }

    private void OnOpenOfflineGamePanel()
    {
        m_bottomLeftPanel.SetActive(false);
        m_bottomPanel.SetActive(false);
        m_centerPanel.SetActive(false);
        m_offlineGamePanel.SetActive(true);

        // The shown login name becomes the offline user name before OnOfflineLogin runs.
        m_dbUserInfo.m_userName = m_curLoginName.text;
        m_dbUserInfo.OnOfflineLogin();

        // Random.Range with int arguments excludes the upper bound, so the level is 0 to 3; level
        // 2 looks up the text key eDifficultyLevel_2.
        KGameManager.Get().m_combatState.m_difficultyLevel = Random.Range(0, 4);
        m_offlineGameDifficultyLabel.text = KLocalizeManager.GetLocalizeText("eDifficultyLevel_" + KGameManager.Get().m_combatState.m_difficultyLevel.ToString());
        int _offlineExp = m_dbUserInfo.GetUserConfigOfflineExp(m_gameMgr.m_curSelectServer, m_dbUserInfo.m_userID);
        m_offlineExpLabel.text = _offlineExp.ToString();
        // Runs after the new level has been stored on the combat state.
        m_dbUserInfo.m_rank = KGameManager.Get().m_combatState.GetRandomRankByDifficultyLevel();
    }

    private void OnCloseOfflineGamePanel()
    {
        // Clearing the user info discards what OnOfflineLogin set up.
        m_dbUserInfo.Clear();
        m_bottomLeftPanel.SetActive(true);
        m_bottomPanel.SetActive(true);
        m_centerPanel.SetActive(true);
        m_offlineGamePanel.SetActive(false);
    }

    private void StartOfflineGame()
    {
        // Switches the network layer to a single connection and marks the combat state as offline
        // before the load starts.
        GameClient.Network.SingleConnect();
        KGameManager.GetGuiPlayerSetting().UpdateAIProxyUI(false);
        Debug.Log("SingleConnect");
        m_gameMgr.m_combatState.m_ePlayMode = KCombatState.EPlayMode.eOfflineGame;

        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
        // Loads the first map in the entry state's list, so that list must not be empty; the
        // InitCombatScene message then reaches OnLoadedCombatScene.
        Application.LoadLevelAsync(m_gameMgr.m_entryState.m_mapList[0].m_mapID);
    }

    private void OnLoadedCombatScene()
    {
        // This subscription is never muted, so only an enabled login state moves to combat.
        if (!this.enabled)
            return;

        m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        m_gameMgr.ChangeGameState(EGameState.eCombatState);
    }

    public void UpdateServerScrollUI()
    {
        // Old rows are destroyed and the list is emptied before rebuilding, so repeated calls
        // never stack rows.
        for (int _i = 0; _i != m_serverItemList.Count; ++_i)
            Destroy(m_serverItemList[_i].gameObject);
        m_serverItemList.Clear();

        for (int _i = 0; _i != m_dbUserInfo.m_dbServerList.Count; ++_i)
        {
            GameObject _goServerItem = (GameObject)Object.Instantiate(m_serverItemPrefab, Vector3.zero, Quaternion.identity);
            _goServerItem.transform.parent = m_serverParentTrans;
            // Rows step down by m_offsetY under m_serverParentTrans, and the scale is set back to
            // one after parenting.
            _goServerItem.transform.localPosition = new Vector3(0, _i * m_offsetY, 0);
            _goServerItem.transform.localScale = Vector3.one;
            KServerItem _serverItem = _goServerItem.GetComponent<KServerItem>();
            // Each row stores its own index in m_idx.m_param1.
            _serverItem.m_idx.m_param1 = _i;
            _serverItem.m_dbSI = m_dbUserInfo.m_dbServerList[_i];
            _serverItem.m_serverNameLabel.text = _serverItem.m_dbSI.m_name;
            // Status "0" shows the good descriptor; any other status value shows the full-load
            // one.
            if (_serverItem.m_dbSI.m_status == "0")
            {
                _serverItem.m_goodDescGO.SetActive(true);
                _serverItem.m_fullLoadDescGO.SetActive(false);
            }
            else
            {
                _serverItem.m_goodDescGO.SetActive(false);
                _serverItem.m_fullLoadDescGO.SetActive(true);
            }

            m_serverItemList.Add(_serverItem);
        }
    }

    private void OpenUpgradePanel()
    {
        m_bottomLeftPanel.SetActive(false);
        m_bottomPanel.SetActive(false);
        m_centerPanel.SetActive(false);
        m_upgradePanel.SetActive(true);
    }

    /// <summary>
    /// Reverses OpenUpgradePanel and brings back the three main panels.
    /// </summary>
    private void CloseUpgradePanel()
    {
        m_bottomLeftPanel.SetActive(true);
        m_bottomPanel.SetActive(true);
        m_centerPanel.SetActive(true);
        m_upgradePanel.SetActive(false);
    }

    public void UpdateLanguageUI()
    {
        // The label shows the localised version prefix followed by KAuxLib's formatting of the
        // platform version.
        m_versionLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Version) + KAuxLib.FormatVersion(m_gameMgr.m_platform.m_version);
    }
}
