/*
 * On activation, shows the quit-combat button only in the single-player and offline game modes,
 * and hides it in every other mode.
 */
using UnityEngine;

public class KGuiPopupPanel : MonoBehaviour
{
    public GameObject m_popupBtn;
    public GameObject m_popupPanel;
    public UIButton m_quitCombatBtn;

    void OnEnable()
    {
        if(KGameManager.Get().m_combatState.m_ePlayMode == KCombatState.EPlayMode.eSinglePlayerMode ||
            KGameManager.Get().m_combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
        {
            m_quitCombatBtn.gameObject.SetActive(true);
        }
        else
        {
            m_quitCombatBtn.gameObject.SetActive(false);
        }
    }
}
