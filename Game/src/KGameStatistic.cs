/*
 * Counts frames to publish a frame rate once per timer period, then draws that rate in red text at
 * the top right of the screen, together with the screen size and the ping values held in its
 * public fields.
 */
using UnityEngine;

public class KGameStatistic : MonoBehaviour
{
    private int m_frameCnt = 0;

    private KTimer m_fpsTimer = new KTimer(1.0f);

    // frame related statistic
    public int m_toalFrameCnt = 0;

    public int m_fps = 0;

    // network related statistic
    public int m_pingIdx = 0;
    public int m_ping = 0;
    public int m_avgPing = 0;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // On the frame the timer reports, the frames counted since the last report become m_fps
        // and the count restarts; that frame itself is added to neither counter.
        if (m_fpsTimer.Update())
        {
            m_fps = m_frameCnt;
            m_frameCnt = 0;
        }
        else
        {
            m_frameCnt++;
            m_toalFrameCnt++;
        }
	}

    void OnGUI()
    {
        GUI.color = Color.red;
        GUI.Label(new Rect(Screen.width - 100, 0, 100, 20), Screen.width.ToString() + "X" + Screen.height.ToString() + ": " + m_fps.ToString() + "  ping:   " + m_ping.ToString());
        GUI.Label(new Rect(Screen.width - 200, 20, 300, 20), "idx:  " + m_pingIdx.ToString() + "   ping:   " + m_ping.ToString() + "   avgPing:   " + m_avgPing.ToString());
    }
}
