/*
 * Every frame shows the countdown timer's remaining time, cut to whole seconds, in the clock
 * label.
 */
using UnityEngine;

public class KGuiCutdownClock : MonoBehaviour
{
    public UILabel m_clockLabel;
    public KTimer m_cutdownTimer;
    private void Update()
    {
        float remainTime = m_cutdownTimer.GetRemainingTime();
        m_clockLabel.text = KAuxLib.FormatSeconds((int)remainTime, false);
    }
}
