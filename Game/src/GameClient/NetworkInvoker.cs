/*
 * Turns network and database replies into tagged MessageObject instances and passes each one to
 * MessageMgr.getInstace().PutMessage, so the rest of the client reads results from one message
 * path instead of from the network callbacks. Every method follows the same three steps: create a
 * new MessageObject, set netmsg to one NetMessage tag, and copy the single argument into the
 * payload field that matches the argument's type. The class keeps no state, so the methods can be
 * called in any order. The only thing they share is the instance that MessageMgr.getInstace()
 * returns. The tag is the only thing that tells apart two messages with the same payload field.
 */
using ElnoRa;

namespace GameClient
{
    /// <summary>
    /// Holds only static methods and no fields, so it needs no instance and no set-up call. The
    /// payload field follows the argument type: a string goes to msg, byte[] to byteContext,
    /// DBResponseMessage to dbresponsemessage, ResponseMessage to responsemessage, and RPCMessage
    /// to message. This class sets no other payload field, so a handler must read the field that
    /// matches its tag.
    /// </summary>
    class NetworkInvoker
    {
        /// <summary>
        /// 网络错误
        /// </summary>
        /// <param name="info"></param>
        public static void NetworkErrorInvoke(string info)
        {
            // A new object is built on each call, so a message already put is not changed by a
            // later call to the same method.
            MessageObject messageObj = new MessageObject();
            // Error goes out with text in msg. ReceiveServerInfoInvoke uses the same msg field for
            // JSON, so only the tag says which kind of string it is.
            messageObj.netmsg = NetMessage.Error;
            // info is stored as given. A null or empty string is not checked here and reaches
            // PutMessage unchanged.
            messageObj.msg = info;
            // The tag and payload are assigned before this call, so the object is complete when it
            // is handed over. Calling PutMessage first would hand over an object whose tag and
            // payload had not been set yet.
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 心跳包
        /// </summary>
        /// <param name="byteData"></param>
        public static void HeartbeatInvoke(byte[] byteData)
        {
            MessageObject messageObj = new MessageObject();
            // This is the only method that fills byteContext. The bytes are passed on without
            // being parsed, so knowing their layout is left to whatever handles the Heartbeat tag.
            messageObj.netmsg = NetMessage.Heartbeat;
            // byteData is not checked for null or length, so an empty array is forwarded like any
            // other.
            messageObj.byteContext = byteData;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 注册用户信息
        /// </summary>
        /// <param name="response"></param>
        public static void RegisterInvoke(DBResponseMessage response)
        {
            // From here on, most methods take a DBResponseMessage and differ only in the tag they
            // set. Here, for example, Register is paired with the response.
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.Register;
            // The response is passed on as received and this class never reads it, so any success
            // or failure it holds is for the handler to judge.
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 加载建筑物基本信息
        /// </summary>
        /// <param name="response"></param>
        public static void RequestBuildingBaseInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The tag usually matches the method name without the word Invoke. NetworkErrorInvoke
            // (Error) and RecieveTimerTask (TimerTask) do not follow this, so search by tag when
            // tracing a message to its handler.
            messageObj.netmsg = NetMessage.RequestBuildingBase;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 建造建筑物信息
        /// </summary>
        /// <param name="response"></param>
        public static void RequestPutBuildingInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // A reply for placing a building and one for updating it (UpdateBuildingInfoInvoke)
            // have the same payload type. The two tags are the only way a handler can tell them
            // apart.
            messageObj.netmsg = NetMessage.RequestPutBuildingInfo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 更新建筑物信息
        /// </summary>
        /// <param name="response"></param>
        public static void UpdateBuildingInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UpdateBuildingInfo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 加载所有建筑物信息
        /// </summary>
        /// <param name="response"></param>
        public static void RequestBuildingAllInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // Whatever list this response holds is not counted or checked here. An empty result is
            // forwarded in the same way as a full one.
            messageObj.netmsg = NetMessage.RequestBuildingAll;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 检测下一级建筑物等级
        /// </summary>
        /// <param name="response"></param>
        public static void FindBuildingInfobyNextLevelInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // FindBuildingInfobyNextLevel and UpdateNextLevel form a lookup and update pair with
            // separate tags. Mixing them up would send the update reply to the lookup handler.
            messageObj.netmsg = NetMessage.FindBuildingInfobyNextLevel;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 更新建筑物下一个等级
        /// </summary>
        /// <param name="response"></param>
        public static void UpdateNextLevelInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UpdateNextLevel;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 跳转至另一个玩家的基地界面(进入其他玩家的基地)
        /// </summary>
        /// <param name="message"></param>
        public static void TransmitOtherUserInvoke(ResponseMessage message)
        {
            // Unlike the building methods above, this one stores a ResponseMessage in
            // responsemessage rather than a DBResponseMessage. SendMsgToAllUserInvoke and the host
            // methods RegisterHost, RequestHostList, RequestOneServer, UnregisterHost and
            // UpdateHostInfo use the same field.
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.TransmitOtherUser;
            // message is stored without a null check.
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 会议室全体聊天
        /// </summary>
        public static void SendMsgToAllUserInvoke(ResponseMessage message)
        {
            MessageObject messageObj = new MessageObject();
            // This method shares responsemessage and the reply type with TransmitOtherUserInvoke.
            // The SendMsgToAllUser tag is the only thing that separates the two.
            messageObj.netmsg = NetMessage.SendMsgToAllUser;
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        /// <summary>
        /// 通讯SDK受到网络消息，进行全体的下推动作，参数为"网络传递过来的数据包"
        /// </summary>
        /// <param name="message"></param>
        public static void MessageInvoke(RPCMessage message)
        {
            MessageObject messageObj = new MessageObject();
            // Stores an RPCMessage in the message field. Only this method and PingPackageInvoke
            // fill that field, so handlers for Message and PingPackage must read message, not
            // dbresponsemessage.
            messageObj.netmsg = NetMessage.Message;
            messageObj.message = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        #region Messages specific to the class
        /// <summary>
        /// Its name does not end in Invoke, but it is built the same way as the others: the
        /// TimerTask tag is paired with a DBResponseMessage.
        /// </summary>
        public static void RecieveTimerTask(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.TimerTask;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        #endregion
        /// <summary>
        /// The skill and ammo replies from here on are DBResponseMessage objects, so a handler for
        /// each of these tags reads dbresponsemessage.
        /// </summary>
        public static void FindWeaponSkillInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindWeaponSkill;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ClothingSkillInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The tag is ClothingSkill, with no Find prefix, unlike FindWeaponSkill and
            // FindProductSkill. Code that matches on tags must use this exact member.
            messageObj.netmsg = NetMessage.ClothingSkill;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void FindProductSkillInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindProductSkill;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        
        public static void FindProductAmmoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // FindProductAmmo and ProductAmmo are separate tags with the same payload type, so a
            // handler must switch on netmsg and not on the response object.
            messageObj.netmsg = NetMessage.FindProductAmmo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void ProductAmmoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ProductAmmo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ProductSkillInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ProductSkill;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void UserSkillInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UserSkill;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CreateUserInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // User data in the response is neither checked nor cached here. It reaches the rest of
            // the client only through PutMessage.
            messageObj.netmsg = NetMessage.CreateUserInfo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SelectUserAmmoListInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.SelectUserAmmoList;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SelectUserAttackInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.SelectUserAttack;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void UpgradeUserForResultInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UpgradeUserForResult;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ModifySystemForConfigInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ModifySystemForConfig;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void LoginbyUserInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.LoginbyUserInfo;
            // Login replies take the same path as every other reply here. This class adds no
            // priority or ordering of its own; messages are handed over in the order these methods
            // are called.
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void RegisterHostInvoke(ResponseMessage message)
        {
            MessageObject messageObj = new MessageObject();
            // The host group (RegisterHost, RequestHostList, RequestOneServer, UnregisterHost,
            // UpdateHostInfo) takes ResponseMessage rather than DBResponseMessage, so their
            // handlers read responsemessage.
            messageObj.netmsg = NetMessage.RegisterHost;
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void RequestHostListInvoke(ResponseMessage message)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.RequestHostList;
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void RequestOneServerInvoke(ResponseMessage message)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.RequestOneServer;
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void UnregisterHostInvoke(ResponseMessage message) 
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UnregisterHost;
            // Registering and unregistering a host use separate tags. Swapping them would send
            // each reply to the other's handler.
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void UpdateHostInfoInvoke(ResponseMessage message)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UpdateHostInfo;
            messageObj.responsemessage = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }



        #region 星球接口 
        /// <summary>
        /// This method sits among the database-reply methods in this region, but it takes an
        /// RPCMessage and fills message, the same field that MessageInvoke uses.
        /// </summary>
        public static void PingPackageInvoke(RPCMessage message)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.PingPackage;
            messageObj.message = message;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        /// <summary>
        /// To add a new reply type, copy this shape with a new NetMessage member. Reusing an
        /// existing tag would route the reply to the handler of the older message.
        /// </summary>
        public static void ProductOreOrPowerInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ProductOreOrPower;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ResetDatabaseInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The method's name sounds like a command, but it only forwards a reply. No database
            // work is done in this class.
            messageObj.netmsg = NetMessage.ResetDatabase;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuySomethingByOreInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuySomethingByOre;
            // The purchase replies (BuySomethingByOre, BuyDouble, BuyOre, BuyPowerByOre) each get
            // their own tag. No amount inside a response is read or checked here.
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyDoubleInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyDouble;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyOreInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyOre;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyPowerByOreInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyPowerByOre;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void FindRankInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindRankInfo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReadSystemMessageInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ReadSystemMessage;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ModifyImageInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ModifyImage;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ModifyNewUserStatusInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ModifyNewUserStatus;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void UserLotteryInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UserLottery;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void AddOreOrCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // AddOreOrCoins shares one tag for both kinds of resource. Telling ore from coins is
            // left to the handler, which must read it from the response.
            messageObj.netmsg = NetMessage.AddOreOrCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void AddAmmoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.AddAmmo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SpeedUpInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.SpeedUp;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // BuyCoins, BuyOreByCoins, BuyUnitByCoins and BuyUnlimitsOrRenameByCoins each set a
            // distinct tag, so one handler per tag decides what the response means.
            messageObj.netmsg = NetMessage.BuyCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyOreByCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyOreByCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyUnitByCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyUnitByCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyUnlimitsOrRenameByCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyUnlimitsOrRenameByCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CheckSingleInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // CheckSingleInvoke and GetSingleInvoke differ only in their tag. Swapping the two
            // tags would swap which handler gets each reply.
            messageObj.netmsg = NetMessage.CheckSingle;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void GetSingleInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.GetSingle;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CheckReceiptInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // Receipt and payment replies (CheckReceipt, CheckPay) are forwarded as they are;
            // nothing in this class verifies the response.
            messageObj.netmsg = NetMessage.CheckReceipt;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SendMsgToOnlineUsersInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // This tag carries a DBResponseMessage, while SendMsgToAllUserInvoke carries a
            // ResponseMessage. A handler written for one payload type will not find data in the
            // other field.
            messageObj.netmsg = NetMessage.SendMsgToOnlineUsers;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void RequestFriendInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The friend replies (RequestFriend, FindRequestFriend, DealRequestFriend,
            // RemoveFriends) each have their own tag, so each request, lookup and decision reaches
            // a separate handler.
            messageObj.netmsg = NetMessage.RequestFriend;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void FindRequestFriendInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindRequestFriend;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void DealRequestFriendInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.DealRequestFriend;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void FindUserInfoInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindUserInfo;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SendMessageToUserInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.SendMessageToUser;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void FindUnreadMessageInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.FindUnreadMessage;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void SubscribeMasterInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // SubscribeMaster and UnSubscribeMaster are a pair with separate tags. Note the
            // capital S in UnSubscribeMaster when matching on it.
            messageObj.netmsg = NetMessage.SubscribeMaster;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void RemoveFriendsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.RemoveFriends;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void UnSubscribeMasterInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UnSubscribeMaster;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuySlotInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuySlot;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReceiveTaskInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ReceiveTask;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CreateCorpInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The corp and hire replies (CreateCorp, PublicHire, PublicHireList, CorpsLoginLsit,
            // RequestHire, DeleteRequestHire, DealRequestHire) all use dbresponsemessage and
            // differ only by tag.
            messageObj.netmsg = NetMessage.CreateCorp;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void PublicHireInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.PublicHire;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void PublicHireListInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.PublicHireList;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CorpsLoginLsitInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The tag keeps the spelling CorpsLoginLsit. It must match the NetMessage member
            // exactly or this line will not compile.
            messageObj.netmsg = NetMessage.CorpsLoginLsit;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void RequestHireInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.RequestHire;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void DeleteRequestHireInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.DeleteRequestHire;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void DealRequestHireInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.DealRequestHire;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void CheckPayInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.CheckPay;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void UpdateLevelsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.UpdateLevels;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyDiamondsInvoke(DBResponseMessage response)
        {
            // BuyDiamonds and BuyVip follow the same shape. Any VIP state in the response is
            // neither applied nor stored here.
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyDiamonds;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void BuyVipInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.BuyVip;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void OfflineRecordInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.OfflineRecord;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }

        public static void GiftCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.GiftCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void StartVipGameInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // StartVipGame and ReceiveVipStatus are separate tags, so a status reply is never
            // delivered to the handler for starting a game.
            messageObj.netmsg = NetMessage.StartVipGame;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReceiveVipStatusInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ReceiveVipStatus;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReceiveGiftInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ReceiveGift;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReceiveServerInfoInvoke(string json)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.ReceiveServerInfo;
            messageObj.msg = json;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void LoginSIDGameInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.LoginSIDGame;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ExchangeCodeInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // The outcome of an exchange code, valid or not, stays inside the response. This
            // method forwards it either way.
            messageObj.netmsg = NetMessage.ExchangeCode;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void QuitTaskInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            messageObj.netmsg = NetMessage.QuitTask;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        public static void ReduceCoinsInvoke(DBResponseMessage response)
        {
            MessageObject messageObj = new MessageObject();
            // Like the other methods, this one forwards the response without a null check and
            // keeps no reference to the MessageObject after PutMessage.
            messageObj.netmsg = NetMessage.ReduceCoins;
            messageObj.dbresponsemessage = response;
            MessageMgr.getInstace().PutMessage(messageObj);
        }
        #endregion

    }
}
