/*
 * Records for legion recruitment: each candidate carries an approval state, and a notice keeps the
 * candidate list from which processed entries are found and removed.
 */
using System.Collections.Generic;

//军团申请人
public class KDBCandidate
{
	public enum EState
	{
		eWaitForApprove,//候选人等待审批
		eApprove,       //候选人审批通过
		eRefuse,     //候选人审批被拒绝
		/// <summary>
		/// Alias of eWaitForApprove, so a new candidate reads as both.
		/// </summary>
		eNothing = eWaitForApprove,
	}
	public string m_guid;
	public string m_userName;
	public string m_rank;
	public int m_victoryCnt;
	public int m_failureCnt;
	public int m_headIcon;
	public EState m_eState;
}

//军团招募通知
public class KDBLegionRecruitNotify
{
	public string m_issueDate;   //发布时间
	public int m_hireID;
	public int m_hireNum;
	public int m_requireLevel = 1;    //申请需要的最低等级
	public int m_payCoins = 1;        //申请需要缴纳的军团币数量
    public List<KDBCandidate> m_candidateList = new List<KDBCandidate>();//军团申请人列表

	public KDBCandidate GetFirstProcessedCandidate()
	{
		// Scans in list order and returns the first approved or refused candidate; gives null for
		// an empty list or when every candidate is still waiting.
		for(int i = 0; i != m_candidateList.Count; i++)
		{
			if(m_candidateList[i].m_eState != KDBCandidate.EState.eWaitForApprove)
			{
				return m_candidateList[i];
			}
		}
		return null;
	}
	
    //_dbCandidate审批完成，将候选人移出候选人表
    public void RemoveProcessedCandidate(KDBCandidate _dbCandidate)
    {
        // Matches by reference, since KDBCandidate does not override Equals; a candidate not in
        // the list leaves it unchanged.
        m_candidateList.Remove(_dbCandidate);
    }
}
