//军团酒馆信息
public class KDBHireInfo
{
	public int m_hireID;
	public int m_legionID;
	public string m_hireType;
	public int m_hireNum;
	public int m_requireLevel;//能否申请的等级要求
	public int m_payCoins;//需缴纳的军团币数量
	
	public string m_legionName;
	public int m_regionCnt;
	public int m_legionLevel;
	public int m_legionSize;
	public int m_reputation;
	public int m_score;
	public int m_militaryPower;
	public int m_wealth;
	/// <summary>
	/// Starts false for each record and is not changed inside this class.
	/// </summary>
	public bool m_alreadyApplyFor = false;
}
