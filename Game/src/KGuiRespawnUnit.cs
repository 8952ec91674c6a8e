/*
 * Shows the respawn countdown panel for the local player. ShowRespawnInfo fills the unit icon and
 * name, then activates the panel, which runs OnEnable to choose between the VIP upgrade button and
 * the immediate-respawn button. Update then drives the countdown and deactivates the panel once
 * the local player leaves the wait-for-produce state.
 */
using UnityEngine;

public class KGuiRespawnUnit : MonoBehaviour
{
    public UISlider m_cutdownSlider;
    public UILabel m_cutdownLabel;
    public UISprite m_unitIcon;
    public UILabel m_unitName;

    public GameObject m_upgradeVIPBtn;
    public GameObject m_immediateRespawnBtn;
    public UILabel m_availableRespawnCntLabel;

    public void ShowRespawnInfo(KDBUnit _dbUnit)
    {
        m_unitIcon.spriteName = _dbUnit.m_unitName;
        m_unitName.text = _dbUnit.m_unitName;        
        gameObject.SetActive(true);
    }
    void OnEnable()
    {
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        KCombatState combatState = KGameManager.Get().m_combatState;
        // Below VIP level 2 no immediate respawn is offered, and the upgrade prompt is also
        // suppressed in offline and capture modes.
        if (dbUserInfo.m_vipLevel < 2)
        {
            if(combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame ||
               combatState.m_ePlayMode == KCombatState.EPlayMode.eCaptureMode)
            {
                m_upgradeVIPBtn.SetActive(false);
            }
            else
            {
                m_upgradeVIPBtn.SetActive(true);
            }
            m_immediateRespawnBtn.SetActive(false);
        }
        else
        {
            m_upgradeVIPBtn.SetActive(false);
            m_immediateRespawnBtn.SetActive(true);
            m_availableRespawnCntLabel.text = KLocalizeManager.GetLocalizeText("eTxt_RemainingAmountShort") + ": " + dbUserInfo.m_curAvailableRespawnCnt.ToString();
        }
    }

    void Update()
    {
        KPlayerInfo pi = KGameManager.Get().m_combatState.m_localPI;
        if (pi.m_eState == KPlayerInfo.EState.eWaitForProduce)
        {
            // The int cast truncates, so 2.9 remaining shows as 2.
            m_cutdownLabel.text = ((int)pi.m_waitForProduceTimer.GetRemainingTime()).ToString();
            m_cutdownSlider.sliderValue = 1f - pi.m_waitForProduceTimer.GetRate();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
