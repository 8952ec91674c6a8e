/*
 * Holds references to one leaderboard row's labels, rank insignia sprite and background; it has no
 * logic of its own.
 */
using UnityEngine;

public class KGuiLeaderboardItem : MonoBehaviour 
{
    // 数据标签
    public UILabel m_rankLabel;                 //名次
    public UISprite m_militaryRankIcon;         //军衔icon
    public UILabel m_playerNameLabel;           //玩家名
    public UILabel m_expLabel;                  //经验值
    public UILabel m_fightCntLabel;             //战斗次数
    public UILabel m_victoryCntLabel;           //胜利次数
    public UILabel m_failureCntLabel;           //失败次数
    public UISprite m_bk;                      //背景板
}
