/*
 * Holds one rank row: its level, next rank, experience needed, unlocked technologies and bonuses.
 * UpdateFinalParameter adds some of these bonuses to a unit's equipment sums.
 */
using UnityEngine;
using System.Collections.Generic;


///  // t_rank表
public class KDBRank
{

    public string m_rankID;
    public int m_rankLevel;
    public string m_nextRankID;
    public string m_rankName;
    public int m_availableSlotNum;
	public int m_requireExp;
    public List<KDBTechnology> m_unlockTechList = new List<KDBTechnology>();
    public float m_bonusHitRate;			// 命中率加成
    public float m_bonusReloadSpeed;		// 技能恢复加成
    public float m_bonusDetectRange;		// 侦查范围加成
    public float m_bonusRepairSpd;			// 维修速度加成
    public int m_bonusOre;					// 每分钟矿石加成
}
