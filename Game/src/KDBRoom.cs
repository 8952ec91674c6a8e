using System;


/// 房间
[System.Serializable]
public class KDBRoom
{
	/// <summary>
	/// Identifies the room; m_name is for display only and need not be unique.
	/// </summary>
	public string m_guid;					/// 唯一编码
	public string m_name;					/// 显示名称
}
