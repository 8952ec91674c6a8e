using UnityEngine;

//某军团的信息
public class KDBLegion
{	
	public int m_id;
	public string m_name;
	public int m_level;
	public int m_scale; //军团人口数量
	public int m_reputation; //军团名声
	public int m_regionCnt; //军团支配的据点数
	public int m_militaryPower; //军事实力
	public int m_score;
}
