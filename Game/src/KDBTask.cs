/*
 * Holds one task's text, progress, time limit and state, plus the attachments given as its reward.
 * GiveTaskAward walks the attachments in order and applies each one by its type string. Ore, gold,
 * ammo stock or exp2 count are added to the user data from KGameManager. Each applied attachment
 * shows a yellow five-second HUD hint.
 */
using System.Collections.Generic;
using UnityEngine;


/// 任务
[System.Serializable]
public class KDBTask
{
    public enum EState {
        eInactive = 0,      /// 未激活
        eActive,            /// 激活
        eFinish,            /// 完成
        eDisable,           /// 失效
    }

    public List<KDBAttachment> m_attachmentList = new List<KDBAttachment>();

    public string m_taskTypeID;         /// 任务类型ID
	public string m_taskName;			/// 任务名称
	public string m_taskDesc;			/// 任务描述
	public int m_validPeroid;			/// 任务有效期
	public int m_curStep;				/// 当前完成阶段
	public int m_totalStep;				/// 任务完成总阶数
	public string m_startDate;			/// 任务开始时间
	public string m_finishDate;			/// 任务结束时间
	public KTimer m_remainingTimer;		/// 任务的剩余时间
    public EState m_eState;             /// 任务状态
    public bool m_isTimeLimit;          /// 是否有时间限定


    /// <summary>
    /// The task's state is neither read nor changed here, so the caller decides when the reward is
    /// due.
    /// </summary>
    public void GiveTaskAward()
    {
        KDBUserInfo dbUser = KGameManager.Get().m_dbUserInfo;
        KHintService hintService = KGameManager.Get().m_hintService;
        for (int i = 0; i != m_attachmentList.Count; ++i )
        {
            KDBAttachment dbAttach = m_attachmentList[i];
            // Type strings are compared exactly and case-sensitively. Any other type, including an
            // empty one, is skipped and shows no hint.
            if (dbAttach.m_attachmentType == "ore")
            {
                dbUser.ModifyOre(dbAttach.m_count);

                // The hint is the present text, then the item name, then two spaces and the count.
                // For example, 100 ore ends in ":  100".
                string hint = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore) + ":  " + dbAttach.m_count;
                hintService.ShowHUDHint(hint, Color.yellow, 5.0f, false);
            }
            else if (dbAttach.m_attachmentType == "gold")
            {
                dbUser.ModifyGold(dbAttach.m_count);

                string hint = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold) + ":  " + dbAttach.m_count;
                hintService.ShowHUDHint(hint, Color.yellow, 5.0f, false);
            }
            else if (dbAttach.m_attachmentType == "ammo")
            {
                // The result of GetAmmo is used at once, so the attachment's ammo name must
                // resolve to an existing KDBAmmo.
                KDBAmmo dbAmmo = dbUser.GetAmmo(dbAttach.m_ammoName);
                dbAmmo.m_quantity.EncryptVar += dbAttach.m_count;

                string hint = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeAmmoText(dbAttach.m_ammoName) + ":  " + dbAttach.m_count;
                hintService.ShowHUDHint(hint, Color.yellow, 5.0f, false);
            }
            else if (dbAttach.m_attachmentType == "exp2")
            {
                // Added straight to the field, unlike ore and gold, which go through ModifyOre and
                // ModifyGold.
                dbUser.m_exp2Num += dbAttach.m_count;

                string hint = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Present) + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2) + ":  " + dbAttach.m_count;
                hintService.ShowHUDHint(hint, Color.yellow, 5.0f, false);
            }
        }
    }
}
