/*
 * Shows one recruitment candidate. UpdateRecruitItem stores the candidate, fills its name, rank
 * text, rank icon and win and loss counts, then sets the approval icon from the candidate's state.
 */
using UnityEngine;

public class KGuiLegionRecruitItem : MonoBehaviour
{
    public KDBCandidate m_dbCandidate = null;
    public UILabel m_userNameLabel = null;
    public UILabel m_userRankLabel = null;
    public UISprite m_rankIcon = null;
    public UILabel m_userVictoryCntLabel = null;
    public UILabel m_userFailureCntLabel = null;
    public UISprite m_approveIcon = null;

    public void UpdateRecruitItem(KDBCandidate _dbCandidate)
    {
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;

        m_dbCandidate = _dbCandidate;
        m_userNameLabel.text = _dbCandidate.m_userName;
        m_userRankLabel.text = dbUserInfo.GetRankLocalizeID(_dbCandidate.m_rank);
        m_rankIcon.spriteName = dbUserInfo.GetRankSpriteID(_dbCandidate.m_rank);
        m_userVictoryCntLabel.text = _dbCandidate.m_victoryCnt.ToString();
        m_userFailureCntLabel.text = _dbCandidate.m_failureCnt.ToString();
        UpdateApproveState();
    }

    /// <summary>
    /// Reads the candidate stored by UpdateRecruitItem, so it must be called after that. A waiting
    /// candidate hides the icon, approve and refuse each show their own sprite, and any other state
    /// leaves the icon unchanged.
    /// </summary>
    public void UpdateApproveState()
    {
        switch (m_dbCandidate.m_eState)
        {
            case KDBCandidate.EState.eWaitForApprove:
                m_approveIcon.enabled = false;
                break;

            case KDBCandidate.EState.eApprove:
                m_approveIcon.enabled = true;
                m_approveIcon.spriteName = "construct_ok";
                break;

            case KDBCandidate.EState.eRefuse:
                m_approveIcon.enabled = true;
                m_approveIcon.spriteName = "error1";
                break;
        }
    }
}
