using System;


/// <summary>
/// 世界频道
/// </summary>
[System.Serializable]
public class KDBWorldChat
{
    /// <summary>
    /// All fields are plain strings or ints as received; the timestamp is not parsed.
    /// </summary>
    public string m_userName;           /// <玩家名字
    public string m_rank;               /// <玩家官衔
    public int m_vipLevel;              /// <玩家VIP等级
	public string m_text;				/// <聊天信息文本内容
    public string m_timeStamp;          /// <聊天时刻
}

/// <summary>
///  公共聊天频道单条信息
/// </summary>
[System.Serializable]
public class KDBChat
{
    /// <summary>
    /// Used as one entry in KDBPerson.m_chatList.
    /// </summary>
    public string m_userName;           /// <玩家名字
    public string m_rank;               /// <玩家官衔
	public string m_sendTime;			/// <玩家发送时刻
	public string m_text;				/// <聊天信息文本内容
}
