using UnityEngine;


#region Server Configuration
/// <summary>
/// 服务器配置
/// </summary>

/// 服务器列表
[System.Serializable]
public class KDBServerItem
{
    public string m_name;                   // 服务器名称
    public string m_ip;						// 服务器Ip
	/// <summary>
	/// Kept as text; it must be parsed before use as a number.
	/// </summary>
	public string m_port;					// 服务器端口
	public string m_status;					// 服务器状态
}
#endregion Server Configuration
