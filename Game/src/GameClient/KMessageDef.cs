/*
 * Shared enumerations for the game client: ammunition kinds, server reply codes for corps, VIP,
 * gift, offline-reward and code-exchange requests, target-layer masks, network message types and
 * connection states. Except for the leading "= 0" on EAmmoType, every enum here other than
 * ETargetType uses implicit numbering, so a member's value is its position counted from zero.
 * ETargetType instead uses explicit bit masks: single layers are 1, 2 and 4, and combined layers
 * are the sums of those bits.
 */
using UnityEngine;
using ElnoRa;

public enum EAmmoType
{
	/// <summary>
	/// Only the first value is set explicitly, and each later ammo kind counts up by one, so
	/// eRocket70 is 29; inserting a member renumbers every kind after it.
	/// </summary>
	eAP12_7 = 0,
	eAP25,
	eAP30,
	eAPFSDS120,
	eAPFSDS125,
	eHEAT25,
	eHEAT30,
	eHEG60,
	eHEAT105,
	eHEAT120,
	eHEAT125,
	eHEG155,
	eATG155,
	eHER227,
	eC4,
	eSpike,
	eTOW,
	e9K113,
	e9K119,
	eMRM_KE,
	e9M311,
	eTBM,
	eAIM_9X,
	eAGM_114,
	eAGM_65,
	eLaser100,
	eLaser150,
	eLaser200,
	eEMC,
	eRocket70
}

public enum EServerResponse
{
    /// <summary>
    /// Codes number from 0 straight across all groups, so adding a code inside one group shifts
    /// every code after it. For example, eIssueRecruitNotify_OK is 5 because the five
    /// corps-creation codes come first.
    /// </summary>
    eCreateCorp_OK,                                 // 创建军团成功
    eCreateCorp_AlreadyJoinLegion,                  // 已经加入其他军团了，无法创建
    eCreateCorp_ExistLegionName,                    // 创建军团失败，因为名字已经存在
    eCreateCorp_NotEnoughGold,                      // 创建军团，资金不足
    eCreateCorp_Error,                              // 创建军团，其他错误，仅有开发者才产生

    eIssueRecruitNotify_OK,                         // 发布军团招募信息成功
    eIssueRecruitNotify_Exist,                      // 军团存在健在的招募信息，因此发布失败，当前只能有一个有效的招募信息
    eIssueRecruitNotify_NotEnoughGold,              // 发布军团招募信息成功，租金不足够支付本次发布
    eIssueRecruitNotify_Error,                      // 发布军团招募信息失败，未知原因

    eQueryCropInfo_OK,                              // 查询军团成功
    eQueryCropInfo_NotExist,                        // 军团不存在
    eQueryCropInfo_Error,                           // 其他未知问题

    eQueryHireList_OK,                              // 查询发布军团招募列表成功
    eQueryHireList_Error,                           // 发布军团招募列表失败

    eApplyJoinLegion_OK,                            // 申请加入军团成功
    eApplyJoinLegion_Exist,                         // 已经有等到确认的申请，不能变更申请列表，也不能执行JOIN请求
    eApplyJoinLegion_Error,                         // 申请加入军团，其他未知错误

    eSubmitHireDecision_OK,                         // 同意或拒绝别人加入操作确认
    eSubmitHireDecision_AlreadyJoinOtherCorp,       // 同意是操作时，发现指挥官已经加入其他军团了
    eSubmitHireDecision_Error,                      // 同意或拒绝别人加入，未知错误

    eDeleteLegionRecruitNotify_OK,                  // 移除当前军团的发布的特定招募信息成功
    eDeleteLegionRecruitNotify_Not,                 // 移除的招募信息，已经不存在
    eDeleteLegionRecruitNotify_Error,               // 移除招募信息，未知错误

    eBuyVIP_OK,                                     // 购买高级账户成功
    eBuyVIP_NotEnoughDiamond,                       // 购买高级账户，钻石不足 
    eBuyVIP_Error,                                  // 购买高级账户，未知错误
    
    eReceiveGift_OK,                                // 下载礼金和记录高级账户的成功
    eReceiveGift_Error,                             // 下载礼金和记录高级账户的失败

    eSubmitOfflineExp_OK,                           // 提交离线奖励成功
    eSubmtOfflineExp_Upgrade,                       // 提交离线经验后，升级了，暂时不添加实现
    eSubmitOfflineExp_Over,                         // 已经领取过离线奖励了
    eSubmitOfflineExp_Failed,                       // 失败

    eExchangeCode_OK,                               // 使用激活码成功
    /// <summary>
    /// Counting the groups above (5, 4, 3, 2, 3, 3, 3, 3, 2, 4 and 2 codes), this last code comes
    /// out as 33.
    /// </summary>
    eExchangeCode_Invalid,                          // 无效的激活码
}

/// <summary>
/// 目标类型
/// </summary>
public enum ETargetType
{
    /// <summary>
    /// Each single-layer target is one bit, matching the EUnitType values. Declaration order
    /// differs from numeric order, so the members cannot be treated as a sorted list.
    /// </summary>
    eTargetSurface = 1,	// 1-目标是地面
    eTargetSky = 2,		// 2-目标是空中
    eTargetUnderWater = 4, // 4-目标是海面下
    /// <summary>
    /// A combined target is the sum of its single-layer bits: 3 is surface 1 plus sky 2. ANDing it
    /// with eSkyUnit (2) leaves 2, while ANDing it with eUnderWaterUnit (4) leaves 0.
    /// </summary>
    eTargetSurfaceSky = 3, // 3-目标是空中或地面
    eTargetSurfaceUnderWater = 5, // 5-目标是地面或海面下
    eTargetSkyUnderWater = 6, // 6-目标是空中或海面下
    eTargetAll = 7, // 7-目标是空中、陆地或地下
}

namespace GameClient
{
/// <summary>
/// 网络消息主类型定义
/// </summary>
public enum NetMessage
{
    /// <summary>
    /// Message is 0 and each later member is one more, in declaration order; inserting or
    /// reordering a member changes the number of every type after it.
    /// </summary>
    Message,
    Error,
    Register,
    RequestBuildingBase,
    RequestPutBuildingInfo,
    UpdateBuildingInfo,
    RequestBuildingAll,
    FindBuildingInfobyNextLevel,
    UpdateNextLevel,
    TimerTask,
    TransmitOtherUser,
    CreateUserInfo,
    LoginbyUserInfo,
    RegisterHost,
    RequestHostList,
    RequestOneServer,
    UnregisterHost,
    UpdateHostInfo,
    FindProductAmmo,
    SelectUserAmmoList,
    SelectUserAttack,
    UpgradeUserForResult,
    ModifySystemForConfig,
    ProductOreOrPower,
    ProductAmmo,
    FindProductSkill,
    ProductSkill,
    UserSkill,
    FindWeaponSkill,
    ClothingSkill,
    ResetDatabase,
    PingPackage,
    BuySomethingByOre,
    BuyOre,
    BuyPowerByOre,
    FindRankInfo,
    ReadSystemMessage,
    BuyDouble,
    ModifyImage,
    ModifyNewUserStatus,
    UserLottery,
    SendMsgToAllUser,
    AddOreOrCoins,
    AddAmmo,
    SpeedUp,
    BuyCoins,
    BuyOreByCoins,
    BuyUnitByCoins,
    BuyUnlimitsOrRenameByCoins,
    CheckSingle,
    GetSingle,
    CheckReceipt,
    SendMsgToOnlineUsers,
    RequestFriend,
    FindRequestFriend,
    DealRequestFriend,
    FindUserInfo,
    SendMessageToUser,
    FindUnreadMessage,
    SubscribeMaster,
    UnSubscribeMaster,
    RemoveFriends,
    BuySlot,
    ReceiveTask,
    /// <summary>
    /// Heartbeat is 64, and the corps messages below continue from CreateCorp at 65; the blank line
    /// and comment between them do not affect the numbering.
    /// </summary>
    Heartbeat,

    //军团消息
    CreateCorp,                 // 创建军团
    PublicHire,                 // 发布军团招募，有效期两天(结束时间设置位两天，由服务器均衡时间)
    PublicHireList,             // 已发布的军团招募信息，只能有一条信息
    CorpsLoginLsit,             // 下载军团的消息

    RequestHire,                // 玩家的操作，表面要加入军团
    DealRequestHire,            // 军团的操作，表面是否同意加入    
    DeleteRequestHire,          // 军团长移除某个特定的招募消息。

    //强化的玩法 2013-04-27
    CheckPay,                   // 服务器的安全检查
    UpdateLevels,               // 升级经验等级
    BuyDiamonds,                // 买钻石暂时只支持appstore
    BuyVip,                     // 监督买VIP的时候扣钻石

    OfflineRecord,              // 下载登陆的奖励经验
    GiftCoins,                  // 下载金币礼物

    StartVipGame,               // 开始激活码的游戏

    ReceiveVipStatus,           // 下载VIP的状态


	ReceiveGift,				// 下载礼物

	ReceiveServerInfo,				// 接收服务器编号

	LoginSIDGame,				//登陆游戏服务器

    ExchangeCode,               //兑换激活码

    QuitTask,                   //退出任务

    ReduceCoins,                //扣除金币
}

// 网络状态改变定义
public enum NetworkPeerType
{
    /// <summary>
    /// Disconnected is 0, so a field of this type that is never assigned reads as Disconnected.
    /// </summary>
    Disconnected,
    Connecting,             //未连接
    Logined,                //已登陆
	Server,					// 服务器
	Client,					// 客户端
}

public enum NetworkDisconnection
{
    /// <summary>
    /// LostConnection is 0 and Disconnected is 1. This Disconnected is a separate member from the
    /// one in NetworkPeerType, so it must be qualified by its enum name.
    /// </summary>
    LostConnection,         //连接丢失    
    Disconnected,           //连接中断
}
}
