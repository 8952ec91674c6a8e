/*
 * Shows the time since the level loaded as formatted seconds, refreshed once a second by a timer.
 */
using ElnoRa;
using UnityEngine;

public class KGuiClock : MonoBehaviour 
{
    public UILabel m_clockLabel;

    KTimer m_updateTimer = new KTimer( 1.0f );

	// Update is called once per frame
	void Update () 
    {
        if( m_updateTimer.Update() )
        {
            m_clockLabel.text = KAuxLib.FormatSeconds( (int) Time.timeSinceLevelLoad, false );
        }
	}
}
