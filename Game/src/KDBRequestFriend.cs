using System;


/// 好友申请对象
[System.Serializable]
public class KDBRequestFriend
{
    public string m_userID;
    public string m_name;						/// 用户名
    public string m_rankID;						/// 官衔ID
	public string m_headIcon;					/// 头像图片名
	public string m_verifyMsg;					/// 验证信息
	/// <summary>
	/// Integer flag as received, not a bool.
	/// </summary>
	public int m_isOnline;						/// 是否在线
}
