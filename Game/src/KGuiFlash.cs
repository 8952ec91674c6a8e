/*
 * Blinks groups of sprites and labels by flipping each one's enabled flag whenever m_updateTimer
 * reports it has run out (the timer is constructed with 0.2). Items that start hidden alternate
 * opposite to those that start shown.
 */
using UnityEngine;

public class KGuiFlash : MonoBehaviour
{
    public KTimer m_updateTimer = new KTimer(0.2f);

    public UISprite[] m_spriteGrp;
    public UILabel[] m_labelGrp;

    void Update()
    {
        if (m_updateTimer.Update())
        {
            for (int i = 0; i != m_spriteGrp.Length; ++i)
            {
                m_spriteGrp[i].enabled = !m_spriteGrp[i].enabled;
            }
            for (int i = 0; i != m_labelGrp.Length; ++i)
            {
                m_labelGrp[i].enabled = !m_labelGrp[i].enabled;
            }
        }
    }
}
