/*
 * Connects the game client to its server, to native Android code for ads and in-app purchases, and
 * to the game's UI through emitted messages. Start launches a background request for server
 * information, and Update hands every queued network message to Utility.DealMessage on Unity's
 * main thread. Those messages end up in the public callback methods here, which either emit a
 * named KMsg for the UI or copy response fields into the shared KDBUserInfo. OnLoginSucceed fills
 * that object in a fixed order and then creates the native Java bridge. The ad and purchase
 * methods only act once that bridge exists.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Threading;

using GameClient;

using ElnoRa;
using LitJson;
using UnityEngine;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// A MonoBehaviour whose methods are mostly callbacks. Most of them log, emit a KMsg carrying their
/// arguments, or write into the KDBUserInfo cached in m_dbUserInfo. Many take a DBResponseMessage
/// whose field names are reused for unrelated data, so each handler's own mapping is the only guide
/// to what a field holds.
/// </summary>
public class KNetworkService : MonoBehaviour {

    /// <summary>
    /// Cached in Start from KGameManager.Get().m_dbUserInfo. Some handlers reach the same object
    /// through KGameManager directly. Any method that reads this field before Start has run sees
    /// null.
    /// </summary>
    KDBUserInfo m_dbUserInfo;

    /// <summary>
    /// True only after IabSetupReceiver gets a setup reply other than "Error". PurchaseItem's
    /// billing path does nothing while it is false, and OnLoginSucceed asks for setup only while it
    /// is false.
    /// </summary>
    public static bool initInApp = false;
    /// <summary>
    /// Written by BuyFinish and read by BuySucceed. BuyFinish's callback must arrive first, or the
    /// receipt check gets the previous value.
    /// </summary>
    public static string signature = string.Empty;
    /// <summary>
    /// Created once, in OnLoginSucceed, and shared by every instance because it is static. Every
    /// native call in this class checks it for null first, so ads and purchases do nothing before
    /// the first successful login.
    /// </summary>
    public static AndroidJavaClass adMobJavaClass = null;
    /// <summary>
    /// Chooses between the two purchase paths in PurchaseItem and gates billing setup at login.
    /// Nothing in this class assigns it, so it keeps its default of false unless set elsewhere.
    /// </summary>
    public static bool isIab = false;

    /// <summary>
    /// A first-in, first-out queue of SKUs for purchases made through the non-billing path.
    /// PurchaseItem appends to it, and BuyOK removes index 0 when a success callback arrives.
    /// Purchases are matched to callbacks only by this order.
    /// </summary>
    public static ArrayList buyids = new ArrayList();

    /// <summary>
    /// The signature NetworkInvoker.ReceiveServerInfoInvoke must have so it can be called
    /// asynchronously with the raw response text.
    /// </summary>
    public delegate void ReceiveServerInfoDelegate(string json);

    /// <summary>
    /// Runs on the worker thread started in Start, so the blocking HTTP call never holds up a
    /// frame. Any failure, including the 5000 ms timeout, is only logged, so the game carries on
    /// without server information.
    /// </summary>
    public void RequestServerInfo() {
        try {
            HttpWebRequest webRequest = WebRequest.Create(KGameManager.Get().m_platform.m_updateURL) as HttpWebRequest;
            webRequest.Method = "GET";
            webRequest.Timeout = 5000;
            HttpWebResponse response = (System.Net.HttpWebResponse)webRequest.GetResponse();
            StreamReader read = new StreamReader(response.GetResponseStream());
            string result = read.ReadToEnd();
            // The response and reader are closed before the result is handed on, so the connection
            // is released whether or not the handler succeeds.
            response.Close();
            read.Close();
            webRequest.Abort();
            if (result != null) {
                // BeginInvoke runs the handler asynchronously on a thread-pool thread. This worker
                // thread returns at once and never waits for the handler to finish.
                ReceiveServerInfoDelegate invoker = new ReceiveServerInfoDelegate(NetworkInvoker.ReceiveServerInfoInvoke);
                invoker.BeginInvoke(result, null, null);
            }
            
        } catch (Exception ex) {
            Debug.Log("RequestServerInfo error:" + ex.Message);
        }
    }

    /// <summary>
    /// The hook is installed before Init, and OnDestroy removes it. This object's lifetime
    /// therefore bounds when the purchase manager's hook is active.
    /// </summary>
    void Awake() {
        PurchasedManager.instance.installHook();
        PurchasedManager.instance.Init();
    }

    void OnDestroy() {
        PurchasedManager.instance.removeHook();
    }

	// Use this for initialization
	void Start () {
        // The server-info request goes on its own thread because GetResponse blocks for up to the
        // 5000 ms timeout.
        Thread t = new Thread(RequestServerInfo);
        t.Start();
        // Must run before any handler that reads m_dbUserInfo. A callback arriving before Start
        // would find the field null.
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        
	}

    /// <summary>
    /// Success callback for the non-billing purchase path. It only acts when the message matches
    /// the same app id string PurchaseItem sent and a queued SKU exists. In that case it removes
    /// the oldest SKU and asks the store panel to check it with an empty receipt.
    /// </summary>
    private void BuyOK(string msg)
    {
        if (msg == "YOUR_APP_ID" && buyids.Count > 0 && buyids[0] != null)
        {
            string tid = (string)buyids[0];
            buyids.RemoveAt(0);
            KGameManager.GetGuiStorePanel().checkReceipt(tid,string.Empty);
        }
    }

    /// <summary>
    /// Starts a purchase through the native bridge, and does nothing before login creates the
    /// bridge. With isIab true it calls "purchase" with the SKU, request code 10001 as a string,
    /// and a fresh payload, but only once billing setup has succeeded. Otherwise it goes through
    /// the position-based code table below.
    /// </summary>
    public void PurchaseItem(string strSKU)
    {
        if (adMobJavaClass != null)
        {
            if (isIab)
            {
                if (initInApp)
                {
                    int requestCode = 10001;
                    // The "N" format gives 32 hex digits with no hyphens, so each purchase gets a
                    // distinct payload string.
                    String developerPayload = Guid.NewGuid().ToString("N");
                    object[] parameters = new object[3] {strSKU,requestCode.ToString(),developerPayload};
                    adMobJavaClass.CallStatic("purchase",parameters);
                }
            }
            else
            {
                Debug.Log("dianxin PurchaseItem invoked!");
                // FindPosition turns the SKU into a position. Only positions 0, 1, 7 and 8 have a
                // code. Any other position leaves code as "none", so no native call is made and
                // nothing is queued.
                int flag = PurchasedManager.instance.FindPosition(strSKU);
                String code = "none";
                if (flag == 0)
                {
                    code = "90000678";
                }
                else if (flag == 1)
                {
                    code = "90000679";
                }
                else if (flag == 7)
                {
                    code = "90000612";
                }
                else if (flag == 8)
                {
                    code = "90000613";
                }
                if (!code.Equals("none"))
                {
                    // The SKU is queued just before the native call, so BuyOK can match the
                    // eventual callback in order.
                    buyids.Add(strSKU);
                    object[] parameters = new object[3] { "YOUR_APP_ID", "YOUR_APP_KEY",code};
                    adMobJavaClass.CallStatic("purchaseItem",parameters);
                }
            }
        }
    }

    /// <summary>
    /// Passes the callback's string straight back to the native "setupAPK" call. It is ignored
    /// until login has created the bridge.
    /// </summary>
    private void ApkDownloadSucceed(string msg)
    {
        if (adMobJavaClass != null)
        {
            object[] parameters = new object[1] { msg };
            adMobJavaClass.CallStatic("setupAPK", parameters);
        }
    }
    /// <summary>
    /// Only stores the message. BuySucceed reads it later as the purchase signature.
    /// </summary>
    private void BuyFinish(string msg)
    {
        signature = msg;
    }
    /// <summary>
    /// Billing success callback. The message is JSON with orderId, productId and developerPayload
    /// keys, and productId, the full JSON and the stored signature go to checkReceipt. A null
    /// message is reported to the store panel as a failed gold purchase with zero amounts.
    /// </summary>
    private void BuySucceed(string msg)
    {
        if (msg != null)
        {
            JsonData jsonData = JsonMapper.ToObject(msg);
            string orderId = jsonData["orderId"].ToString();
            string productId = jsonData["productId"].ToString();
            // orderId and developerPayload are read but only productId is used afterwards. Reading
            // them still requires all three keys to be present.
            string developerPayload = jsonData["developerPayload"].ToString();
            Debug.Log(msg + " BuySucceed invoked:" + productId);
            KGameManager.GetGuiStorePanel().checkReceipt(productId, msg,signature);
        }
        else
        {
            KGameManager.GetGuiStorePanel().BuyGoldInvoke(false, 0, 0, 0);
        }
    }

    /// <summary>
    /// Failed purchases get no handling here, so the UI gets no failure message from this callback.
    /// </summary>
    private void BuyFailed(string msg)
    {
    }

    /// <summary>
    /// Billing setup reply. The exact text "Error" marks failure; anything else is parsed as JSON
    /// with a "skus" array. A reply that is not valid JSON would throw after initInApp is already
    /// true.
    /// </summary>
    private void IabSetupReceiver(string msg)
    {
        if (msg.Equals("Error"))
        {
            initInApp = false;
            Debug.Log("IabSetup failed!");
        }
        else
        {
            // Set before parsing, so billing counts as ready even if the "skus" array is missing
            // and no price list is sent.
            initInApp = true;
            JsonData vj = LitJson.JsonMapper.ToObject(msg);
            if (vj != null && vj["skus"].IsArray)
            {
                List<StoreKitProduct> storeKitProductList = new List<StoreKitProduct>();

                for (int i = 0; i < vj["skus"].Count; i++)
                {
                    StoreKitProduct storeKitProduct = new StoreKitProduct();
                    storeKitProduct.productIdentifier = vj["skus"][i]["productId"].ToString();
                    storeKitProduct.price = vj["skus"][i]["price"].ToString();
                    // The SKU's "type" field is stored in currencySymbol, so the product's
                    // currency field holds whatever type string the native side sends.
                    storeKitProduct.currencySymbol = vj["skus"][i]["type"].ToString();
                    storeKitProduct.title = vj["skus"][i]["title"].ToString();
                    storeKitProduct.description = vj["skus"][i]["description"].ToString();
                    storeKitProductList.Add(storeKitProduct);

                    Debug.Log(string.Format(
                    "<StoreKitProduct>\nID: {0}\nTitle: {1}\nDescription: {2}\nPrice: {3}\nCurrency Symbol: {4}",
                    storeKitProduct.productIdentifier, storeKitProduct.title, storeKitProduct.description,
                    storeKitProduct.price, storeKitProduct.currencySymbol));

                }
                // The whole list is delivered once, after every SKU is parsed. An empty "skus"
                // array still delivers an empty list.
                KGameManager.GetGuiStorePanel().OnReceivePriceList(storeKitProductList);


            }
        }
    }

	/// <summary>
	/// Only turns the native banner-loaded event into a KMsg for the UI.
	/// </summary>
	private void OnBannerLoaded()
	{
		KMsg msg = new KMsg("OnBannerLoaded");
		msg.Emit(-1,true);
		
	}

    /// <summary>
    /// Ad positioning works only for users whose recordValue from login is above 0, and only once
    /// the bridge exists. The same guard is used in ShowAD and HideAD, matching the condition
    /// OnLoginSucceed uses before setupAds.
    /// </summary>
    public void SetPosition(float x, float y)
    {

        if (m_dbUserInfo.m_recordValue > 0 && adMobJavaClass != null)
        {
            object[] parameters = new object[2] { x, y };
            adMobJavaClass.CallStatic("setPos", parameters);
        }
    }

    /// <summary>
    /// Same guard as SetPosition, so this is a no-op for users without ads or before login.
    /// </summary>
    public void ShowAD()
    {
        if (m_dbUserInfo.m_recordValue > 0 && adMobJavaClass != null)
        {

            adMobJavaClass.CallStatic("showAD");
        }
    }

    public void HideAD()
    {
        if (m_dbUserInfo.m_recordValue > 0 && adMobJavaClass != null)
        {
            adMobJavaClass.CallStatic("hideAD");
        }
    }

    // Update is called once per frame
    void Update() {
		
		
       // Takes every queued network message at once each frame. Because Update runs on Unity's
       // main thread, Utility.DealMessage and the handlers it reaches can safely touch Unity
       // objects.
       MessageObject[] msgObjectArray = GameClient.MessageMgr.getInstace().GetAllMessage();
       if (msgObjectArray != null)
       {
           foreach (MessageObject o in msgObjectArray)
           {
               Utility.DealMessage(o);
           }
           // Clearing the local reference lets the array be collected before the next frame.
           msgObjectArray = null;
       }
    }

    /// <summary>
    /// RequestHostList only starts the request. PollHostList returns whatever the master server has
    /// delivered so far, so it is called later, typically repeatedly.
    /// </summary>
    public void RequestHostList() {
        GameClient.MasterServer.RequestHostList();
    }

    public GameClient.HostData[] PollHostList() {
        return GameClient.MasterServer.PollHostList();
    }

    public void CreateServer() {
        GameClient.Network.InitializeServer();
    }

    /// <summary>
    /// Connects by the host's guid only; the other fields of the HostData are not used.
    /// </summary>
    public void ConnectHostData(GameClient.HostData _hd) {
        GameClient.Network.Connect(_hd.guid);
    }

    /// <summary>
    /// Unregisters from the master server before disconnecting, so the host is removed from lists
    /// while the connection is still open.
    /// </summary>
    public void Disconnect() {
        GameClient.MasterServer.UnregisterHost();
        GameClient.Network.Disconnect();
    }

    /// <summary>
    /// Forces the disconnect first, then blocks the main thread for 500 ms before closing the
    /// network helper. This gives the disconnect half a second to go out before the helper shuts
    /// down.
    /// </summary>
    void OnApplicationQuit() {
        GameClient.Network.ForceQuitDisconnect();
		System.Threading.Thread.Sleep(500);
		NetworkHelper.Close();
    }

    // ---------------- Message  ----------------
    public void OnRequireNewVersion() {
        Debug.Log("KNetworkService--------------------OnRequireNewVersion");

        KMsg requireNewVersionMsg = new KMsg("OnRequireNewVersion");
        requireNewVersionMsg.Emit(-1, true);
    }

    /// <summary>
    /// Rebuilds the client's view of the player from the login response. The order matters:
    /// building templates come before the grade tree that looks them up by name. Techs, ranks and
    /// ammo come before InitUserInfo and before the unit, slot and attachment steps that look those
    /// tables up. The UI is told through "OnLoginSucceed" only after all tables are filled, and the
    /// native bridge is created last.
    /// </summary>
    public void OnLoginSucceed(ElnoRa.DBResponseMessage _responseMsg) {
		// The platform layer gets the raw response before any local state changes.
		KGameManager.Get().m_platform.OnLoginSuccess(_responseMsg);
		 
        //是否是新玩家
        if (_responseMsg.userinfo.isfree) {
            m_dbUserInfo.m_freeLotteryFlag = 1;
        } else {
            m_dbUserInfo.m_freeLotteryFlag = 0;
        }
        //更新新手教学状态 
        m_dbUserInfo.m_tutorialState = _responseMsg.userinfo.newstatus;
        //更新自动发射UI
        KGameManager.GetGuiPlayerSetting().UpdateAutoFireUI(m_dbUserInfo.CheckState(KDBUserInfo.EUserState.eUseAutoFire));
        //更新离线挂机UI
        KGameManager.GetGuiPlayerSetting().UpdateAIProxyUI(false);
        //新消息个数
        m_dbUserInfo.m_newMailNum = _responseMsg.userinfo.messagenum;


        //是否有长期投资
        if (_responseMsg.bakstr == "Y") {
            // bakstr is "Y" or "N" here. Any other value leaves m_isLongWait as it was.
            m_dbUserInfo.m_isLongWait = true;
        } else if (_responseMsg.bakstr == "N") {
            m_dbUserInfo.m_isLongWait = false;
        }
       
        //排行榜时间
        m_dbUserInfo.SetLeaderboardTimer(_responseMsg.userinfo.lasttime);

        //折扣比例

        m_dbUserInfo.m_buyRatio = _responseMsg.buyratio;
        //机器人数量
        m_dbUserInfo.m_aiCnt = _responseMsg.ainums;
        //最大代理数量
        m_dbUserInfo.m_maxPlayer = _responseMsg.maxplayers;

        //刷新时间
        m_dbUserInfo.m_waitingTime = _responseMsg.waitingtime;


        //军阶
        m_dbUserInfo.m_rank = _responseMsg.experiencename;
        // m_rank comes from the response's experiencename field, and experience comes from
        // userinfo.
        m_dbUserInfo.m_exp = _responseMsg.userinfo.experience;
        //胜场
        m_dbUserInfo.m_victoryCnt = _responseMsg.userinfo.power;
        //负场
        m_dbUserInfo.m_defeatCnt = _responseMsg.userinfo.slots;
        //金币数量
        m_dbUserInfo.m_gold.EncryptVar = _responseMsg.userinfo.coins;
        //粮食数量
        m_dbUserInfo.m_ore.EncryptVar = _responseMsg.userinfo.oreprice;
        //紫色结晶
        m_dbUserInfo.m_diamond.EncryptVar = _responseMsg.userinfo.diamonds;
        //白色卡牌数量
        m_dbUserInfo.m_tacticalCardNum = _responseMsg.userinfo.whitecard;
        //体力值
        m_dbUserInfo.m_power = _responseMsg.userinfo.energyvalue;
        //系统赠送的免费SP点数量
        m_dbUserInfo.m_freeSpNum = _responseMsg.userinfo.singlenums;
        //已购买的SP数量

        m_dbUserInfo.m_spCardNum = _responseMsg.userinfo.buynums;

        //战报双倍经验卡
        m_dbUserInfo.m_exp2Num = _responseMsg.userinfo.doublenum;

        //SP通关进度

        m_dbUserInfo.m_singleProgress = _responseMsg.userinfo.friendnum;

        //VIP 相关信息
        m_dbUserInfo.m_vipLevel = m_dbUserInfo.GetVipLevel(_responseMsg.userinfo.viplevel);
        // A VIP timer is created only for a nonzero VIP level, from the server's viptime. A
        // level-0 user keeps whatever m_vipTimer already held.
        if (m_dbUserInfo.m_vipLevel != 0) {
            m_dbUserInfo.m_vipTimer = new KTimer(_responseMsg.userinfo.viptime);
        }

        //广告相关信息
        m_dbUserInfo.m_adID = _responseMsg.userinfo.adid;
        // recordvalue decides whether ads are set up at all: above 0 enables setupAds and the
        // SetPosition, ShowAD and HideAD calls.
        m_dbUserInfo.m_recordValue = _responseMsg.userinfo.recordvalue;
        Debug.Log("ad id : "+m_dbUserInfo.m_adID);
        Debug.Log("recordValue: " + m_dbUserInfo.m_recordValue);

        //离线挂机
        m_dbUserInfo.m_canSummitOfflineExp = !_responseMsg.userinfo.isover;
        
        //玩家头像图片
        if (_responseMsg.userinfo.isonline == "N") {
            m_dbUserInfo.m_headIconIdx = 1;
        } else {
            m_dbUserInfo.m_headIconIdx = int.Parse(_responseMsg.userinfo.isonline);
        }


        //所有增益建筑
        foreach (ElnoRa.DBBuildingBase _bb in _responseMsg.buildingbase) {
            KDBBuildingTemplate bt = new KDBBuildingTemplate();
            bt.m_buildingTemplateID = _bb.buildingid;
            bt.m_buildingName = _bb.buildingname;
            // Building types 0 to 3 map to core, resource, research and production. Any other
            // number leaves m_eBuildingType at the template's default.
            switch (_bb.buildingtype) {
                case 0:
                    bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eCoreType;
                    break;
                case 1:
                    bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eResourceType;
                    break;
                case 2:
                    bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eResearchType;
                    break;
                case 3:
                    bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eProductionType;
                    break;
            }
            bt.m_startLevelIdx = _bb.initlevel;
            bt.m_totalLevels = _bb.totlelevels;
            // Templates are keyed by building name. The grade-tree loop and
            // OnRequestBuildingAllInvoke look them up by that name.
            m_dbUserInfo.m_mapBuildingTemplate.Add(bt.m_buildingName, bt);
        }
        //所有可升级建筑树
        foreach (ElnoRa.DBGradeTree _gt in _responseMsg.gradetreelist) {
            // Each grade-tree row names its template through treename, so every template must
            // already be in the map from the loop above. Levels are then keyed by their level
            // index within that template.
            KDBBuildingTemplate bt = (KDBBuildingTemplate)m_dbUserInfo.m_mapBuildingTemplate[_gt.treename];
            KDBLevel dbLevel = new KDBLevel();
            dbLevel.m_levelID = _gt.treeid;
            // The row's parentid becomes the next level id, and its experience field becomes the
            // level's production time.
            dbLevel.m_nextLevelID = _gt.parentid;
            dbLevel.m_levelIdx = _gt.levels;
            dbLevel.m_efficiency = _gt.efficiency;
            dbLevel.m_costOre = _gt.mineral;
            dbLevel.m_costPower = _gt.power;
            dbLevel.m_costTime = _gt.costtime;
            dbLevel.m_productTime = _gt.experience;
            bt.m_mapLevel.Add(dbLevel.m_levelIdx, dbLevel);
        }
        //所有被用户研究的科技
        foreach (ElnoRa.DBSkillInfo _si in _responseMsg.skillinfo) {
            KDBTechnology dbTech = new KDBTechnology();
            dbTech.m_techID = _si.skillid;
            dbTech.m_techTypeID = _si.skilltypeid;
            dbTech.m_techName = _si.skillname;
            dbTech.m_requireLevel = _si.studylevel;
            dbTech.m_costOre = _si.mineral;
            dbTech.m_costPower = _si.power;
            dbTech.m_costTime = _si.costtime;
            // Here slotcode 1 marks a tech as already researched. In the clothinginfo loop below,
            // the same field is used as a slot index.
            if (_si.slotcode == 1) {
                dbTech.m_eResearchState = KDBTechnology.EResearchState.eAlreadyResearch;
            }
            // Percentage bonuses are multiplied by m_percentScaleCoef. The mount fields below are
            // copied without scaling.
            dbTech.m_bonusArmor = _si.armoradd * m_dbUserInfo.m_percentScaleCoef;
            dbTech.m_bonusSpeed = _si.motility * m_dbUserInfo.m_percentScaleCoef;
            dbTech.m_bonusReloadSpeed = _si.critcoefficientadd * m_dbUserInfo.m_percentScaleCoef;
            dbTech.m_bonusHitRate = _si.hitrateadd * m_dbUserInfo.m_percentScaleCoef;
            dbTech.m_bonusDetectRange = _si.armadd * m_dbUserInfo.m_percentScaleCoef;
            dbTech.m_mountLaserSightCpt = _si.supplyadd;
            dbTech.m_mountLaserInterceptor = _si.dodgerateadd;
            dbTech.m_mountPlasmaStealthCpt = _si.productadd;
            // The applicable units come as one '|'-separated string. For example, "a|b" gives the
            // two-element array {"a","b"}.
            dbTech.m_applicableUnitList = _si.unit.Split(new char[] { '|' });
            // Each tech is indexed both by name and by id, so GetTechnology and GetTechnologyByID
            // resolve to the same object.
            m_dbUserInfo.m_mapTech.Add(dbTech.m_techName, dbTech);
            m_dbUserInfo.m_mapTechID.Add(dbTech.m_techID, dbTech);
        }
        //可升级的所有军阶等级
        int nextSlotNum = 1;
        foreach (ElnoRa.DBExperience _ep in _responseMsg.experiencelist) {
            KDBRank dbRank = new KDBRank();
            dbRank.m_rankID = _ep.experienceid;
            dbRank.m_rankLevel = _ep.levels;
            dbRank.m_nextRankID = _ep.nextid;
            dbRank.m_rankName = _ep.treename;

            //装甲槽
            dbRank.m_availableSlotNum = _ep.slotnum;
            // Only a rank whose slotnum equals the next expected count is recorded. With slotnums
            // 1,1,2,3 in order, ranks one, three and four fill slots 0, 1 and 2. If a count is
            // skipped, such as 1,3, the later slots stay unfilled.
            if (nextSlotNum == _ep.slotnum) {
                m_dbUserInfo.m_rankSlot[nextSlotNum - 1] = dbRank.m_rankName;
                nextSlotNum++;
            }

            //升级到下一级的要求
            dbRank.m_requireExp = _ep.experiencevalue;
            dbRank.m_bonusHitRate = _ep.hitrateadd * m_dbUserInfo.m_percentScaleCoef;
            dbRank.m_bonusReloadSpeed = _ep.critcoefficientadd * m_dbUserInfo.m_percentScaleCoef;
            dbRank.m_bonusDetectRange = _ep.armadd * m_dbUserInfo.m_percentScaleCoef;
            dbRank.m_bonusRepairSpd = _ep.repairadd * m_dbUserInfo.m_percentScaleCoef;
            dbRank.m_bonusOre = _ep.oreadd;
            m_dbUserInfo.m_mapRank.Add(dbRank.m_rankName, dbRank);
            // Ranks are indexed by name and by level, for lookups such as GetRankByExp.
            m_dbUserInfo.m_mapRankLevel.Add(dbRank.m_rankLevel, dbRank);
        }

        //所有弹药信息
        foreach (ElnoRa.DBUserEquipmentInfo _ue in _responseMsg.equipmentinfo) {
            KDBAmmo dbAmmo = new KDBAmmo();
            dbAmmo.m_ammoID = _ue.ammocode;
            dbAmmo.m_ammoTypeID = _ue.ammotypecode;
            dbAmmo.m_ammoName = _ue.ammoname;
            dbAmmo.m_damage = _ue.killvalue;
            dbAmmo.m_velSpd = _ue.flyspeed;
            dbAmmo.m_rotSpd = _ue.productspeed;
            dbAmmo.m_costOre = _ue.mineral;
            dbAmmo.m_costPower = _ue.power;
            dbAmmo.m_costTime = _ue.costtime;
            // Ammo quantity is stored through the EncryptVar wrapper like the currencies.
            dbAmmo.m_quantity.EncryptVar = _ue.ammonum;
            dbAmmo.m_productRatio = _ue.reach;
            m_dbUserInfo.m_mapAmmo.Add(dbAmmo.m_ammoName, dbAmmo);
            // The ammo-by-id map filled here is what ParseAttachment uses for "A" attachments, so
            // tasks and gift packs below can name their ammo.
            m_dbUserInfo.m_mapAmmoID.Add(dbAmmo.m_ammoID, dbAmmo);
        }


        //初始化 m_dbUserInfo
        m_dbUserInfo.InitUserInfo(false);

        //付费解锁插槽
        for (int i = 0; i != _responseMsg.allbuilding.Count; ++i) {
            string unitID = _responseMsg.allbuilding[i].buildingid;
            KDBUnit dbUnit = m_dbUserInfo.GetUnitByID(unitID);
            // A paid slot's index is its level minus 7. Level 7 marks m_paySlot[0], level 9 marks
            // m_paySlot[2]. Levels below 7 give a negative index, which throws.
            int slotIdx = _responseMsg.allbuilding[i].levels - 6 - 1;
            dbUnit.m_paySlot[slotIdx] = 1;
        }

        //所有单位信息
        foreach (ElnoRa.DBUserUnit _uu in _responseMsg.userunit) {
            // Units the user info does not know are skipped here, unlike the paid-slot loop above,
            // which uses the lookup result without a check.
            KDBUnit dbUnit = m_dbUserInfo.GetUnitByID(_uu.unitcode);
            if (dbUnit == null) {
                continue;
            }
            // "Y" unlocks the unit permanently. "T" unlocks it for unitnum as the timer interval,
            // with elapsed time reset to 0. Any other value leaves the lock type unchanged.
            if (_uu.isactive == "Y") //永久
            {
                dbUnit.m_eLockType = KDBUnit.ELockType.eUnlockForever;
            }
            if (_uu.isactive == "T") //有期限
            {
                dbUnit.m_eLockType = KDBUnit.ELockType.eUnlockByTime;
                dbUnit.m_unlockTimer.m_fInterval = _uu.unitnum;
                dbUnit.m_unlockTimer.m_fElps = 0.0d;
            }
        }
        

        //所有邮件信息
        m_dbUserInfo.ReadUserMailInfo();

        //所有武器上的插槽技能
        foreach (ElnoRa.DBSkillInfo _cs in _responseMsg.clothinginfo) {
            KDBUnit dbUnit = m_dbUserInfo.GetUnitByID(_cs.weaponid);
            // Slot techs are found by name, so the tech map must already be filled. slotcode is
            // the slot index on the unit named by weaponid.
            dbUnit.m_slots[_cs.slotcode] = m_dbUserInfo.GetTechnology(_cs.skillname);
        }

        //申请入军团请求
        m_dbUserInfo.m_waitApproveNum = _responseMsg.userinfo.waitingnum;
        m_dbUserInfo.m_unReadChatNum = _responseMsg.userinfo.unreadnum;
        //所有军团好友
        for (int i = 0; i != _responseMsg.friendlist.Count; ++i) {
            ElnoRa.DBUserFriends _uf = _responseMsg.friendlist[i];
            KDBPerson dbPerson = new KDBPerson();
            dbPerson.m_id = _uf.friendid;
            dbPerson.m_name = _uf.friendname;
            // A friend's VIP level is taken from the friendmsg field, and the head icon from
            // friendimg, where "N" again means icon 1.
            dbPerson.m_vipLevel = m_dbUserInfo.GetVipLevel(_responseMsg.friendlist[i].friendmsg);
            if (_uf.friendimg == "N") {
                dbPerson.m_headIconIdx = 1;
            } else {
                dbPerson.m_headIconIdx = int.Parse(_uf.friendimg);
            }

            dbPerson.m_rank = _uf.treename;
            //在线标志
            if (_uf.msgtype == 1) {
                dbPerson.IsOnline = true;
            } else {
                dbPerson.IsOnline = false;
            }
            //注册到全局变量
            m_dbUserInfo.RegisterFriend(dbPerson);
        }


        //所有任务信息
        foreach (ElnoRa.BatchInfo _bi in _responseMsg.tasklist) {
            // Tasks from tasklist are active, while tasks from taskinfo in the next loop are
            // inactive. Only active ones get their timer advanced.
            KDBTask dbTask = new KDBTask();
            dbTask.m_eState = KDBTask.EState.eActive;
            dbTask.m_taskTypeID = _bi.tasktypeid;
            dbTask.m_taskName = _bi.taskname;
            dbTask.m_taskDesc = _bi.taskmemo;
            dbTask.m_curStep = _bi.currnums;
            dbTask.m_totalStep = _bi.totlenums;
            dbTask.m_startDate = _bi.startdate;
            dbTask.m_finishDate = _bi.enddate;
            dbTask.m_validPeroid = _bi.validdate;
            // validdate is in days. For example, 2 days gives 2 × 24 × 3600 = 172800 seconds.
            float validInSec = dbTask.m_validPeroid * 24.0f * 3600.0f;
            dbTask.m_remainingTimer = new KTimer(validInSec);
            // The server's number is taken as seconds left. With 172800 valid seconds and number
            // 36000, elapsed becomes 136800.
            dbTask.m_remainingTimer.m_fElps = validInSec - (float)_bi.number;
            // Only "Y" sets the time limit; otherwise the task keeps its default.
            if (_bi.flag == "Y")
                dbTask.m_isTimeLimit = true;
            //任务附带物
            foreach (ElnoRa.DBMessageAttachment _ma in _bi.attachments) {
                KDBAttachment dbAtt = this.ParseAttachment(_ma);
                dbTask.m_attachmentList.Add(dbAtt);
            }
            m_dbUserInfo.m_taskList.Add(dbTask);
        }
        foreach (ElnoRa.BatchInfo _bi in _responseMsg.taskinfo) {
            KDBTask dbTask = new KDBTask();
            dbTask.m_eState = KDBTask.EState.eInactive;
            dbTask.m_taskTypeID = _bi.tasktypeid;
            dbTask.m_taskName = _bi.taskname;
            dbTask.m_taskDesc = _bi.taskmemo;
            dbTask.m_curStep = _bi.currnums;
            dbTask.m_totalStep = _bi.totlenums;
            dbTask.m_startDate = _bi.startdate;
            dbTask.m_finishDate = _bi.enddate;
            dbTask.m_validPeroid = _bi.validdate;
            float validInSec = dbTask.m_validPeroid * 24.0f * 3600.0f;
            // Inactive tasks get a full-length timer with no elapsed time set, so their countdown
            // starts from the whole period.
            dbTask.m_remainingTimer = new KTimer(validInSec);
            if (_bi.flag == "Y")
                dbTask.m_isTimeLimit = true;
            //任务附带物
            foreach (ElnoRa.DBMessageAttachment _ma in _bi.attachments) {
                KDBAttachment dbAtt = this.ParseAttachment(_ma);
                dbTask.m_attachmentList.Add(dbAtt);
            }
            m_dbUserInfo.m_taskList.Add(dbTask);
        }


        //--------------------------------------------

        //未查看邮件个数
        KGameManager.Get().m_entryState.m_mailNumHint.ShowMsgHint(m_dbUserInfo.GetUnReadMailNum() + m_dbUserInfo.m_newMailNum);
        //未查看世界聊天个数
        KGameManager.Get().m_entryState.m_worldChatNumHint.ShowMsgHint(0);
        //未查看的私聊个数和申请入军团的请求
        KGameManager.Get().m_entryState.m_personChatNumHint.ShowMsgHint(m_dbUserInfo.m_unReadChatNum + m_dbUserInfo.m_waitApproveNum);


        //礼包相关
        for (int ti = 0; ti < _responseMsg.packagetype.Count; ti++) {
            KDBGiftPack _dg = new KDBGiftPack();
            _dg.m_packID = _responseMsg.packagetype[ti].buildingid;
            _dg.m_title = _responseMsg.packagetype[ti].buildingname;
            _dg.m_desc = _responseMsg.packagetype[ti].buildingmemo;

            // For gift packs, buildingtype holds the number of attachments to read from
            // messageattachment. For example, 3 reads indices 0 to 2.
            for (int ni = _responseMsg.packagetype[ti].buildingtype, hbi = 0; hbi != ni; hbi++) {
                KDBAttachment dbAtt = this.ParseAttachment(_responseMsg.packagetype[ti].messageattachment[hbi]);
                _dg.m_dbAttachmentList.Add(dbAtt);
            }
            m_dbUserInfo.m_dbGiftPack.Add(_dg);
        }
        //是否有公会
        if (_responseMsg.userinfo.loginins == 1) {
            m_dbUserInfo.m_isLegionMember = true;
        } else {
            m_dbUserInfo.m_isLegionMember = false;
        }

        //--------------------------------------------
        //登录成功，通知UI更新
        KMsg1 msg = new KMsg1("OnLoginSucceed", _responseMsg);
        // The UI is notified only after every table above is filled, so listeners can read
        // complete user info.
        msg.Emit(-1, true);

        // The native bridge and its setup calls run only on the first successful login. Later
        // logins reuse the static instance and skip ad and billing setup.
        if (adMobJavaClass == null)
        {
            Debug.Log("KNetworkService--------------------setupUpdate--start");

            adMobJavaClass = new AndroidJavaClass("com.elnora.androidassaultcorps.GDTMainActivity");

            // The callback target name "NetworkService" is passed to the native side's
            // setupUpdate.
            object[] parameters = new object[1] { "NetworkService" };
            adMobJavaClass.CallStatic("setupUpdate",parameters);
            Debug.Log("KNetworkService--------------------setupUpdate" + _responseMsg.userinfo.recordvalue);
            // Ads are set up only for users with recordvalue above 0. They are hidden at once, so
            // nothing shows until ShowAD is called.
            if (_responseMsg.userinfo.recordvalue > 0)
            {
                object[] parameters2 = new object[1] { _responseMsg.userinfo.adid };
                adMobJavaClass.CallStatic("setupAds", parameters2);
                adMobJavaClass.CallStatic("hideAD");
            }


            // Billing setup is requested only on the billing path and only if it has not already
            // succeeded. Its outcome arrives in IabSetupReceiver.
            if (!initInApp && isIab)
            {
                object[] parameters1 = new object[2] { "YOUR_GOOGLE_PLAY_PUBLIC_KEY", PurchasedManager.instance.GetIapIDs };
                adMobJavaClass.CallStatic("setupIab", parameters1);
            }
            
        }
    }

    public void OnServerBusy() {
        Debug.Log("KNetworkService--------------------OnServerBusy");

        KMsg m = new KMsg("OnServerBusy");
        m.Emit(-1, true);
    }

    public void OnLoginFailed() {
        Debug.Log("KNetworkService--------------------OnLoginFailed");

        KMsg m = new KMsg("OnLoginFailed");
        m.Emit(-1, true);
    }

    //--------装配零部件--------------------------
    //查询建筑基本信息
    public void OnRequestBuildingBaseInvoke(List<ElnoRa.DBBuildingBase> _bbList, bool _isOK) {
        Debug.Log("KNetworkService--------------------OnRequestBuildingBaseInvoke:  " + _isOK);

        if (_isOK) {
            foreach (ElnoRa.DBBuildingBase _bb in _bbList) {
                KDBBuildingTemplate bt = new KDBBuildingTemplate();
                bt.m_buildingTemplateID = _bb.buildingid;
                bt.m_buildingName = _bb.buildingname;
                switch (_bb.buildingtype) {
                    case 0:
                        bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eCoreType;
                        break;
                    case 1:
                        bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eResourceType;
                        break;
                    case 2:
                        bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eResearchType;
                        break;
                    case 3:
                        bt.m_eBuildingType = KDBBuildingTemplate.EBuildingType.eProductionType;
                        break;
                }
                bt.m_startLevelIdx = _bb.initlevel;
                bt.m_totalLevels = _bb.totlelevels;
                KDBLevel dbLevel = new KDBLevel();
                dbLevel.m_levelID = _bb.treeid;
                dbLevel.m_levelIdx = bt.m_startLevelIdx;
                dbLevel.m_efficiency = _bb.productivity;
                dbLevel.m_costOre = _bb.mineral;
                dbLevel.m_costPower = _bb.power;
                dbLevel.m_costTime = _bb.costtime;
                dbLevel.m_productTime = _bb.producttime;
                // The level is keyed by the template's start level index, the same key the
                // building-state handler looks up.
                bt.m_mapLevel.Add(bt.m_startLevelIdx, dbLevel);
                m_dbUserInfo.m_mapBuildingTemplate.Add(bt.m_buildingName, bt);
            }
        } else {
            KGameManager.Get().m_hintService.ShowError("OnRequestBuildingBaseInvoke() - error");
        }
    }
    //查询所有建筑信息
    public void OnRequestBuildingAllInvoke(System.Collections.Generic.List<ElnoRa.DBAllBuilding> _abs, bool _isOK) {
        Debug.Log("KNetworkService--------------------OnRequestBuildingAllInvoke: " + _isOK);

        m_dbUserInfo.m_buildingList.Clear();
        if (_isOK) {
            foreach (ElnoRa.DBAllBuilding _ab in _abs) {
                KDBBuilding dbBD = m_dbUserInfo.CreateDBBuilding(_ab.buildingname);
                dbBD.m_userID = _ab.userid;
                dbBD.m_buildingID = _ab.kid;
                dbBD.m_dbBuildingTpl = m_dbUserInfo.m_mapBuildingTemplate[_ab.buildingname];
                dbBD.m_pos.x = _ab.mapx;
                dbBD.m_pos.y = _ab.mapy;
                dbBD.m_pos.z = _ab.mapz;
                dbBD.m_angleY = _ab.mapangle;
                dbBD.m_totalPower = _ab.powerall;
                dbBD.m_productID = _ab.productid;
                dbBD.m_remainingTime = _ab.seconds;
                dbBD.m_costTime = _ab.totletime;
                dbBD.m_curLevelIdx = _ab.levels;
                KDBLevel dbLevel = null;
                // When the template lacks the building's current level, a level is built from this
                // row and added to the template. Later buildings at that level then share it.
                if (!dbBD.m_dbBuildingTpl.m_mapLevel.TryGetValue(dbBD.m_curLevelIdx, out dbLevel)) {
                    dbLevel = new KDBLevel();
                    dbLevel.m_levelIdx = dbBD.m_curLevelIdx;
                    dbLevel.m_levelID = _ab.treeid;
                    dbLevel.m_efficiency = _ab.protect;
                    dbLevel.m_costOre = _ab.oreadd;
                    dbLevel.m_costPower = _ab.poweradd;
                    dbLevel.m_costTime = _ab.costtime;
                    dbLevel.m_productTime = _ab.producttime;
                    dbBD.m_dbBuildingTpl.m_mapLevel.Add(dbLevel.m_levelIdx, dbLevel);
                }

                // Status letters pick the state and which timer to restore. "I" is idle. "C"
                // construction, "U" upgrade, "O" ore, "P" power, "A" ammo and "S" research all set
                // elapsed time as total minus remaining. An unknown letter leaves the building's
                // default state.
                switch (_ab.status) {
                    case "I":
                        dbBD.m_eState = KDBBuilding.EState.eIdle;
                        break;
                    case "C":
                        dbBD.m_eState = KDBBuilding.EState.eUnderConstruction;
                        // For example, a 600-second build with 150 seconds left starts with 450
                        // seconds elapsed.
                        dbBD.m_constructionTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        dbBD.m_constructionTimer.m_fInterval = dbBD.m_costTime;
                        // Setting the wall timer's elapsed time equal to its interval makes that
                        // timer count as already complete for a building under construction.
                        dbBD.m_establishWallTimer.m_fElps = dbBD.m_establishWallTimer.m_fInterval;
                        break;
                    case "U":
                        dbBD.m_eState = KDBBuilding.EState.eUpGrading;
                        dbBD.m_upgradeTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        dbBD.m_upgradeTimer.m_fInterval = dbBD.m_costTime;
                        break;
                    case "O":
                        dbBD.m_eState = KDBBuilding.EState.eProducingOre;
                        dbBD.m_produceOreTimer.m_fInterval = dbBD.m_costTime;
                        dbBD.m_produceOreTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        break;
                    case "P":
                        dbBD.m_eState = KDBBuilding.EState.eProducingPower;
                        dbBD.m_producePowerTimer.m_fInterval = dbBD.m_costTime;
                        dbBD.m_producePowerTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        break;
                    case "A":
                        dbBD.m_eState = KDBBuilding.EState.eProducingAmmo;
                        // For ammo production, m_productID is an ammo id; for research it is a
                        // tech id, whose state is also switched to researching.
                        dbBD.m_curDBAmmo = m_dbUserInfo.GetAmmoByID(dbBD.m_productID);
                        dbBD.m_produceAmmoTimer.m_fInterval = dbBD.m_costTime;
                        dbBD.m_produceAmmoTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        break;
                    case "S":
                        dbBD.m_eState = KDBBuilding.EState.eResearching;
                        dbBD.m_curDBTech = m_dbUserInfo.GetTechnologyByID(dbBD.m_productID);
                        dbBD.m_curDBTech.m_eResearchState = KDBTechnology.EResearchState.eResearching;
                        dbBD.m_researchTimer.m_fInterval = dbBD.m_costTime;
                        dbBD.m_researchTimer.m_fElps = dbBD.m_costTime - dbBD.m_remainingTime;
                        break;
                }
                //总部特殊处理
                if (dbBD.m_dbBuildingTpl.m_buildingName == "HQ") {
                    m_dbUserInfo.m_dbHQBuilding = dbBD;
                }
                m_dbUserInfo.m_buildingList.Add(dbBD);
            }
            // The busy indicator is cleared on both success and failure.
            KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        } else {
            KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
            KGameManager.Get().m_hintService.ShowError("OnRequestBuildingAllInvoke() - error");
        }
    }
    //布置3D总部[id]里面的资源点
    public void OnRequestPutBuildingInfoInvoke(ElnoRa.DBBuildingCore _bc, bool _isOK) {
        Debug.Log("KNetworkService--------------------OnRequestPutBuildingInfoInvoke:   " + _isOK);

        KMsg2 msg = new KMsg2("OnRequestPutBuildingInfoInvoke", _bc, _isOK);
        msg.Emit(-1, true);
    }
    //查找建筑升级信息
    public void OnFindBuildingInfobyNextLevelInvoke(ElnoRa.DBGradeTree _gt, bool _isOK) {
        Debug.Log("KNetworkService--------------------OnFindBuildingInfobyNextLevelInvoke:  " + _isOK);

        KMsg2 msg = new KMsg2("OnFindBuildingInfobyNextLevelInvoke", _gt, _isOK);
        msg.Emit(-1, true);
    }
    //更新建筑等级
    public void UpdateNextLevelInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------UpdateNextLevelInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("OnUpdateNextLevelInvoke", _isOK);
        msg.Emit(-1, true);
    }

    //收集粮食和能源
    public void ProductOreOrPowerInvoke(bool _isOre, bool _isOK) {
        Debug.Log("KNetworkService--------------------ProductOreOrPowerInvoke: " + _isOK);

        KMsg2 msg = new KMsg2("OnProduceOreOrPowerInvoke", _isOre, _isOK);
        msg.Emit(-1, true);
    }
    //查询弹药生产信息
    public void FindProductAmmoInvoke(List<ElnoRa.DBAmmoInfo> _dbAmmoInfo, bool _isOK) {
        Debug.Log("KNetworkService--------------------FindProductAmmoInvoke: " + _isOK);

        KMsg2 msg = new KMsg2("OnFindProductAmmoInvoke", _dbAmmoInfo, _isOK);
        msg.Emit(-1, true);
    }
    //查询技能研究信息
    public void FindProductSkillInvoke(List<ElnoRa.DBSkillInfo> _dbSkillInfo, bool _isOK) {
        Debug.Log("KNetworkService--------------------FindProductSkillInvoke: " + _isOK);

        KMsg2 msg = new KMsg2("OnFindProductSkillInvoke", _dbSkillInfo, _isOK);
        msg.Emit(-1, true);
    }
    //研发弹药
    public void ProductAmmoInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------ProductAmmoInvoke: " + _isOK);

        KMsg1 m = new KMsg1("OnProductAmmoInvoke", _isOK);
        m.Emit(-1, true);
    }
    //研究技能
    public void ProductSkillInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------ProductSkillInvoke: " + _isOK);

        KMsg1 m = new KMsg1("OnProductSkillInvoke", _isOK);
        m.Emit(-1, true);
    }


    //查询每种武器对该技能的加速情况
    public void FindWeaponSkillInvoke(List<ElnoRa.DBSkillInfo> _skillList, bool _isOK) {
        Debug.Log("KNetworkService--------------------FindWeaponSkillInvoke: " + _isOK);

        KMsg2 msg = new KMsg2("OnFindWeaponSkillInvoke", _skillList, _isOK);
        msg.Emit(-1, true);
    }

    //装配成功, 通知界面刷新
    public void PutOnComponent() {
        Debug.Log("KNetworkService--------------------PutOnComponent");

        KMsg m = new KMsg("OnPutOnComponent");
        m.Emit(-1, true);
    }
    //卸载成功, 通知界面刷新
    public void TakeOffComponent() {
        Debug.Log("KNetworkService--------------------TakeOffComponent");

        KMsg m = new KMsg("OnTakeOffComponent");
        m.Emit(-1, true);
    }
    //装配或卸载失败, 通知界面刷新
    public void OnPutOnOrTakeOffComponentFailed() {
        // A failed mount or unmount only clears the busy indicator and sends no message.
        Debug.Log("KNetworkService--------------------OnPutOnOrTakeOffComponentFailed");
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
    }

    //采购成功
    public void BuySomethingByOreInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------BuySomethingByOreInvoke: " + _isOK);

        KMsg1 m = new KMsg1("OnBuySomethingByOreInvoke", _isOK);
        m.Emit(-1, true);
    }
    //用金币兑换粮食
    public void BuyOreByCoinsInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------BuyOreByCoinsInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("OnBuyOreByGoldInvoke", _isOK);
        msg.Emit(-1, true);
    }

    //用金币解锁
    public void BuySlotInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------BuySlotInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("BuySlotInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //充值获得金币
    public void BuyGoldInvoke(bool _isOK, int _typeID, int _buyGold, int _bonusGold) {
        Debug.Log("KNetworkService--------------------BuyGoldInvoke: " + _isOK);

        // Forwards the purchase result with its type id, bought amount and bonus amount.
        // BuySucceed sends a failure through the store panel's own BuyGoldInvoke with all three
        // set to 0.
        KMsg4 msg = new KMsg4("BuyGoldInvoke", _isOK, _typeID, _buyGold, _bonusGold);
        msg.Emit(-1, true);
    }

    //军阶解锁
    public void UpgradeRank(bool _isUpgrade) {
        Debug.Log("KNetworkService--------------------UpgradeRank: " + _isUpgrade);

        KMsg1 msg = new KMsg1("UpgradeRank", _isUpgrade);
        msg.Emit(-1, true);
    }

    //--------获取玩家、军衔、排行榜信息-------------
    //创建玩家成功
    public void CreateUserSucceed() {
        Debug.Log("KNetworkService--------------------CreateUserSucceed");

        KMsg m = new KMsg("CreateUserSucceed");
        m.Emit(-1, true);
    }
    //创建玩家失败
    public void CreateUserFailed() {
        Debug.Log("KNetworkService--------------------CreateUserFailed");

        KMsg m = new KMsg("CreateUserFailed");
        m.Emit(-1, true);
    }

    //更换玩家头像
    public void ModifyImageInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------ModifyImageInvoke: " + _isOK);

        KMsg1 m = new KMsg1("OnChangeHeadIconInvoke", _isOK);
        m.Emit(-1, true);
    }
    //查询排行榜信息
    public void FindRankInfoInvoke(bool _isOK, ElnoRa.DBResponseMessage _response) {
        m_dbUserInfo.m_dbLeaderboardItemList.Clear();
        if (_isOK) {
            //昨天排行榜个人积分
            m_dbUserInfo.m_yesterdayLBI = new KDBLeaderBoardItem();
            // Yesterday's rank position is read from the energy field. If it is the local user's
            // own entry, the local name replaces the server's.
            m_dbUserInfo.m_yesterdayLBI.m_idx = _response.userinfo.energy;
            m_dbUserInfo.m_yesterdayLBI.m_userID = _response.userinfo.userid;
            m_dbUserInfo.m_yesterdayLBI.m_userName = _response.userinfo.username;
            if (m_dbUserInfo.m_yesterdayLBI.m_userID == m_dbUserInfo.m_userID) {
                m_dbUserInfo.m_yesterdayLBI.m_userName = m_dbUserInfo.m_userName;
            }

            m_dbUserInfo.m_yesterdayLBI.m_exp = _response.userinfo.experience;
            m_dbUserInfo.m_yesterdayLBI.m_dbRank = m_dbUserInfo.GetRankByExp(m_dbUserInfo.m_yesterdayLBI.m_exp);
            m_dbUserInfo.m_yesterdayLBI.m_victoryCnt = _response.userinfo.power;
            m_dbUserInfo.m_yesterdayLBI.m_defeatedCnt = _response.userinfo.slots;
            // Fights are wins plus losses. For example, 12 wins and 5 losses give 17.
            m_dbUserInfo.m_yesterdayLBI.m_fightCnt = m_dbUserInfo.m_yesterdayLBI.m_victoryCnt + m_dbUserInfo.m_yesterdayLBI.m_defeatedCnt;
        }

        for (int i = 0; i < _response.buildingbase.Count; i++) {
            KDBLeaderBoardItem dbLBI = new KDBLeaderBoardItem();
            // Each buildingbase row holds a leaderboard entry: initlevel is the position,
            // buildingid the user id, buildingname the name, productivity the experience, poweradd
            // the wins and oreadd the losses.
            dbLBI.m_idx = _response.buildingbase[i].initlevel;
            dbLBI.m_userID = _response.buildingbase[i].buildingid;
            dbLBI.m_userName = _response.buildingbase[i].buildingname;
            // An empty name becomes the local user's name for the local entry, or the localized
            // anonymous label for anyone else.
            if (dbLBI.m_userName == string.Empty) {
                if (dbLBI.m_userID == m_dbUserInfo.m_userID)
                    dbLBI.m_userName = m_dbUserInfo.m_userName;
                else
                    dbLBI.m_userName = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_AnonymousUser);
            }

            dbLBI.m_exp = _response.buildingbase[i].productivity;
            dbLBI.m_dbRank = m_dbUserInfo.GetRankByExp(dbLBI.m_exp);

            //pvp 和 pve战绩 
            dbLBI.m_victoryCnt = _response.buildingbase[i].poweradd;
            dbLBI.m_defeatedCnt = _response.buildingbase[i].oreadd;
            dbLBI.m_fightCnt = dbLBI.m_victoryCnt + dbLBI.m_defeatedCnt;

            m_dbUserInfo.m_dbLeaderboardItemList.Add(dbLBI);
        }

        KMsg1 msg = new KMsg1("OnFindRankInfoInvoke", _isOK);
        msg.Emit(-1, true);
    }

    //------------工具包装备-------------
    //查找幸运工物
    public void UserLotteryInvoke(ElnoRa.DBResponseMessage _response, bool _isOK) {
        // On success, bakstr and baknum from the response go with the message. On failure, an
        // empty string and 0 go out instead.
        if (_isOK) {
            KMsg3 msg = new KMsg3("UserLotteryInvoke", true, _response.bakstr, _response.baknum);
            msg.Emit(-1, true);
        } else {
            KMsg3 msg = new KMsg3("UserLotteryInvoke", false, string.Empty, 0);
            msg.Emit(-1, true);
        }
    }
    //幸运工物加速
    public void SpeedUpInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------SpeedUpInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("SpeedUpInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //用金币买单位
    public void BuyUnitByCoinsInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------BuyUnitByCoinsInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("BuyUnitByCoinsInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //用金币解锁单位/重命名
    public void BuyUnlimitsOrRenameByCoinsInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------BuyUnlimitsOrRenameByCoinsInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("BuyUnlimitsOrRenameByCoinsInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //免费SP
    public void GetSingleInvoke(int _freeCnt, bool _isOK) {
        Debug.Log("KNetworkService--------------------GetSingleInvoke: " + _isOK);

        KMsg2 m = new KMsg2("GetSingleInvoke", _freeCnt, _isOK);
        m.Emit(-1, true);
    }

    //--------------站内信--------------
    //收到
    public void ReceiveMessageInvoke(ElnoRa.DBResponseMessage _response) {
        Debug.Log("KNetworkService--------------------ReceiveMessageInvoke");
        this.ParseMessage(_response);
        if (KGameManager.GetGuiMailPanel().gameObject.activeSelf) {
            KGameManager.GetGuiMailPanel().UpdateUI(0);
        } else {
            KGameManager.Get().m_entryState.m_mailNumHint.ShowMsgHint(m_dbUserInfo.GetUnReadMailNum());
        }
    }
    //阅读系统邮件
    public void ReadSystemMessageInvoke(ElnoRa.DBResponseMessage _response, bool _isOK) {
        Debug.Log("KNetworkService--------------------ReadSystemMessageInvoke: " + _isOK);

        // Messages are parsed only on success, but the done message is emitted either way so the
        // UI can end its wait.
        if (_isOK) {
            this.ParseMessage(_response);
        }
        KMsg1 m = new KMsg1("OnReadSystemMessageDone", _isOK);
        m.Emit(-1, true);
    }
    //解析SystemMsg
    private int ParseMessage(ElnoRa.DBResponseMessage _response) {
        for (int i = 0; i < _response.buildingbase.Count; i++) {
            KDBMsg dbMsg = new KDBMsg();
            dbMsg.m_msgType = _response.buildingbase[i].productivity.ToString();
            dbMsg.m_sender = _response.buildingbase[i].buildingname;
            dbMsg.m_sendDate = _response.buildingbase[i].buildingmemo;
            dbMsg.m_message = _response.buildingbase[i].buildingid;

            // The loop reads exactly power attachments. For example, power 2 reads
            // messageattachment[0] and [1].
            for (int n = _response.buildingbase[i].power, j = 0; j != n; j++) {
                KDBAttachment dbAtt = this.ParseAttachment(_response.buildingbase[i].messageattachment[j]);
                dbMsg.m_dbAttachmentList.Add(dbAtt);
            }

            m_dbUserInfo.m_dbMsgList.Add(dbMsg);
        }

        return _response.buildingbase.Count;
    }
    //解析系统邮件中的附件信息
    public KDBAttachment ParseAttachment(ElnoRa.DBMessageAttachment _attachment) {
        KDBAttachment dbAtt = new KDBAttachment();
        //类型
        string typeCode = _attachment.attachmenttype;
        //数量
        dbAtt.m_count = _attachment.attachmentnum;
        //描述
        dbAtt.m_desc = _attachment.attachment;

        if (typeCode.Equals("O")) {
            dbAtt.m_attachmentType = "ore";
        } else if (typeCode.Equals("A")) {
            dbAtt.m_attachmentType = "ammo";
            // Ammo attachments look up the ammo name by code, so the ammo map from login must
            // already be filled and contain that code.
            dbAtt.m_ammoName = m_dbUserInfo.GetAmmoByID(_attachment.attachmentcode).m_ammoName;
        } else if (typeCode.Equals("C")) {
            dbAtt.m_attachmentType = "gold";
        } else if (typeCode.Equals("D")) {
            dbAtt.m_attachmentType = "exp2";
        }

        return dbAtt;
    }

    //---------手机端使用------------
    //添加粮食(或/加金币)成功
    public void AddOreOrCoinsInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------AddOreOrCoinsInvoke: " + _isOK);

        KMsg1 m = new KMsg1("AddOreOrCoinsInvoke", _isOK);
        m.Emit(-1, true);
    }
    //添加弹药数量成功
    public void AddAmmoInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------AddAmmoInvoke: " + _isOK);

        KMsg1 m = new KMsg1("AddAmmoInvoke", _isOK);
        m.Emit(-1, true);
    }
    //添加战报双倍经验卡成功
    public void AddExp2Invoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------AddExp2Invoke: " + _isOK);

        KMsg1 m = new KMsg1("AddExp2Invoke", _isOK);
        m.Emit(-1, true);
    }



    //----------------------------------------------------
    //群发信息
    public void SendMsgToOnlineUsersInvoke(bool _isOK) {
        KMsg1 msg = new KMsg1("SendMsgToOnlineUsersInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //私发信息
    public void SendMessageToUserInvoke(bool _isOK, bool _isOnline) {
        KMsg2 msg = new KMsg2("SendMessageToUserInvoke", _isOK, _isOnline);
        msg.Emit(-1, true);
    }
    //收到伙伴广播的世界信息
    public void ReceiveWorldChat(string _userName, string _rank, string _text, string _vipID) {
        // An empty sender is shown as anonymous and does not raise the unread world-chat count.
        // Named senders increase the count and refresh the hint.
        int vipLevel = m_dbUserInfo.GetVipLevel(_vipID);
        if (_userName.Length == 0) {
            m_dbUserInfo.AddWorldChat(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_AnonymousUser), _rank, _text, vipLevel);
        } else {
            m_dbUserInfo.m_newWorldChatNum++;
            KGameManager.Get().m_entryState.m_worldChatNumHint.ShowMsgHint(m_dbUserInfo.m_newWorldChatNum);
            m_dbUserInfo.AddWorldChat(_userName, _rank, _text, vipLevel);
        }
    }
    //收到上线
    public void ReceiveFriendOnline(string _guid) {
        // Events for guids that are not registered friends are ignored. This also holds for going
        // offline and for private chat below.
        KDBPerson dbPerson = m_dbUserInfo.GetDBPersonByGuid(_guid);
        if (dbPerson == null) return;
        dbPerson.IsOnline = true;
    }
    //收到下线
    public void ReceiveFriendOffline(string _guid) {
        KDBPerson dbPerson = m_dbUserInfo.GetDBPersonByGuid(_guid);
        if (dbPerson == null) return;
        dbPerson.IsOnline = false;
        // Going offline also emits "RemoveFriendRoom" for that friend's guid.
        RemoveFriendRoom(_guid);
    }
    //私聊
    public void ReceivePersonChat(string _guid, string _text) {
        KDBPerson dbPerson = m_dbUserInfo.GetDBPersonByGuid(_guid);
        if (dbPerson == null) return;
        dbPerson.IsOnline = true;
        // An incoming private chat also marks the sender online and stamps the message with the
        // local time at receipt.
        dbPerson.AddPersonChat(dbPerson.m_name, dbPerson.m_rank, _text, System.DateTime.Now.ToString(), true, false);
        m_dbUserInfo.m_onlinePersonChatInfo++;
        // The personal-chat hint is the sum of live chats, unread offline chats and pending join
        // requests, the same sum used in OnlineRequestFriend.
        KGameManager.Get().m_entryState.m_personChatNumHint.ShowMsgHint(m_dbUserInfo.m_onlinePersonChatInfo + m_dbUserInfo.m_unReadChatNum + m_dbUserInfo.m_waitApproveNum);
    }
    //请求好友
    public void RequestFriendInvoke(string _result) {
        Debug.Log("RequestFriendInvoke() : " + _result);
        KMsg1 msg = new KMsg1("RequestFriendInvoke", _result);
        msg.Emit(-1, true);
    }
    //接收所有离线信息
    public void FindUnreadMessageInvoke(ElnoRa.DBResponseMessage _response) {
        // On "OK", the unread offline count moves into the live count and is then zeroed, so the
        // hint total stays the same. Each stored message is then added to its friend's chat. The
        // treename field holds the message's time string.
        if (_response.result.Equals("OK")) {
            KGameManager.Get().m_dbUserInfo.m_onlinePersonChatInfo += KGameManager.Get().m_dbUserInfo.m_unReadChatNum;
            KGameManager.Get().m_dbUserInfo.m_unReadChatNum = 0;

            for (int i = 0; i < _response.friendlist.Count; i++) {
                KDBPerson dbPerson = m_dbUserInfo.GetDBPersonByGuid(_response.friendlist[i].friendid);
                // The method returns at the first friend id not found, so messages listed after it
                // are not added.
                if (dbPerson == null) return;
                dbPerson.AddPersonChat(dbPerson.m_name, dbPerson.m_rank, _response.friendlist[i].friendmsg,
                    _response.friendlist[i].treename, true, true);
            }

        }
    }

    //查看申请加入军团的请求
    public void FindRequestFriendInvoke(ElnoRa.DBResponseMessage _response) {
        Debug.Log("FindRequestFriendInvoke() : " + _response.result);
        // On "OK", pending requests move into the live chat count the same way. Each listed
        // request is then appended, with msgtype stored as its online flag.
        if (_response.result.Equals("OK")) {
            KGameManager.Get().m_dbUserInfo.m_onlinePersonChatInfo += KGameManager.Get().m_dbUserInfo.m_waitApproveNum;
            KGameManager.Get().m_dbUserInfo.m_waitApproveNum = 0;

            for (int i = 0; i < _response.friendlist.Count; i++) {
                KDBRequestFriend dbRF = new KDBRequestFriend();
                dbRF.m_userID = _response.friendlist[i].friendid;
                dbRF.m_name = _response.friendlist[i].friendname;
                dbRF.m_rankID = _response.friendlist[i].treename;
                dbRF.m_headIcon = _response.friendlist[i].friendimg;
                dbRF.m_verifyMsg = _response.friendlist[i].friendmsg;
                dbRF.m_isOnline = _response.friendlist[i].msgtype;
                m_dbUserInfo.m_dbRequestFriendList.Add(dbRF);
            }

            KMsg1 msg = new KMsg1("FindRequestFriendInvoke", true);
            msg.Emit(-1, true);

        } else {
            KMsg1 msg = new KMsg1("FindRequestFriendInvoke", false);
            msg.Emit(-1, true);
        }
    }

    //同意/拒绝 加入军团
    public void DealRequestFriendInvoke(bool _isOK) {
        KMsg1 msg = new KMsg1("DealRequestFriendInvoke", _isOK);
        msg.Emit(-1, true);
    }

    //　在线删除军团伙伴
    public void ReceiveOnlineRemoveFriend(string _guid) {
        // UnRegisterFriend returns the removed friend, and the UI is told only when someone was
        // actually removed.
        KDBPerson dbPerson = m_dbUserInfo.UnRegisterFriend(_guid);
        if (dbPerson != null) {
            KMsg1 msg = new KMsg1("ReceiveOnlineRemoveFriend", dbPerson);
            msg.Emit(-1, true);
        }
    }

    //　删除军团伙伴
    public void RemoveFriendsInvoke(bool _isOK) {
        Debug.Log("RemoveFriendsInvoke : " + _isOK);
        KMsg1 msg = new KMsg1("RemoveFriendsInvoke", _isOK);
        msg.Emit(-1, true);
    }

    //接收军团伙伴申请
    public void OnlineRequestFriend(string _guid, string _name, string _rank, string _headIcon, string _text) {
        Debug.Log("OnlineRequestFriend : " + _name);
        KDBRequestFriend dbRF = new KDBRequestFriend();
        dbRF.m_userID = _guid;
        dbRF.m_name = _name;
        dbRF.m_rankID = _rank;
        dbRF.m_headIcon = _headIcon;
        dbRF.m_verifyMsg = _text;
        // A request received live always counts as online. It raises the pending count and
        // refreshes the same combined hint as private chat.
        dbRF.m_isOnline = 1;
        m_dbUserInfo.m_dbRequestFriendList.Add(dbRF);
        m_dbUserInfo.m_waitApproveNum++;
        KGameManager.Get().m_entryState.m_personChatNumHint.ShowMsgHint(m_dbUserInfo.m_onlinePersonChatInfo + m_dbUserInfo.m_unReadChatNum + m_dbUserInfo.m_waitApproveNum);

        KMsg msg = new KMsg("ShowOnlineRequestFriendInfo");
        msg.Emit(-1, true);
    }

    public void OnlineAgreedToMakeFriends(string _guid, string _name, string _rank, string _headIcon) {
        Debug.Log("AgreedToMakeFriends: " + _name);

        KDBPerson dbPerson = new KDBPerson();
        dbPerson.m_id = _guid;
        dbPerson.m_name = _name;
        // "N" again means head icon 1; any other value must parse as an integer.
        if (_headIcon == "N") {
            dbPerson.m_headIconIdx = 1;
        } else {
            dbPerson.m_headIconIdx = int.Parse(_headIcon);
        }
        dbPerson.m_rank = _rank;
        dbPerson.IsOnline = true;
        // "AddNewFriend" is emitted only when RegisterFriend reports the person was newly
        // registered.
        if (KGameManager.Get().m_dbUserInfo.RegisterFriend(dbPerson)) {
            KMsg1 msg = new KMsg1("AddNewFriend", dbPerson);
            msg.Emit(-1, true);
        }
    }

    //返回军团名录
    public void SubscribeMasterInvoke(bool _isOK, List<ElnoRa.DBUserFriends> _friendRoomList) {
        Debug.Log("SubscribeMasterInvoke: " + _isOK);
        // The room list is cleared before the result is checked, so on failure it stays empty. The
        // message is emitted either way.
        m_dbUserInfo.m_roomList.Clear();
        if (_isOK) {
            //刷新频道伙伴
            for (int i = 0; i != _friendRoomList.Count; ++i) {
                KDBRoom dbRoom = new KDBRoom();
                dbRoom.m_guid = _friendRoomList[i].friendid;
                dbRoom.m_name = _friendRoomList[i].treename;
                m_dbUserInfo.m_roomList.Add(dbRoom);
            }
        }
        KMsg msg = new KMsg("SubscribeMasterInvoke");
        msg.Emit(-1, true);
    }


    public void AddFriendRoom(string _guid, string _name) {
        KMsg2 m = new KMsg2("AddFriendRoom", _guid, _name);
        m.Emit(-1, true);
    }

    public void RemoveFriendRoom(string _guid) {
        KMsg1 m = new KMsg1("RemoveFriendRoom", _guid);
        m.Emit(-1, true);
    }



    //----------------任务--------------------
    //接收任务
    public void ReceiveTaskInvoke(bool _isOK) {
        KMsg1 m = new KMsg1("ReceiveTaskInvoke", _isOK);
        m.Emit(-1, true);
    }
    //完成任务
    public void FinishTask(string _taskTypeID) {
        for (int i = 0; i != m_dbUserInfo.m_taskList.Count; ++i) {
            if (m_dbUserInfo.m_taskList[i].m_taskTypeID == _taskTypeID) {
                m_dbUserInfo.m_taskList[i].m_eState = KDBTask.EState.eFinish;
                string hintMsg = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_CongratulationFinishTask) + " : " + m_dbUserInfo.m_taskList[i].m_taskName + " !";
                KGameManager.Get().m_hintService.ShowHUDHint(hintMsg, Color.yellow, 5.0f, false);

                m_dbUserInfo.m_taskList[i].GiveTaskAward();
                break;
            }
        }
    }
    //推进任务
    public void AdvanceTask(string _taskTypeID) {
        // Adds one step to the first task with this type id.
        for (int i = 0; i != m_dbUserInfo.m_taskList.Count; ++i) {
            if (m_dbUserInfo.m_taskList[i].m_taskTypeID == _taskTypeID) {
                m_dbUserInfo.m_taskList[i].m_curStep++;
                break;
            }
        }
    }

    //玩家取消任务
    public void CancelTask(string _taskTypeID) {
        // A cancelled task is disabled, not removed, so it stays in m_taskList.
        for (int i = 0; i != m_dbUserInfo.m_taskList.Count; ++i) {
            if (m_dbUserInfo.m_taskList[i].m_taskTypeID == _taskTypeID) {
                m_dbUserInfo.m_taskList[i].m_eState = KDBTask.EState.eDisable;
                break;
            }
        }
    }

    //失败的任务从新放进任务列表
    public void RespawnTask(ElnoRa.BatchInfo _bi) {
        KDBTask dbTask = m_dbUserInfo.GetTask(_bi.tasktypeid);
        if (dbTask == null) {
            dbTask = new KDBTask();
            m_dbUserInfo.m_taskList.Add(dbTask);
        }

        dbTask.m_eState = KDBTask.EState.eInactive;
        dbTask.m_taskTypeID = _bi.tasktypeid;
        dbTask.m_taskName = _bi.taskname;
        dbTask.m_taskDesc = _bi.taskmemo;
        dbTask.m_curStep = _bi.currnums;
        dbTask.m_totalStep = _bi.totlenums;
        dbTask.m_startDate = _bi.startdate;
        dbTask.m_finishDate = _bi.enddate;
        dbTask.m_validPeroid = _bi.validdate;
        float validInSec = dbTask.m_validPeroid * 24.0f * 3600.0f;
        dbTask.m_remainingTimer = new KTimer(validInSec);
        // Old attachments are cleared before the new ones are parsed, so reusing a task does not
        // duplicate them.
        dbTask.m_attachmentList.Clear();
        //任务附带物
        foreach (ElnoRa.DBMessageAttachment _ma in _bi.attachments) {
            KDBAttachment dbAtt = this.ParseAttachment(_ma);
            dbTask.m_attachmentList.Add(dbAtt);
        }

        //-----------通知TaskPanel刷新
        KMsg msg = new KMsg("UpdateTaskPanel");
        msg.Emit(-1, true);
    }

    //--------------在线状态----------------
    //主机开始监听
    public void OnServerInitialized() {
        Debug.Log("KNetworkService--------------------OnServerInitialized");

        GameClient.MasterServer.RegisterHost();
        Debug.Log(".RegisterHost - Success!");

        KMsg m = new KMsg("OnServerInitialized");
        m.Emit(-1, true);
    }
    //主机连接上客户端
    public void OnPlayerConnectedToServer(GameClient.NetworkPlayer _np) {
        Debug.Log("KNetworkService--------------------OnPlayerConnectedToServer");

        KMsg1 msg = new KMsg1("OnPlayerConnectedToServer", _np);
        msg.Emit(-1, true);
    }
    //主机与客户端断开连接
    public void OnPlayerDisconnectedToServer(GameClient.NetworkPlayer _np) {
        Debug.Log("KNetworkService--------------------OnPlayerDisconnectedToServer");

        KMsg1 msg = new KMsg1("OnPlayerDisconnectedToServer", _np);
        msg.Emit(-1, true);
    }

    //客户点开始连接成功
    public void OnConnectedToServer() {
        Debug.Log("KNetworkService--------------------OnConnectedToServer");

        KMsg m = new KMsg("OnConnectedToServer");
        m.Emit(-1, true);
    }
    //客户请求主机列表
    public void OnRequestHostListToServer() {
        Debug.Log("KNetworkService--------------------OnRequestHostListToServer");

        KMsg m = new KMsg("OnRequestHostListToServer");
        m.Emit(-1, true);
    }
    //向主机服务器注册
    public void RegisterHostInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------RegisterHostInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("RegisterHostInvoke", _isOK);
        msg.Emit(-1, true);
    }
    //主机服务器创建成功
    public void OnRegistedMasterServer() {
        Debug.Log("KNetworkService--------------------OnRegistedMasterServer");

        KMsg m = new KMsg("OnRegistedMasterServer");
        m.Emit(-1, true);
    }
    //主机与客户端断开连接2
    public void OnDisconnectedFromServer2(GameClient.NetworkDisconnection info) {
        Debug.Log("KNetworkService--------------------OnDisconnectedFromServer2");

        KMsg1 m = new KMsg1("OnDisconnectedFromServer2", info);
        m.Emit(-1, true);
    }
    //断开网络
    public void OnDisconnectedFromNetwork() {
        Debug.Log("KNetworkService--------------------OnDisconnectedFromNetwork");

        KMsg m = new KMsg("OnDisconnectedFromNetwork");
        m.Emit(-1, true);
    }
    //断开无服务
    public void OnDisconnectedFromNoServer() {
        Debug.Log("KNetworkService--------------------OnDisconnectedFromNoServer");

        KMsg m = new KMsg("OnDisconnectedFromNoServer");
        m.Emit(-1, true);
    }
    //刷新主机信息
    public void OnUpdateHostInfoInvoke(bool _isOK) {
        Debug.Log("KNetworkService--------------------OnUpdateHostInfoInvoke: " + _isOK);

        KMsg1 msg = new KMsg1("OnUpdateHostInfoInvoke", _isOK);
        msg.Emit(-1, true);
    }
}
