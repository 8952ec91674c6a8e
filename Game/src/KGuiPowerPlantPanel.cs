/*
 * Refreshes the power plant panel from a building: shows the user's power, the current level's
 * production time and efficiency bonus, then shows one element chosen by building state. Producing
 * power shows the producing element, upgrading shows the upgrading element, and any other state
 * shows the produce button.
 */
using ElnoRa;
using UnityEngine;

public class KGuiPowerPlantPanel : MonoBehaviour
{
    public UILabel m_powerCntLabel;
    public UILabel m_timeConsumeLabel;
    public UILabel m_powerBonusLabel;

    public GameObject m_btnProduce;
    public GameObject m_upgradingGO;
    public GameObject m_producingGO;

    public void UpdatePowerPlantPanel(KDBBuilding _dbBuilding)
    {
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_powerCntLabel.text = dbUserInfo.m_power.ToString();

        KDBLevel level = _dbBuilding.GetCurrentLevel();
        m_timeConsumeLabel.text = KAuxLib.FormatSeconds( level.m_productTime, false );
        m_powerBonusLabel.text = "+" + level.m_efficiency.ToString();



        // update state
        if( _dbBuilding.m_eState == KDBBuilding.EState.eProducingPower )
        {
            Reset();
            m_producingGO.SetActive( true );
            return;
        }

        if( _dbBuilding.m_eState == KDBBuilding.EState.eUpGrading )
        {
            Reset();
            m_upgradingGO.SetActive( true );
            return;
        }

        Reset();
        m_btnProduce.SetActive( true );
    }

    /// <summary>
    /// Hides all three elements so each branch leaves only one visible.
    /// </summary>
    void Reset()
    {
        m_btnProduce.SetActive( false );
        m_upgradingGO.SetActive( false );
        m_producingGO.SetActive(false);
    }
}
