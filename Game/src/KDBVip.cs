using System;


/// VIP
[System.Serializable]
public class KDBVip
{
	/// <summary>
	/// Diamonds needed for this VIP level.
	/// </summary>
	public int m_costDiamond;	/// 花费的钻石
    public bool m_canSwitchFaction; /// 是否可以改变阵营
    public int m_fastRespawnCnt;    /// 无限快速重生次数
    public int m_teleportCnt;       /// 瞬间转移次数
}
