/*
 * Data for one region: owner, resource type and count, production timer, map and hireable AI
 * ranks. m_produceTime starts null until it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;


public class KDBRegion
{
	public string m_regionID;
	public string m_regionName;
	public string m_ower;
	public int m_owerID;
	public string m_resType;			
	public int m_resCnt;
	public KTimer m_produceTime;
	public string m_mapID; //所在的战场
	public List<KDBRank> m_hireAIRank = new List<KDBRank>();//可雇佣的AI等级
}
