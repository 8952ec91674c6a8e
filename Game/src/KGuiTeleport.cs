/*
 * Offers VIP players a teleport to the followed target. Update shows the button each frame only
 * when the VIP level exceeds 1, the AI proxy setting is off, and the local unit exists and is not
 * counting down to destruction. OnTeleport spends one charge and sends the unit toward the target,
 * and OnEnable writes the remaining charge count.
 */
using UnityEngine;

public class KGuiTeleport : KGui3DFollowTarget
{
    public UIImageButton m_teleportBtn;
    public UILabel m_availableTeleportCntLabel;

    void Update()
    {        
        KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;

        if (KGameManager.Get().m_dbUserInfo.m_vipLevel > 1                
            && KGameManager.GetGuiPlayerSetting().m_useAIProxy == false
            && unit != null
            && unit.m_eUnitState != KUnit.EUnitState.eCountdownDestory)
        {
            m_teleportBtn.gameObject.SetActive(true);
        }
        else
        {
            m_teleportBtn.gameObject.SetActive(false);
        }
    }

    void OnTeleport()
    {
        KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
        if(unit == null)
        {
            return;
        }

        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        // The count is decremented before the check: starting from 0 it reaches -1, is put back to
        // 0, and no teleport happens; starting from 1 it reaches 0 and the teleport goes ahead.
        dbUserInfo.m_curAvailableTeleportCnt--;
        if(dbUserInfo.m_curAvailableTeleportCnt < 0)
        {
            dbUserInfo.m_curAvailableTeleportCnt = 0;
            return;
        }
        unit.m_navCpt.SetDestination(m_followTargetTrans.position, 2);
        KGameManager.Get().m_combatState.OnTurnOffTopView();
        GameClient.NetworkHelper.ReceiveVipStatus("S");
    }

    void OnEnable()
    {
        m_availableTeleportCntLabel.text = KLocalizeManager.GetLocalizeText("eTxt_RemainingAmountShort") + ": " + KGameManager.Get().m_dbUserInfo.m_curAvailableTeleportCnt.ToString();
    }
}
