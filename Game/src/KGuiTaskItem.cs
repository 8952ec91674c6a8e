/*
 * One task row: SetDBTask keeps the task and picks the mark sprite from its state, and ModifyState
 * writes a new state into that same task object before redrawing.
 */
using UnityEngine;

public class KGuiTaskItem : MonoBehaviour
{

    public string m_newTaskSpriteName;
    public string m_activeTaskSpriteName;
    public string m_deactiveTaskSpriteName;
    public string m_finishTaskSpriteName;
    public UISprite m_markSprite;

    public UILabel m_taskItemDesc;

    public KDBTask m_dbTask;



    public void SetDBTask(KDBTask _dbTask)
    {
        m_dbTask = _dbTask;

        switch (_dbTask.m_eState)
        {
            // Inactive tasks get the new-task sprite; a state outside these four leaves the sprite
            // unchanged.
            case KDBTask.EState.eInactive:
                m_markSprite.spriteName = m_newTaskSpriteName;
                break;
            case KDBTask.EState.eActive:
                m_markSprite.spriteName = m_activeTaskSpriteName;
                break;
            case KDBTask.EState.eFinish:
                m_markSprite.spriteName = m_finishTaskSpriteName;
                break;
            case KDBTask.EState.eDisable:
                m_markSprite.spriteName = m_deactiveTaskSpriteName;
                break;
            default:
                break;
        }
    }

    public void ModifyState(KDBTask.EState _eState)
    {
        // Needs SetDBTask first; when set from the task panel the object is an entry of the user's
        // task list, so the new state is seen there too.
        m_dbTask.m_eState = _eState;

        SetDBTask(m_dbTask);
    }

}
