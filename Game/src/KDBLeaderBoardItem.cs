using UnityEngine;


/// <summary>
/// 排行数据.
/// </summary>
public class KDBLeaderBoardItem {
	/// <summary>
	/// Rank position of this row in the leaderboard, as received.
	/// </summary>
	public int		m_idx;				// 名次
	public string	m_userID;			// 用户id
	public string   m_userName;			// 用户名
	/// <summary>
	/// Rank object rather than an ID, so it must be resolved before the row is shown.
	/// </summary>
	public KDBRank  m_dbRank;			// 官衔
	public int      m_exp;				// 累计经验
	public int  	m_fightCnt;			// 战斗次数
	public int 	    m_victoryCnt;		// 胜利次数
	public int      m_defeatedCnt;		// 失败次数
}
