/*
 * Screen-following bar carrying a building name, a progress label and a slider for other code to
 * set.
 */
using UnityEngine;



public class KGuiConstructionBar : KGui3DFollowTarget
{
    public UILabel m_buildingNameLabel;
    public UILabel m_progressBarLabel;
    public UISlider m_progressSlider;

    public GameObject m_progressGO;
}
