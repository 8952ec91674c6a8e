namespace GameClient
{
    /// <summary>
    /// Server push categories, carried in buildingbase[0].productivity of a TIMERTASK reply.
    /// Values below 10 are timer mail, so these start at 10; the game server uses the same enum.
    /// </summary>
    public enum ETaskCategory
    {
        eWorldChat = 10,                    // 世界聊天
        eFriendRequest,                     // 好友请求
        eSolveRequestFriendOffline,         // 离线时处理的好友请求
        eDealFriendRequest,                 // 好友请求已处理
        eSolveMessageUser,                  // 私聊消息
        eOnlineOnoffFriend,                 // 好友上线
        eOfflineOnoffFriend,                // 好友下线
        ePublishAgreed,                     // 招募同意
        ePublishCancel,                     // 招募取消
        eAgreedCancel,                      // 同意后取消
        eOnlineRemoveFriend,                // 被删除好友
        eFinishTask,                        // 任务完成
        eAdvanceTask,                       // 任务进度
        eCancelTask,                        // 任务取消
        eRespawnTask,                       // 任务刷新
        eRequestHire,                       // 申请加入军团
        eResponseRequestHire,               // 军团回复申请
        eLegionRecruitNotifyTimeOut,        // 招募信息过期
        eNewUserArena,                      // 新手竞技场
        eNewUserFort,                       // 新手要塞
        eUpdateFortLevels,                  // 要塞等级更新
        eOpenArena,                         // 竞技场开放
        eCloseArena,                        // 竞技场关闭
    }
}
