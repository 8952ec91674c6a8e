/*
 * Refreshes the refinery panel from a building: shows the user's ore, the current level's
 * production time and efficiency bonus, and chooses elements by building state. While ore is being
 * produced, UpdateRefineryPanel hides everything, and UpdateState shows the producing element once
 * its half-second timer fires. Upgrading shows the upgrading element, and other states show the
 * produce button.
 */
using UnityEngine;

public class KGuiRefineryPanel : MonoBehaviour
{
    public UILabel m_oreCntLabel;
    public UILabel m_timeConsumeLabel;
    public UILabel m_oreBonusLabel;

    public GameObject m_btnProduce;
    public GameObject m_upgradingGO;
    public GameObject m_producingGO;
    KTimer m_showSpeedUpTimer = new KTimer(0.5f);

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    public void UpdateRefineryPanel(KDBBuilding _dbBuilding)
    {
        
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_oreCntLabel.text = dbUserInfo.m_ore.EncryptVar.ToString();

        KDBLevel level = _dbBuilding.GetCurrentLevel();
        m_timeConsumeLabel.text = KAuxLib.FormatSeconds( level.m_productTime, false );
        m_oreBonusLabel.text = "+" + level.m_efficiency.ToString();

        // update state
        if (_dbBuilding.m_eState == KDBBuilding.EState.eProducingOre)
        {
            Reset();
            return;
        }

        if (_dbBuilding.m_eState == KDBBuilding.EState.eUpGrading)
        {
            Reset();
            m_upgradingGO.SetActive(true);
            return;
        }

        Reset();
        m_btnProduce.SetActive(true);
    }

    void Reset()
    {
        m_btnProduce.SetActive(false);
        m_upgradingGO.SetActive(false);
        m_producingGO.SetActive(false);
    }

    /// <summary>
    /// Ticks the timer only while the producing element is hidden, so once shown it stays until a
    /// later panel update resets it.
    /// </summary>
    public void UpdateState()
    {
        if( m_producingGO.activeSelf == false && m_showSpeedUpTimer.Update() )
        {
            Reset();
            m_producingGO.SetActive( true );
        }
    }
}
