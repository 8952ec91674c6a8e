/*
 * Drives the legion recruit screen, where a legion posts one recruit notice, pages through the
 * candidates who apply and sends hire decisions to the server. InitRecruitPanel subscribes ten
 * message handlers once, then chooses between the candidate list and the "issue a notice" hint
 * depending on whether m_myLegion.m_dbRecruitNotify exists. Every server exchange has two halves:
 * a request handler shows the busy indicator and calls GameClient.NetworkHelper, and a matching
 * feedback handler hides it and updates the local notice, the gold or member labels and the page.
 * The notice object is shared state: feedback handlers create it or set it to null, and most other
 * handlers read it.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiLegionRecruitPanel : MonoBehaviour
{
    public KGuiLegionPanel m_guiLegionPanel;
    /// <summary>
    /// Cached from the game manager's user info on each InitRecruitPanel call; every other handler
    /// reads the notice, gold and members through this reference.
    /// </summary>
    KDBMyLegion m_myLegion;
    public GameObject m_candidateListGO;
    public GameObject m_issueHintGO;

    /// <summary>
    /// Guards the subscriptions in InitRecruitPanel so that opening the panel again does not
    /// register the handlers a second time.
    /// </summary>
    private bool m_isRegisterMsg = false;
    private KMsgHandler1<int> m_msgOnSelectRankLevel;
    /// <summary>
    /// Rank required by a new notice; starts at 1 and changes only through the OnSelectRankLevel
    /// message.
    /// </summary>
    private int m_requireLevel = 1;
    public UILabel m_selectRankLabel;
    public UILabel m_costGoldLabel;
    public UIInput m_hireNumInput;
    public UIInput m_payCoinsInput;
    private KMsgHandler0 m_msgRequestIssueRecruitNotify;
    private KMsgHandler2<EServerResponse, int> m_msgResponseIssueRecruitNotify;
    /// <summary>
    /// m_payCoins and m_hireNum are written only by OnSubmitRecruitNum and OnSubmitRecruitBonus, so
    /// resetting the input texts does not reset them; RequestIssueRecruitNotify and its OK response
    /// use whatever values these handlers parsed last.
    /// </summary>
    int m_payCoins;
    int m_hireNum;

    /// <summary>
    /// Fixed pool of row widgets; its length is the page size used by UpdatePageContent.
    /// </summary>
    public KGuiLegionRecruitItem[] m_guiRIList;
    private KMsgHandler1<int> m_msgOnAgreeJoin;

    /// <summary>
    /// One-based page index; UpdatePageContent sets it to 0 when there are no candidates.
    /// </summary>
    public int m_curPage = 1;
    public int m_maxPage = 1;
    public UILabel m_pageLabel;

    private KMsgHandler0 m_msgSubmitHireDecision;
    private KMsgHandler1<EServerResponse> m_msgSubmitHireDecisionFeedback;
    public UIButton m_submitHireDecisionBtn;

    public UILabel m_noticeIssueDateLabel;
    public UILabel m_noticeRequireRankLabel;
    public UILabel m_noticeHireNumLabel;
    public UILabel m_noticePaycoinLabel;
    public UILabel m_noticeApplyNumLabel;

    /// <summary>
    /// Candidate whose hire decision is currently with the server; SubmitHireDecisionFeedback reads
    /// its name for the hint and then advances it to the next processed candidate.
    /// </summary>
    private KDBCandidate m_submitCandidate;

    private KMsgHandler0 m_msgDeleteRecruitNotify;
    private KMsgHandler1<EServerResponse> m_msgDeleteRecruitNotifyFeedback;
    private KMsgHandler1<int> m_msgReturnCoinsOnDeleteRecruitNotify;

    private KMsgHandler1<KDBCandidate> m_msgOnlineRequestHire;

    /// <summary>
    /// Removes all ten subscriptions made in InitRecruitPanel, so no handler runs after the panel
    /// is gone.
    /// </summary>
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnSelectRankLevel);

        KMessageManager.UnSubscribeMsg(m_msgRequestIssueRecruitNotify);
        KMessageManager.UnSubscribeMsg(m_msgResponseIssueRecruitNotify);

        KMessageManager.UnSubscribeMsg(m_msgOnAgreeJoin);
        KMessageManager.UnSubscribeMsg(m_msgSubmitHireDecision);
        KMessageManager.UnSubscribeMsg(m_msgSubmitHireDecisionFeedback);

        KMessageManager.UnSubscribeMsg(m_msgDeleteRecruitNotify);
        KMessageManager.UnSubscribeMsg(m_msgDeleteRecruitNotifyFeedback);
        KMessageManager.UnSubscribeMsg(m_msgReturnCoinsOnDeleteRecruitNotify);

        KMessageManager.UnSubscribeMsg(m_msgOnlineRequestHire);
    }

    /// <summary>
    /// Called whenever the panel is shown; subscriptions happen once, but the legion reference, the
    /// input fields and the view are refreshed on every call.
    /// </summary>
    public void InitRecruitPanel()
    {
        if (m_isRegisterMsg == false)
        {
            m_msgOnSelectRankLevel = new KMsgHandler1<int>(OnSelectRankLevel);
            m_msgOnSelectRankLevel.SubscribeMsg("OnSelectRankLevel", -1);

            m_msgRequestIssueRecruitNotify = new KMsgHandler0(RequestIssueRecruitNotify);
            m_msgRequestIssueRecruitNotify.SubscribeMsg("RequestIssueRecruitNotify", -1);

            m_msgResponseIssueRecruitNotify = new KMsgHandler2<EServerResponse, int>(ResponseIssueRecruitNotify);
            m_msgResponseIssueRecruitNotify.SubscribeMsg("ResponseIssueRecruitNotify", -1);

            m_msgOnAgreeJoin = new KMsgHandler1<int>(OnAgreeJoin);
            m_msgOnAgreeJoin.SubscribeMsg("OnAgreeJoin", -1);

            m_msgSubmitHireDecision = new KMsgHandler0(SubmitHireDecision);
            m_msgSubmitHireDecision.SubscribeMsg("SubmitHireDecision", -1);

            m_msgSubmitHireDecisionFeedback = new KMsgHandler1<EServerResponse>(SubmitHireDecisionFeedback);
            m_msgSubmitHireDecisionFeedback.SubscribeMsg("SubmitHireDecisionFeedback", -1);

            m_msgDeleteRecruitNotify = new KMsgHandler0(DeleteRecruitNotify);
            m_msgDeleteRecruitNotify.SubscribeMsg("DeleteRecruitNotify", -1);

            m_msgDeleteRecruitNotifyFeedback = new KMsgHandler1<EServerResponse>(DeleteRecruitNotifyFeedback);
            m_msgDeleteRecruitNotifyFeedback.SubscribeMsg("DeleteRecruitNotifyFeedback", -1);

            m_msgReturnCoinsOnDeleteRecruitNotify = new KMsgHandler1<int>(ReturnCoinsOnDeleteRecruitNotify);
            m_msgReturnCoinsOnDeleteRecruitNotify.SubscribeMsg("ReturnCoinsOnDeleteRecruitNotify", -1);

            m_msgOnlineRequestHire = new KMsgHandler1<KDBCandidate>(OnlineRequestHire);
            m_msgOnlineRequestHire.SubscribeMsg("OnlineRequestHire", -1);
            m_isRegisterMsg = true;
        }
        m_myLegion = KGameManager.Get().m_dbUserInfo.m_myLegion;
        // Resets the form to hire 0, pay 1, cost 0 and re-enables the submit button, which
        // SubmitHireDecision disables while a request is pending.
        m_hireNumInput.text = "0";
        m_payCoinsInput.text = "1";
        m_costGoldLabel.text = "0";

        m_submitHireDecisionBtn.isEnabled = true;

        // A notice that already exists shows its details and candidates, with no notice the issue
        // hint is shown instead; the two views are always toggled as a pair.
        if (m_myLegion.m_dbRecruitNotify != null)
        {
            m_candidateListGO.SetActive(true);
            m_issueHintGO.SetActive(false);

            m_noticeIssueDateLabel.text = m_myLegion.m_dbRecruitNotify.m_issueDate.ToString();
            m_noticeRequireRankLabel.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(m_myLegion.m_dbRecruitNotify.m_requireLevel);
            m_noticeHireNumLabel.text = m_myLegion.m_dbRecruitNotify.m_hireNum.ToString();
            m_noticePaycoinLabel.text = m_myLegion.m_dbRecruitNotify.m_payCoins + " " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold);
            m_noticeApplyNumLabel.text = m_myLegion.m_dbRecruitNotify.m_candidateList.Count.ToString();

            UpdatePageContent();
        }
        else
        {
            m_candidateListGO.SetActive(false);
            m_issueHintGO.SetActive(true);
        }
    }

    /// <summary>
    /// Stores the chosen rank for the next notice and shows its localized name.
    /// </summary>
    void OnSelectRankLevel(int _rankLevel)
    {
        m_requireLevel = _rankLevel;
        m_selectRankLabel.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(_rankLevel);
    }

    /// <summary>
    /// Handles edits to the hire count. An empty count becomes "0", and whenever the count is "0"
    /// the pay field is forced to "1". A negative count is reset to "0" and the cost label keeps
    /// its old value. Counts above the free slots are clamped: with m_maxRecruitNum 20 and 17
    /// members, maxHire is 3, so an input of 5 becomes 3, and with a pay of 10 the cost label shows
    /// 30.
    /// </summary>
    void OnSubmitRecruitNum()
    {
        if (m_hireNumInput.text == string.Empty)
        {
            m_hireNumInput.text = "0";
        }
        if (m_payCoinsInput.text == string.Empty || m_hireNumInput.text == "0")
        {
            m_payCoinsInput.text = "1";
        }

        m_hireNum = int.Parse(m_hireNumInput.text);

        if (m_hireNum < 0)
        {
            m_hireNumInput.text = "0";
            return;
        }

        // Free slots are the legion's recruit limit minus its current member count.
        int maxHire = m_myLegion.m_maxRecruitNum - m_myLegion.m_memberList.Count;

        if (m_hireNum > maxHire)
        {
            m_hireNum = maxHire;
            m_hireNumInput.text = m_hireNum.ToString();
        }
        m_payCoins = int.Parse(m_payCoinsInput.text);
        m_costGoldLabel.text = (m_hireNum * m_payCoins).ToString();
    }

    /// <summary>
    /// Handles edits to the pay per hire, using the same empty-field defaults as
    /// OnSubmitRecruitNum. A pay of 0 or less is reset to "1" without recomputing the cost;
    /// otherwise the cost label becomes count times pay, and the count is not clamped here.
    /// </summary>
    void OnSubmitRecruitBonus()
    {
        if (m_hireNumInput.text == string.Empty)
        {
            m_hireNumInput.text = "0";
        }
        if (m_payCoinsInput.text == string.Empty || m_hireNumInput.text == "0")
        {
            m_payCoinsInput.text = "1";
        }

        m_payCoins = int.Parse(m_payCoinsInput.text);

        if (m_payCoins <= 0)
        {
            m_payCoinsInput.text = "1";
            return;
        }

        m_hireNum = int.Parse(m_hireNumInput.text);
        m_costGoldLabel.text = (m_hireNum * m_payCoins).ToString();
    }

    /// <summary>
    /// Local checks run in order before anything is sent: no notice may already exist, at least one
    /// hire must be set, and the exchequer gold must not be below m_payCoins. The first failing
    /// check shows a red hint and stops.
    /// </summary>
    void RequestIssueRecruitNotify()
    {
        KGameManager kGameManager = KGameManager.Get();

        if (m_myLegion.m_dbRecruitNotify != null)
        {
            kGameManager.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_ExistNotify, Color.red);
            return;
        }

        if (m_hireNum == 0)
        {
            kGameManager.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_AtLeast1RecruitNum, Color.red);
            return;
        }
        if (m_myLegion.m_dbExchequer.m_gold < m_payCoins)
        {
            kGameManager.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_NotEnoughGold, Color.red);
            return;
        }


        // The busy indicator stays up until ResponseIssueRecruitNotify hides it.
        kGameManager.m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        GameClient.NetworkHelper.PublicHire(m_myLegion.m_id, "1", m_hireNum, m_requireLevel, m_payCoins);
    }

    /// <summary>
    /// Server reply to PublicHire. The busy indicator is hidden first, whatever the result.
    /// </summary>
    void ResponseIssueRecruitNotify(EServerResponse _eSR, int _hireID)
    {
        KGameManager kGame = KGameManager.Get();
        kGame.m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        switch (_eSR)
        {
            case EServerResponse.eIssueRecruitNotify_OK:

                // On success the notice is built on the client from the cached level, count and
                // pay plus the server's hire ID, with today's date as its issue date.
                m_myLegion.m_dbRecruitNotify = new KDBLegionRecruitNotify();
                m_myLegion.m_dbRecruitNotify.m_issueDate = System.DateTime.Today.ToString();
                m_myLegion.m_dbRecruitNotify.m_requireLevel = m_requireLevel;
                m_myLegion.m_dbRecruitNotify.m_hireNum = m_hireNum;
                m_myLegion.m_dbRecruitNotify.m_payCoins = m_payCoins;
                m_myLegion.m_dbRecruitNotify.m_hireID = _hireID;

                // Total cost is pay times count, e.g. 10 coins for each of 3 hires removes 30 gold
                // from the local exchequer.
                int costGold = m_payCoins * m_hireNum;
                m_myLegion.m_dbExchequer.m_gold -= costGold;
                m_guiLegionPanel.m_goldCntLabel.text = m_myLegion.m_dbExchequer.m_gold.ToString();

                m_candidateListGO.SetActive(true);
                m_issueHintGO.SetActive(false);

                m_noticeIssueDateLabel.text = m_myLegion.m_dbRecruitNotify.m_issueDate.ToString();
                m_noticeRequireRankLabel.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(m_myLegion.m_dbRecruitNotify.m_requireLevel);
                m_noticeHireNumLabel.text = m_myLegion.m_dbRecruitNotify.m_hireNum.ToString();
                m_noticePaycoinLabel.text = m_myLegion.m_dbRecruitNotify.m_payCoins + " " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold);
                m_noticeApplyNumLabel.text = m_myLegion.m_dbRecruitNotify.m_candidateList.Count.ToString();

                UpdatePageContent();
                kGame.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_OK, Color.yellow);
                break;
            case EServerResponse.eIssueRecruitNotify_Exist:
                kGame.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_ExistNotify, Color.red);
                break;
            case EServerResponse.eIssueRecruitNotify_NotEnoughGold:
                kGame.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_NotEnoughGold, Color.red);
                break;
            case EServerResponse.eIssueRecruitNotify_Error:
                kGame.m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eIssueRecruitNotify_Error, Color.red);
                break;
        }
    }

    /// <summary>
    /// A candidate applying while the panel is live is appended to the notice's list and the
    /// current page is redrawn.
    /// </summary>
    void OnlineRequestHire(KDBCandidate _dbCandidate)
    {
        m_myLegion.m_dbRecruitNotify.m_candidateList.Add(_dbCandidate);
        UpdatePageContent();
    }

    /// <summary>
    /// Called with a row index into m_guiRIList. Clicking moves a candidate from eNothing to
    /// eApprove and from eApprove to eWaitForApprove, and leaves any other state as it is; the row
    /// then redraws its state.
    /// </summary>
    void OnAgreeJoin(int _itemIdx)
    {
        KGuiLegionRecruitItem item = m_guiRIList[_itemIdx];

        KDBCandidate dbCandidate = item.m_dbCandidate;

        if (dbCandidate.m_eState == KDBCandidate.EState.eNothing)
        {
            dbCandidate.m_eState = KDBCandidate.EState.eApprove;
        }
        else if (dbCandidate.m_eState == KDBCandidate.EState.eApprove)
        {
            dbCandidate.m_eState = KDBCandidate.EState.eWaitForApprove;
        }

        item.UpdateApproveState();
    }

    /// <summary>
    /// Rebuilds the page label and rows from the notice's candidate list and returns early when
    /// there is no notice.
    /// </summary>
    void UpdatePageContent()
    {
        if (KGameManager.Get().m_dbUserInfo.m_myLegion.m_dbRecruitNotify == null)
        {
            return;
        }

        int pageSize = m_guiRIList.Length;

        List<KDBCandidate> candidateList = m_myLegion.m_dbRecruitNotify.m_candidateList;

        // The page count rounds up: 12 candidates with 5 rows per page give 12 / 5 = 2, and the
        // remainder 2 adds a third page.
        m_maxPage = candidateList.Count / pageSize;
        int mod = candidateList.Count % pageSize;
        if (mod != 0)
        {
            m_maxPage++;
        }
        // No candidates means page "0 / 0" with every row hidden; OnNextPage and OnPrePage also do
        // nothing in this state.
        if (m_maxPage == 0)
        {
            m_curPage = 0;
            m_pageLabel.text = "0" + " / " + "0";
            for (int j = 0; j != m_guiRIList.Length; j++)
            {
                m_guiRIList[j].gameObject.SetActive(false);
            }
            return;
        }

        // Brings m_curPage back into 1..m_maxPage after the list shrinks, or after an empty list
        // left it at 0.
        if (m_curPage > m_maxPage)
        {
            m_curPage = m_maxPage;
        }
        else if (m_curPage == 0)
        {
            m_curPage = 1;
        }

        m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
        // First candidate on the page: page 3 with 5 rows per page starts at index 10.
        int candidateListIdx = (m_curPage - 1) * pageSize;
        if (candidateListIdx < 0)
        {
            candidateListIdx = 0;
        }

        int guiRIIdx = 0;
        // Fills rows until the list runs out or every row is used; on page 3 of 12 candidates,
        // rows 0 and 1 show indices 10 and 11.
        while (candidateListIdx != candidateList.Count)
        {
            if (guiRIIdx == pageSize)
            {
                break;
            }
            m_guiRIList[guiRIIdx].gameObject.SetActive(true);
            m_guiRIList[guiRIIdx].UpdateRecruitItem(candidateList[candidateListIdx]);
            candidateListIdx++;
            guiRIIdx++;
        }

        // Rows after the last candidate are hidden so that entries from an earlier page do not
        // stay visible.
        for(; guiRIIdx != pageSize; guiRIIdx ++)
        {
            m_guiRIList[guiRIIdx].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves forward one page, stopping at the last page.
    /// </summary>
    public void OnNextPage()
    {
        if (m_maxPage == 0)
        {
            return;
        }
        m_curPage++;
        if (m_curPage > m_maxPage)
        {
            m_curPage = m_maxPage;
        }
        m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
        UpdatePageContent();
    }

    /// <summary>
    /// Moves back one page, stopping at page 1.
    /// </summary>
    public void OnPrePage()
    {
        if (m_maxPage == 0)
        {
            return;
        }
        m_curPage--;
        if (m_curPage == 0)
        {
            m_curPage = 1;
        }
        m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
        UpdatePageContent();
    }



    /// <summary>
    /// Takes the first processed candidate from the notice. A request is sent only when that
    /// candidate is approved, and the submit button stays disabled until the feedback handler
    /// re-enables it.
    /// </summary>
    void SubmitHireDecision()
    {
        m_submitCandidate = m_myLegion.m_dbRecruitNotify.GetFirstProcessedCandidate();
        if (m_submitCandidate == null)
        {
            return;
        }
        if (m_submitCandidate.m_eState == KDBCandidate.EState.eApprove)
        {
            m_submitHireDecisionBtn.isEnabled = false;
            KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
            GameClient.NetworkHelper.DealRequestHire(m_myLegion.m_dbRecruitNotify.m_hireID, m_submitCandidate.m_guid);
        }
    }

    /// <summary>
    /// Handles the answer for m_submitCandidate. Both OK and "already joined another corps" remove
    /// that candidate and move on to the next processed one, so the decisions go to the server one
    /// at a time, each reply starting the next request. Busy is hidden and the button re-enabled
    /// only when the chain ends or fails.
    /// </summary>
    void SubmitHireDecisionFeedback(EServerResponse _eSR)
    {
        KHintService kHint = KGameManager.Get().m_hintService;
        switch (_eSR)
        {
            case EServerResponse.eSubmitHireDecision_OK:
                kHint.ShowHUDHint(m_submitCandidate.m_userName + " : " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eSubmitHireDecision_OK), Color.yellow, 1f, false);
                m_myLegion.m_dbRecruitNotify.RemoveProcessedCandidate(m_submitCandidate);
                m_submitCandidate = m_myLegion.m_dbRecruitNotify.GetFirstProcessedCandidate();
                // No processed candidate remains. An empty candidate list ends the recruitment by
                // clearing the notice and switching to the issue hint; otherwise only the member
                // count label is refreshed.
                if (m_submitCandidate == null)
                {
                    if (m_myLegion.m_dbRecruitNotify.m_candidateList.Count == 0)
                    {
                        kHint.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
                        m_submitHireDecisionBtn.isEnabled = true;
                        m_myLegion.m_dbRecruitNotify = null;
                        m_candidateListGO.SetActive(false);
                        m_issueHintGO.SetActive(true);
                        kHint.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eSubmitHireDecision_RecruitOver), Color.yellow, 1f, false);
                    }
                    else
                    {
                        kHint.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
                        m_submitHireDecisionBtn.isEnabled = true;
                        m_guiLegionPanel.m_memberCntLabel.text = m_myLegion.m_memberList.Count.ToString();
                    }
                }
                else
                {
                    // The next candidate is sent at once without checking its state again, and the
                    // busy indicator stays up.
                    GameClient.NetworkHelper.DealRequestHire(m_myLegion.m_dbRecruitNotify.m_hireID, m_submitCandidate.m_guid);
                }
                UpdatePageContent();
                break;
            case EServerResponse.eSubmitHireDecision_AlreadyJoinOtherCorp:
                kHint.ShowHUDHint(m_submitCandidate.m_userName + " " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eSubmitHireDecision_AlreadyJoinOtherCorp), Color.red, 1f, false);
                // A candidate who joined another corps is removed the same way as a hired one, and
                // the chain continues.
                m_myLegion.m_dbRecruitNotify.RemoveProcessedCandidate(m_submitCandidate);
                m_submitCandidate = m_myLegion.m_dbRecruitNotify.GetFirstProcessedCandidate();
                if (m_submitCandidate == null)
                {

                    if (m_myLegion.m_dbRecruitNotify.m_candidateList.Count == 0)
                    {
                        kHint.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
                        m_submitHireDecisionBtn.isEnabled = true;
                        m_myLegion.m_dbRecruitNotify = null;
                        m_candidateListGO.SetActive(false);
                        m_issueHintGO.SetActive(true);
                        kHint.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eSubmitHireDecision_RecruitOver), Color.yellow, 1f, false);
                    }
                    else
                    {
                        kHint.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
                        m_submitHireDecisionBtn.isEnabled = true;
                        m_guiLegionPanel.m_memberCntLabel.text = m_myLegion.m_memberList.Count.ToString();

                    }
                }
                else
                {
                    GameClient.NetworkHelper.DealRequestHire(m_myLegion.m_dbRecruitNotify.m_hireID, m_submitCandidate.m_guid);
                }
                UpdatePageContent();
                break;
            // On error the chain stops, and the raw response name is shown as the hint.
            case EServerResponse.eSubmitHireDecision_Error:
                kHint.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
                m_submitHireDecisionBtn.isEnabled = true;
                kHint.ShowHUDHint(_eSR.ToString(), Color.red, 1f, false);
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation before deleting the notice. The hint service is handed this GameObject
    /// and the names of the yes and no methods below, along with the legion panel GameObject
    /// through AddStackGameObject.
    /// </summary>
    void DeleteRecruitNotify()
    {
        KHintService kHint = KGameManager.Get().m_hintService;
        kHint.m_callBackGO = gameObject;
        kHint.AddStackGameObject(m_guiLegionPanel.gameObject);
        // These strings must match the method names DeleteRecruitNotifyConfirmYes and
        // DeleteRecruitNotifyConfirmNo exactly.
        kHint.m_yesCallBack = "DeleteRecruitNotifyConfirmYes";
        kHint.m_noCallBack = "DeleteRecruitNotifyConfirmNo";
        kHint.ShowQuestion(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDeleteLegionRecruitNotifyQuest));
    }

    /// <summary>
    /// Sends the delete request for the current notice's hire ID; DeleteRecruitNotifyFeedback hides
    /// the busy indicator.
    /// </summary>
    void DeleteRecruitNotifyConfirmYes()
    {
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        GameClient.NetworkHelper.DeleteRequestHire(m_myLegion.m_dbRecruitNotify.m_hireID);
    }

    /// <summary>
    /// Declining needs no action; the method exists so that the "no" callback name has a target.
    /// </summary>
    void DeleteRecruitNotifyConfirmNo()
    {

    }

    /// <summary>
    /// Reply to DeleteRequestHire. Only the OK result clears the local notice and shows the issue
    /// hint.
    /// </summary>
    void DeleteRecruitNotifyFeedback(EServerResponse _eSR)
    {
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

        switch (_eSR)
        {
            case EServerResponse.eDeleteLegionRecruitNotify_OK:
                m_myLegion.m_dbRecruitNotify = null;

                m_candidateListGO.SetActive(false);
                m_issueHintGO.SetActive(true);
                break;
            // Failure results show the enum name as a literal string and not localized text.
            case EServerResponse.eDeleteLegionRecruitNotify_Not:
                KGameManager.Get().m_hintService.ShowHUDHint("eDeleteLegionRecruitNotify_Not", Color.red, 1f, false);
                break;
            case EServerResponse.eDeleteLegionRecruitNotify_Error:
                KGameManager.Get().m_hintService.ShowHUDHint("eDeleteLegionRecruitNotify_Error", Color.red, 1f, false);
                break;
        }
    }

    /// <summary>
    /// The gold refund for a deleted notice arrives as its own message; it is added to the local
    /// exchequer and the legion panel's gold label is refreshed.
    /// </summary>
    void ReturnCoinsOnDeleteRecruitNotify(int _coins)
    {
        m_myLegion.m_dbExchequer.m_gold += _coins;
        m_guiLegionPanel.m_goldCntLabel.text = m_myLegion.m_dbExchequer.m_gold.ToString();
    }
}
