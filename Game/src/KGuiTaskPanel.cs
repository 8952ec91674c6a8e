/*
 * Shows the user's tasks as a fixed set of item widgets plus a detail area for the selected one.
 * InitPanel subscribes the click, task-reply and refresh messages and makes the task hint watch
 * this panel, so the hint hides while it is open. UpdateTaskPanel fills the items from the task
 * list, OnClickTask and UpdateTaskState fill the details, and Update ticks the time and step
 * labels for an active selection. Accepting a task sends a request, first asking to abort any task
 * already active, and ReceiveTaskInvoke applies the server's answer.
 */
using UnityEngine;

public class KGuiTaskPanel : MonoBehaviour
{
    public KGuiDynamicPanel m_guiDynPanel;

    /// <summary>
    /// 左侧的任务项列表
    /// </summary>
    public KGuiTaskItem[] m_taskItemList;

    /// <summary>
    /// 任务描述标题
    /// </summary>
    public UILabel m_taskDescLabel;

    /// <summary>
    /// 任务的附加物列表
    /// </summary>
    public KGuiAttachment[] m_guiAttachmentList;

    /// <summary>
    /// 有时限的任务的显示区域
    /// </summary>
    public GameObject m_timeLimitGO;

    /// <summary>
    /// 接受任务的显示区域
    /// </summary>
    public GameObject m_activeTaskGO;

    /// <summary>
    /// 已完成任务的显示区域
    /// </summary>
    public GameObject m_taskFinishGO;

    /// <summary>
    /// 任务进行中的显示区域
    /// </summary>
    public GameObject m_inProgressGO;

    /// <summary>
    /// 未开启任务的显示区域
    /// </summary>
    public GameObject m_taskDisableGO;

    /// <summary>
    /// 剩余时间的显示标签
    /// </summary>
    public UILabel m_timeLabel;

    /// <summary>
    /// 未完成状态的显示标签
    /// </summary>
    public UILabel m_unfinishStateLabel;

    /// <summary>
    /// 任务的详细描述部分
    /// </summary>
    public GameObject m_contentGO;


    public KGuiTabManager m_tabMgr;
    public KGuiTab m_defaultTab;



    public KGuiTaskItem m_selectGuiTaskItem;

    private KMsgHandler1<int> m_msgOnClickTask;
    private KMsgHandler1<bool> m_msgReceiveTaskInvoke;
    private KMsgHandler m_msgUpdateTaskPanel;
    /// <summary>
    /// Cleared while the abort question is open so that refreshes keep the current selection
    /// instead of jumping back to the first item and default tab.
    /// </summary>
    public bool m_shouldResetUI = true;



    public void InitPanel()
    {
        m_guiDynPanel.InitDynamicPanel();

        m_msgOnClickTask = new KMsgHandler1<int>(OnClickTask);
        m_msgOnClickTask.SubscribeMsg("OnClickTask");

        m_msgReceiveTaskInvoke = new KMsgHandler1<bool>(ReceiveTaskInvoke);
        m_msgReceiveTaskInvoke.SubscribeMsg("ReceiveTaskInvoke");

        m_msgUpdateTaskPanel = new KMsgHandler0(UpdateTaskPanel);
        m_msgUpdateTaskPanel.SubscribeMsg("UpdateTaskPanel");



        KGameManager.Get().m_entryState.m_guiTaskHint.m_watchGO = this.gameObject;
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnClickTask);
        KMessageManager.UnSubscribeMsg(m_msgReceiveTaskInvoke);
        KMessageManager.UnSubscribeMsg(m_msgUpdateTaskPanel);
    }

    void OnEnable()
    {
        UpdateTaskPanel();
    }

    private void UpdateTaskPanel()
    {
        KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
        int taskCounter = 0;
        // Disabled tasks are skipped, so item indexes differ from task list indexes: with tasks A,
        // B (disabled), C and four items, A and C take items 0 and 1. The loop stops once every
        // item is used.
        for (int i = 0; i != userInfo.m_taskList.Count; ++i)
        {
            if (taskCounter == m_taskItemList.Length)
            {
                break;
            }

            KDBTask dbTask = userInfo.m_taskList[i];

            if (dbTask.m_eState == KDBTask.EState.eDisable)
            {
                continue;
            }

            KGuiTaskItem taskItem = m_taskItemList[taskCounter];
            taskItem.m_taskItemDesc.text = dbTask.m_taskName;
            taskItem.gameObject.SetActive(true);

            taskItem.SetDBTask(dbTask);

            ++taskCounter;
        }

        // With nothing to show the detail area is hidden and the selection is left as it was.
        if (taskCounter == 0)
        {
            m_contentGO.SetActive(false);
        }
        else
        {
            m_contentGO.SetActive(true);

            if (m_shouldResetUI)
            {
                m_tabMgr.ActiveTab(m_defaultTab);
                OnClickTask(0);
            }
        }

        // Items past the last filled one are hidden so tasks from an earlier fill do not remain.
        for (; taskCounter != m_taskItemList.Length; ++taskCounter)
        {
            m_taskItemList[taskCounter].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Time and steps are refreshed every frame only for an active selected task; 10 total
        // steps with 3 done shows 7 remaining.
        if (m_selectGuiTaskItem != null && m_selectGuiTaskItem.m_dbTask.m_eState == KDBTask.EState.eActive)
        {
            KDBTask dbTask = m_selectGuiTaskItem.m_dbTask;

            m_timeLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_RemainingTime) + KAuxLib.FormatSeconds((int)dbTask.m_remainingTimer.GetRemainingTime(), false);
            m_unfinishStateLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_FinishTask1) + (dbTask.m_totalStep - dbTask.m_curStep).ToString() + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_FinishTask2);
        }
    }

    private void OnClickTask(int _idx)
    {
        m_selectGuiTaskItem = m_taskItemList[_idx];

        KDBTask dbTask = m_selectGuiTaskItem.m_dbTask;
        UpdateTaskState(m_selectGuiTaskItem, dbTask);

        m_taskDescLabel.text = dbTask.m_taskDesc;

        // At most three attachments are shown, so m_guiAttachmentList needs at least three
        // entries; one attachment shows slot 0 and hides 1 and 2, five show only the first three.
        int j = 0;
        for (; j != dbTask.m_attachmentList.Count; ++j)
        {
            if (j == 3)
                break;

            m_guiAttachmentList[j].gameObject.SetActive(true);
            m_guiAttachmentList[j].BindDBAttachment(dbTask.m_attachmentList[j]);
        }

        for (; j != 3; ++j)
        {
            m_guiAttachmentList[j].gameObject.SetActive(false);
        }

    }

    private void UpdateTaskState(KGuiTaskItem _guiTaskItem, KDBTask _dbTask)
    {
        // Each listed state turns on exactly one of the five areas; an inactive time-limited task
        // shows the accept area when the arena flag is set and the time-limit area otherwise.
        switch (_dbTask.m_eState)
        {
            case KDBTask.EState.eInactive:
                if (_dbTask.m_isTimeLimit)
                {
                    if (KGameManager.Get().m_dbUserInfo.m_isActiveArena)
                    {
                        m_timeLimitGO.SetActive(false);
                        m_activeTaskGO.SetActive(true);
                        m_inProgressGO.SetActive(false);
                        m_taskFinishGO.SetActive(false);
                        m_taskDisableGO.SetActive(false);
                    }
                    else
                    {
                        m_timeLimitGO.SetActive(true);
                        m_activeTaskGO.SetActive(false);
                        m_inProgressGO.SetActive(false);
                        m_taskFinishGO.SetActive(false);
                        m_taskDisableGO.SetActive(false);
                    }
                }
                else
                {
                    m_activeTaskGO.SetActive(true);
                    m_inProgressGO.SetActive(false);
                    m_taskFinishGO.SetActive(false);
                    m_taskDisableGO.SetActive(false);
                    m_timeLimitGO.SetActive(false);
                }
                break;
            case KDBTask.EState.eActive:
                m_activeTaskGO.SetActive(false);
                m_inProgressGO.SetActive(true);
                m_taskFinishGO.SetActive(false);
                m_taskDisableGO.SetActive(false);
                m_timeLimitGO.SetActive(false);
                break;
            case KDBTask.EState.eFinish:
                m_activeTaskGO.SetActive(false);
                m_inProgressGO.SetActive(false);
                m_taskFinishGO.SetActive(true);
                m_taskDisableGO.SetActive(false);
                m_timeLimitGO.SetActive(false);
                break;
            case KDBTask.EState.eDisable:
                m_activeTaskGO.SetActive(false);
                m_inProgressGO.SetActive(false);
                m_taskFinishGO.SetActive(false);
                m_taskDisableGO.SetActive(true);
                m_timeLimitGO.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 点击接受任务按钮
    /// </summary>
    private void ActiveSelectTask()
    {
        if (m_selectGuiTaskItem != null)
        {
            // An already active task must be given up first, so the user is asked before anything
            // is sent.
            KDBTask dbActiveTask = KGameManager.Get().m_dbUserInfo.GetFirstActiveTask();
            if (dbActiveTask != null)
            {
                KHintService hintService = KGameManager.Get().m_hintService;
                string questionText = KLocalizeManager.GetLocalizeText("eDesc_AbortCurTask");
                m_shouldResetUI = false;
                hintService.AddStackGameObject(this.gameObject);
                hintService.m_callBackGO = this.gameObject;
                // These strings match the names of AbortCurrentTaskYes and AbortCurrentTaskNo
                // below, so renaming either method needs its string changed too.
                hintService.m_yesCallBack = "AbortCurrentTaskYes";
                hintService.m_noCallBack = "AbortCurrentTaskNo";
                hintService.ShowQuestion(questionText);
            }
            else
            {
                // The busy hint stays up until the reply arrives through the ReceiveTaskInvoke
                // message.
                GameClient.NetworkHelper.ReceiveTask(m_selectGuiTaskItem.m_dbTask.m_taskTypeID);
                KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
            }
        }
    }

    private void AbortCurrentTaskYes()
    {
        // The first active task is quit on the server and marked inactive locally before the
        // refresh, so the new request starts with no active task.
        KDBTask dbActiveTask = KGameManager.Get().m_dbUserInfo.GetFirstActiveTask();

        GameClient.NetworkHelper.QuitTask(dbActiveTask.m_taskTypeID);
        dbActiveTask.m_eState = KDBTask.EState.eInactive;

        UpdateTaskPanel();

        // The flag is restored only after the refresh, which therefore kept the selected item used
        // by the request below.
        m_shouldResetUI = true;
        GameClient.NetworkHelper.ReceiveTask(m_selectGuiTaskItem.m_dbTask.m_taskTypeID);
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    private void AbortCurrentTaskNo()
    {
    }

    private void ReceiveTaskInvoke(bool _isOK)
    {
        // The busy hint is closed whatever the reply; a failed reply changes nothing else.
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);

        if (_isOK)
        {
            // On success the step count restarts at 0, ModifyState updates the item's sprite and
            // the task's state, and the detail area switches to in-progress.
            m_selectGuiTaskItem.m_dbTask.m_curStep = 0;
            m_selectGuiTaskItem.ModifyState(KDBTask.EState.eActive);
            UpdateTaskState(m_selectGuiTaskItem, m_selectGuiTaskItem.m_dbTask);
        }
    }

   
}
