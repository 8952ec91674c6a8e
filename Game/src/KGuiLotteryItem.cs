/*
 * One lottery box. StartAnim plays a frame sequence by setting the background sprite to m_prefix
 * plus a number that goes up on each m_updateTimer tick. When that number reaches m_endIdx, the
 * box stops and asks m_lotteryPanel to reveal the result. Reset returns the box to its closed
 * frame, hides the prize icon and makes it clickable again.
 */
using UnityEngine;

public class KGuiLotteryItem : MonoBehaviour 
{
    public KGuiLotteryPanel m_lotteryPanel;
    public UISprite m_ammoIcon;
    public UISprite m_bkIcon;
    public int m_curIdx;
    public string m_prefix = "box";
    public int m_startIdx = 1;
    public int m_endIdx = 11;
    private bool m_startAnim = false;
    public KTimer m_updateTimer = new KTimer(0.1f);
    public Collider m_clder;

    //==========================================================
    public void Reset()
    {
        m_curIdx = m_startIdx;
        m_startAnim = false;
        m_updateTimer.Reset();
        m_ammoIcon.gameObject.SetActive(false);
        m_bkIcon.spriteName = m_prefix + "0";
        m_clder.enabled = true;
    }

	//==========================================================
    void Update()
    {
        if (m_startAnim)
        {
            // Handles a start index already past m_endIdx: the animation stops without notifying
            // the panel.
            if (m_curIdx > m_endIdx)
            {
                m_startAnim = false;
                m_curIdx = 0;
                return;
            }

            if (m_updateTimer.Update())
            {
                ++m_curIdx;
                m_bkIcon.spriteName = m_prefix + m_curIdx.ToString();

                // With the defaults 1 and 11, the frames run from box1 to box11 over 10 ticks, and
                // ShowLotteryResult runs once, on the last frame.
                if (m_curIdx == m_endIdx)
                {
                    m_startAnim = false;
                    m_lotteryPanel.ShowLotteryResult();
                }
            }
        }
    }

    //==========================================================
    public void StartAnim()
    {
        m_startAnim = true;
        m_curIdx = m_startIdx;
        m_bkIcon.spriteName = m_prefix + m_curIdx.ToString();
    }

    //==========================================================
    public void ShowLotteryAmmo(KDBAmmo _dbAmmo)
    {
        m_ammoIcon.gameObject.SetActive(true);
        m_ammoIcon.spriteName = "ammo_" + _dbAmmo.m_ammoName;
    }
}
