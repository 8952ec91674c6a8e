/*
 * Drives the legion screen by switching between an intro view, create and join subpanels, a main
 * legion view, a manage panel and a map-info panel. InitPanel runs once from Awake. It subscribes
 * handlers by message name, and OnDestroy removes them. For a member with no cached legion,
 * OnEnable shows a busy hint and sends a query. ResponseQueryLegionInfo then builds a KDBMyLegion
 * from the generic response, stores it in the shared KDBUserInfo and calls InitLegionUI to fill
 * the labels and child panels. The join path works the same way: OnOpenJoinLegionPanel requests
 * the hire list once, and ResponseQueryHireInfoList fills it and shows the join panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class KGuiLegionPanel : MonoBehaviour
{
    /// <summary>
    /// Makes InitPanel's body run only once, whether it is reached from Awake or from an outside
    /// call, so each handler is created and subscribed a single time.
    /// </summary>
    private bool m_isInit = false;

    public KGuiDynamicPanel m_guiDynPanel = null;

    public GameObject m_introPanel = null;
    public KGuiLegionCreatePanel m_guiLegionCreatePanel = null;
    public KGuiLegionJoinPanel m_guiLegionJoinPanel = null;
    public KGuiLegionRecruitPanel m_guiLegionRecruitPanel = null;
    public KGuiLegionMemberPanel m_guiLegionMemberPanel = null;
    public KGuiLegionManagePanel m_guiLegionManagePanel = null;
    public KGuiLegionTerritoryPanel m_guiLegionTerritoryPanel = null;
    public KGuiLegionMapInfoPanel m_guiMapInfoPanel = null;

    public GameObject m_mainUI = null;
    /// <summary>
    /// Cached in InitPanel. OnEnable dereferences it, so it relies on Unity calling Awake before
    /// OnEnable.
    /// </summary>
    private KDBUserInfo m_dbUserInfo = null;

    private KMsgHandler0 m_msgOnOpenCreateLegionPanel = null;
    private KMsgHandler0 m_msgOnCloseCreateLegionPanel = null;
    private KMsgHandler0 m_msgOnOpenJoinLegionPanel = null;
    private KMsgHandler0 m_msgOnCloseJoinLegionPanel = null;

    /// <summary>
    /// Two-argument handlers receive the server status code and the raw response. Each callback
    /// below switches on the status.
    /// </summary>
    private KMsgHandler2<EServerResponse, ElnoRa.DBResponseMessage> m_msgResponseQueryLegionInfo = null;
    private KMsgHandler2<EServerResponse, ElnoRa.DBResponseMessage> m_msgResponseQueryHireInfoList = null;

    private KMsgHandler0 m_msgOnCloseManagePanel = null;

    private KMsgHandler1<KGuiRegionItem> m_msgOnOpenMapInfoPanel = null;
    private KMsgHandler0 m_msgOnCloseMapInfoPanel = null;

    public UILabel m_legionNameLabel = null;
    public UILabel m_commanderLabel = null;
    public UILabel m_memberCntLabel = null;
    public UILabel m_regionCntLabel = null;
    public UILabel m_goldCntLabel = null;
    public UILabel m_medalLabel = null;
    public UIButton m_recruitTabBtn = null;
    public KGuiTabManager m_mainUITabMgr = null;
    public KGuiTab m_defaultMainUITab = null;

    void Awake()
    {
        InitPanel();
    }

    public void InitPanel()
    {
        if (m_isInit)
            return;

        // The dynamic panel is set up before any message handler can fire.
        m_guiDynPanel.InitDynamicPanel();

        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;

        m_msgOnOpenCreateLegionPanel = new KMsgHandler0(OnOpenCreateLegionPanel);
        // Handlers are bound by message name, so the string must match the name the sender posts.
        // Every handler made here is removed in OnDestroy.
        m_msgOnOpenCreateLegionPanel.SubscribeMsg("OnOpenCreateLegionPanel");

        m_msgOnCloseCreateLegionPanel = new KMsgHandler0(OnCloseCreateLegionPanel);
        m_msgOnCloseCreateLegionPanel.SubscribeMsg("OnCloseCreateLegionPanel");

        m_msgOnOpenJoinLegionPanel = new KMsgHandler0(OnOpenJoinLegionPanel);
        m_msgOnOpenJoinLegionPanel.SubscribeMsg("OnOpenJoinLegionPanel");

        m_msgOnCloseJoinLegionPanel = new KMsgHandler0(OnCloseJoinLegionPanel);
        m_msgOnCloseJoinLegionPanel.SubscribeMsg("OnCloseJoinLegionPanel");

        m_msgResponseQueryLegionInfo = new KMsgHandler2<EServerResponse, ElnoRa.DBResponseMessage>(ResponseQueryLegionInfo);
        m_msgResponseQueryLegionInfo.SubscribeMsg("ResponseQueryLegionInfo");

        m_msgResponseQueryHireInfoList = new KMsgHandler2<EServerResponse, ElnoRa.DBResponseMessage>(ResponseQueryHireInfoList);
        m_msgResponseQueryHireInfoList.SubscribeMsg("ResponseQueryHireInfoList");

        m_msgOnCloseManagePanel = new KMsgHandler0(OnCloseManagePanel);
        m_msgOnCloseManagePanel.SubscribeMsg("OnCloseManagePanel");

        m_msgOnOpenMapInfoPanel = new KMsgHandler1<KGuiRegionItem>(OnOpenMapInfoPanel);
        m_msgOnOpenMapInfoPanel.SubscribeMsg("OnOpenMapInfoPanel");

        m_msgOnCloseMapInfoPanel = new KMsgHandler0(OnCloseMapInfoPanel);
        m_msgOnCloseMapInfoPanel.SubscribeMsg("OnCloseMapInfoPanel");

        m_isInit = true;
    }

    /// <summary>
    /// Unsubscribes all nine handlers created in InitPanel, so the message system no longer calls
    /// back into a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnOpenCreateLegionPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseCreateLegionPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnOpenJoinLegionPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseJoinLegionPanel);

        KMessageManager.UnSubscribeMsg(m_msgResponseQueryLegionInfo);
        KMessageManager.UnSubscribeMsg(m_msgResponseQueryHireInfoList);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseManagePanel);

        KMessageManager.UnSubscribeMsg(m_msgOnOpenMapInfoPanel);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseMapInfoPanel);
    }

    void OnEnable()
    {
        // A non-member sees only the intro. The create, join and manage panels and the main view
        // are hidden.
        if (!m_dbUserInfo.m_isLegionMember)
        {
            m_introPanel.SetActive(true);
            m_guiLegionCreatePanel.gameObject.SetActive(false);
            m_guiLegionJoinPanel.gameObject.SetActive(false);
            m_guiLegionManagePanel.gameObject.SetActive(false);

            m_mainUI.SetActive(false);
        }
        else
        {
            // A member always lands on the default tab. The legion is requested only when none is
            // cached yet, and a cached legion is shown without being refreshed here.
            m_mainUITabMgr.ActiveTab(m_defaultMainUITab);
            if (m_dbUserInfo.m_myLegion == null)
            {
                // This busy hint is cleared at the start of ResponseQueryLegionInfo.
                KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
                GameClient.NetworkHelper.CorpsLoginLsit();
            }
        }
    }

    private void ResponseQueryLegionInfo(EServerResponse _eSR, ElnoRa.DBResponseMessage _response)
    {
        // The busy hint is cleared before the status is checked, so it goes away on success, on
        // error and on any unlisted status.
        KGameManager.Get().m_hintService.ShowBusy(false);

        switch (_eSR)
        {
            // Each legion field is read from one specific response field whose name does not
            // describe it. Keep this mapping exactly in step with the response when changing
            // either side.
            case EServerResponse.eQueryCropInfo_OK:
                {
                    KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
                    // A fresh legion object is built and assigned whole below, so nothing from a
                    // previously cached legion carries over.
                    KDBMyLegion legion = new KDBMyLegion();
                    legion.m_id = _response.userinfo.energy;
                    legion.m_name = _response.userinfo.username;
                    legion.m_regionCnt = _response.userinfo.energyvalue;
                    legion.m_level = _response.userinfo.oreprice;
                    legion.m_reputation = _response.userinfo.experience;
                    legion.m_victory = _response.userinfo.messagenum;
                    legion.m_failure = _response.userinfo.slots;
                    legion.m_dbExchequer.m_gold = _response.userinfo.doublenum;
                    legion.m_dbExchequer.m_ore = _response.userinfo.newstatus;
                    legion.m_dbExchequer.m_tacticalCardNum = _response.userinfo.coins;

                    //地图区域起始
                    legion.m_mapRegionList.Clear();
                    for (int i = 0; i < _response.skillinfo.Count; i++)
                    {
                        KDBRegion regionInfo = new KDBRegion();
                        regionInfo.m_regionName = _response.skillinfo[i].clothing;
                        regionInfo.m_regionID = _response.skillinfo[i].skillid;
                        regionInfo.m_ower = _response.skillinfo[i].skillname;
                        regionInfo.m_owerID = _response.skillinfo[i].power;
                        regionInfo.m_resCnt = _response.skillinfo[i].mineral;
                        regionInfo.m_resType = _response.skillinfo[i].skilltypename;
                        regionInfo.m_mapID = _response.skillinfo[i].resultname;
                        // The region's production timer is created from the response's costtime
                        // value.
                        regionInfo.m_produceTime = new KTimer(_response.skillinfo[i].costtime);

                        //地图区域是无主之地
                        if (regionInfo.m_owerID == 0)
                        {
                            //随机生成AI雇佣军士官
                            for (int k = 0; k != 6; k++)
                            {
                                //随机生成AI雇佣军的军衔（6-15）
                                int randomRank = UnityEngine.Random.Range(6, 16);

                                KDBRank dbRank = m_dbUserInfo.GetRank(randomRank);
                                regionInfo.m_hireAIRank.Add(dbRank);
                            }
                        }

                        // Regions are keyed by their region ID.
                        legion.m_mapRegionList.Add(regionInfo.m_regionID, regionInfo);
                    }
                    //地图区域终止

                    //军队成员起始
                    for (int i = 0; i < _response.allbuilding.Count; i++)
                    {
                        KDBLegionMember user = new KDBLegionMember();
                        user.m_name = _response.allbuilding[i].buildingname;
                        user.m_guid = _response.allbuilding[i].userid;
                        // Picks out the current user's own member entry by comparing IDs.
                        // InitLegionUI reads m_myself and m_commander, so the member list is
                        // expected to contain the current user and one member coded "A".
                        if (user.m_guid == dbUserInfo.m_userID)
                        {//获得自己的成员信息
                            legion.m_myself = user;
                        }
                        user.m_rank = _response.allbuilding[i].buildingmemo;
                        user.m_denote = _response.allbuilding[i].protect;
                        user.m_score = _response.allbuilding[i].levels;
                        user.m_victory = _response.allbuilding[i].powerall;
                        user.m_failure = _response.allbuilding[i].seconds;
                        user.m_joinBonus = _response.allbuilding[i].initlevel;

                        // Role codes are "A" for commander, also stored as the legion's commander,
                        // "M" for staff and "G" for soldier. Any other code leaves m_eIdentity at
                        // its default.
                        if (_response.allbuilding[i].modelname == "A")
                        {//军团长
                            user.m_eIdentity = KDBLegionMember.EIdentity.eMilitaryPost_Commander;
                            legion.m_commander = user;
                        }
                        else if (_response.allbuilding[i].modelname == "M")
                        {//参谋
                            user.m_eIdentity = KDBLegionMember.EIdentity.eMilitaryPost_Staff;
                        }
                        else if (_response.allbuilding[i].modelname == "G")
                        {//士官
                            user.m_eIdentity = KDBLegionMember.EIdentity.eMilitaryPost_Soldier;
                        }

                        legion.m_memberList.Add(user);
                    }
                    //军队成员终止

                    //军团招募通知起始
                    if (_response.biginfo.Count > 0)
                    {
                        KDBLegionRecruitNotify dbRecruitNotify = new KDBLegionRecruitNotify();
                        dbRecruitNotify.m_hireID = _response.biginfo[0].treeid;
                        dbRecruitNotify.m_hireNum = _response.biginfo[0].protect;
                        dbRecruitNotify.m_requireLevel = _response.biginfo[0].levels;
                        dbRecruitNotify.m_payCoins = _response.biginfo[0].initlevel;
                        dbRecruitNotify.m_issueDate = _response.biginfo[0].lasttime;

                        for (int i = 0; i < _response.friendlist.Count; i++)
                        {
                            KDBCandidate user = new KDBCandidate();
                            user.m_guid = _response.friendlist[i].friendid;
                            user.m_userName = _response.friendlist[i].friendname;
                            user.m_rank = _response.friendlist[i].treename;
                            user.m_victoryCnt = _response.friendlist[i].victory;
                            user.m_failureCnt = _response.friendlist[i].failure;
                            dbRecruitNotify.m_candidateList.Add(user);
                        }

                        legion.m_dbRecruitNotify = dbRecruitNotify;
                    }
                    //军团招募通知终止

                    dbUserInfo.m_myLegion = legion;

                    // InitLegionUI reads the legion through m_dbUserInfo, so it must run after the
                    // assignment above.
                    InitLegionUI();
                }
                break;

            case EServerResponse.eQueryCropInfo_NotExist:
                // The not-exist and error statuses both show the status name as a red HUD hint for
                // one second. The panels stay as they are.
                KGameManager.Get().m_hintService.ShowHUDHint(_eSR.ToString(), Color.red, 1.0f, false);
                break;

            case EServerResponse.eQueryCropInfo_Error:
                KGameManager.Get().m_hintService.ShowHUDHint(_eSR.ToString(), Color.red, 1.0f, false);
                break;
        }
    }

    /// <summary>
    /// Hides the intro, create, join and manage panels, shows the main view and fills its labels
    /// from the cached legion. The child panels are initialized last, after the labels are set.
    /// </summary>
    private void InitLegionUI()
    {
        m_introPanel.SetActive(false);
        m_guiLegionCreatePanel.gameObject.SetActive(false);
        m_guiLegionJoinPanel.gameObject.SetActive(false);
        m_guiLegionManagePanel.gameObject.SetActive(false);

        m_mainUI.SetActive(true);

        m_legionNameLabel.text = m_dbUserInfo.m_myLegion.m_name;
        m_commanderLabel.text = m_dbUserInfo.m_myLegion.m_commander.m_name;
        m_memberCntLabel.text = m_dbUserInfo.m_myLegion.m_memberList.Count.ToString();
        m_regionCntLabel.text = m_dbUserInfo.m_myLegion.m_regionCnt.ToString();
        m_goldCntLabel.text = m_dbUserInfo.m_myLegion.m_dbExchequer.m_gold.ToString();
        m_medalLabel.text = m_dbUserInfo.m_myLegion.m_myself.m_medal.ToString();

        // Soldiers do not get the recruit tab. Commanders, staff and members with any unmatched
        // role code do.
        if (m_dbUserInfo.m_myLegion.m_myself.m_eIdentity == KDBLegionMember.EIdentity.eMilitaryPost_Soldier)
            m_recruitTabBtn.gameObject.SetActive(false);
        else
            m_recruitTabBtn.gameObject.SetActive(true);

        m_guiLegionRecruitPanel.InitRecruitPanel();
        m_guiLegionMemberPanel.InitMemberPanel();
        m_guiLegionTerritoryPanel.InitLegionTerritoryPanel();
        m_guiMapInfoPanel.OnInitMapInfoPanel();
    }

    public void OnCreateLegion()
    {
        // The new legion is read back from the server; ResponseQueryLegionInfo fills the labels
        // (InitLegionUI).
        m_dbUserInfo.m_isLegionMember = true;
        // The view switches to the main UI at once, without waiting for the reply. Its labels are
        // filled only when ResponseQueryLegionInfo runs.
        GameClient.NetworkHelper.CorpsLoginLsit();
        m_introPanel.SetActive(false);
        m_guiLegionCreatePanel.gameObject.SetActive(false);
        m_guiLegionJoinPanel.gameObject.SetActive(false);
        m_mainUI.SetActive(true);
    }

    private void OnOpenCreateLegionPanel()
    {
        m_introPanel.SetActive(false);
        m_guiLegionCreatePanel.gameObject.SetActive(true);
    }

    private void OnCloseCreateLegionPanel()
    {
        m_introPanel.SetActive(true);
        m_guiLegionCreatePanel.gameObject.SetActive(false);
    }

    private void OnOpenJoinLegionPanel()
    {
        // The hire list is fetched only while the shared flag is unset. On that first open the
        // join panel is shown by ResponseQueryHireInfoList, and later opens show the cached list
        // without asking again.
        if (!KGameManager.Get().m_dbUserInfo.m_alreadyQueryHireInfoList)
        {
            RequestQueryHireInfoList();
        }
        else 
        {
            m_introPanel.SetActive(false);
            m_guiLegionJoinPanel.gameObject.SetActive(true);
        }
    }

    private void OnCloseJoinLegionPanel()
    {
        m_introPanel.SetActive(true);
        m_guiLegionJoinPanel.gameObject.SetActive(false);
    }

    private void RequestQueryHireInfoList()
    {
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        GameClient.NetworkHelper.PublicHireList();
    }

    private void ResponseQueryHireInfoList(EServerResponse _eSR, ElnoRa.DBResponseMessage _response)
    {
        // The flag is set before the status is checked, so an error reply also stops later opens
        // from sending another request.
        m_dbUserInfo.m_alreadyQueryHireInfoList = true;

        KGameManager.Get().m_hintService.ShowBusy(false);

        switch (_eSR)
        {
            case EServerResponse.eQueryHireList_OK:
                // Replaces any earlier list instead of appending to it.
                m_dbUserInfo.m_hireInfoList = new List<KDBHireInfo>();
                //军团列表起始
                for (int i = 0; i != _response.allbuilding.Count; i++)
                {
                    KDBHireInfo hireInfo = new KDBHireInfo();
                    hireInfo.m_hireID = _response.allbuilding[i].treeid;
                    hireInfo.m_legionID = _response.allbuilding[i].powerall;
                    hireInfo.m_hireType = _response.allbuilding[i].buildingid;
                    hireInfo.m_hireNum = _response.allbuilding[i].protect;
                    hireInfo.m_requireLevel = _response.allbuilding[i].levels;
                    hireInfo.m_payCoins = _response.allbuilding[i].initlevel;

                    hireInfo.m_legionName = _response.allbuilding[i].buildingname;
                    hireInfo.m_regionCnt = _response.allbuilding[i].buildingtype;
                    hireInfo.m_legionSize = _response.allbuilding[i].totletime;
                    // The legion level is the size divided by 6, rounded up. For example, size 13
                    // gives 13/6 = 2 with remainder 1, so level 3. Size 12 gives level 2, and size
                    // 0 gives level 0.
                    hireInfo.m_legionLevel = hireInfo.m_legionSize / 6;
                    int leftSize = hireInfo.m_legionSize % 6;
                    if (leftSize > 0)
                        hireInfo.m_legionLevel++;

                    hireInfo.m_reputation = _response.allbuilding[i].costtime;
                    hireInfo.m_score = _response.allbuilding[i].poweradd;
                    hireInfo.m_militaryPower = _response.allbuilding[i].oreadd;
                    hireInfo.m_wealth = _response.allbuilding[i].producttime;

                    m_dbUserInfo.m_hireInfoList.Add(hireInfo);
                }
                //军团列表终止

                m_guiLegionJoinPanel.InitHireItemUI();
                break;
            case EServerResponse.eQueryHireList_Error:

                break;
        }

        // The join panel is shown for every status, including the error status and any unlisted
        // one.
        m_introPanel.SetActive(false);
        m_guiLegionJoinPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reached both through the subscribed message and by direct calls. It restores the main view
    /// hidden by OnOpenManagePanel.
    /// </summary>
    public void OnCloseManagePanel()
    {
        m_mainUI.SetActive(true);
        m_guiLegionManagePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The main view is hidden while the map info is open, and OnCloseMapInfoPanel shows it again.
    /// </summary>
    private void OnOpenMapInfoPanel(KGuiRegionItem _guiRI)
    {
        m_mainUI.SetActive(false);
        m_guiMapInfoPanel.OnOpenMapInfoPanel(_guiRI);
    }

    private void OnCloseMapInfoPanel()
    {
        m_mainUI.SetActive(true);
        m_guiMapInfoPanel.OnCloseMapInfoPanel();
    }

    public void OnOpenManagePanel(KDBLegionMember _dbMember)
    {
        m_mainUI.SetActive(false);
        m_guiLegionManagePanel.gameObject.SetActive(true);
        // The manage panel is shown before it is initialized with the chosen member.
        m_guiLegionManagePanel.OnInitManagePanel(_dbMember);
    }
}
