/*
 * Each frame, maps the timer's rate through a curve to a grey level for the icon, keeping alpha at
 * 1. A curve value of 0.5 gives the colour (0.5, 0.5, 0.5, 1).
 */
using UnityEngine;

public class KGuiColorAnim : MonoBehaviour
{
    public UISprite m_icon;
    public AnimationCurve m_curve;
    public KTimer m_timer = new KTimer(1.5f);

    void Update()
    {
        m_timer.Update();
        float value = m_curve.Evaluate(m_timer.GetRate());
        Color color = value * Color.white;
        color.a = 1.0f;
        m_icon.color = color;
    }
}
