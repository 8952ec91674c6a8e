/*
 * Scales chosen UI transforms and scroll panels to the screen height, taking 800 pixels as scale
 * 1. Awake records each panel's original clip range and local position, and subscribes to the
 * "OnUpdateUIScale" message. Start applies the current screen size once, and each later message
 * applies the size again. Scaling always starts from the recorded originals, so repeated updates
 * do not compound.
 */
using System;
using UnityEngine;

[System.Serializable]
public class KAutoStrenchScrollViewItem
{
    public UIScrollBar m_scrollBar;

    public UIPanel m_scrollPanel;
    /// <summary>
    /// Filled in by Awake from the panel, so any value set in the inspector is replaced.
    /// </summary>
    public Vector4 m_orgClipRange;

    public KAutoStrenchScrollViewItem()
    {
    }
}

public class KGuiAutoStrench : MonoBehaviour
{
    public float m_scaleCoef = 1.0f;
    public bool m_effectByWorldScale = false;
    public float m_heightRatio = 0;

    KMsgHandler2<int, int> m_onUpdateUIScale;

    public Transform[] m_watchTransList;
    public KAutoStrenchScrollViewItem[] m_strenchScrollViewItems;
    /// <summary>
    /// Original panel local positions, matched by index to m_strenchScrollViewItems.
    /// </summary>
    Vector3[] m_orgScrollPanelPos;

    void Awake()
    {
        m_onUpdateUIScale = new KMsgHandler2<int, int>(this.OnUpdateUIScale);
        m_onUpdateUIScale.SubscribeMsg("OnUpdateUIScale");
        // Every item must have a panel assigned, because Awake reads its clip range and transform.
        m_orgScrollPanelPos = new Vector3[m_strenchScrollViewItems.Length];
        for (int i = 0; i != m_strenchScrollViewItems.Length; ++i)
        {
            m_strenchScrollViewItems[i].m_orgClipRange = m_strenchScrollViewItems[i].m_scrollPanel.clipRange;
            m_orgScrollPanelPos[i] = m_strenchScrollViewItems[i].m_scrollPanel.transform.localPosition;
        }
    }

    void Start()
    {
        OnUpdateUIScale(Screen.width, Screen.height);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_onUpdateUIScale);
    }

    void OnUpdateUIScale(int _width, int _height)
    {
        m_scaleCoef = 1.0f;
        // m_scaleCoef is reset to 1 first, so its inspector value never changes the result. A
        // 1600-pixel-high screen gives 2.0, and a 600-pixel one gives 0.75.
        m_heightRatio = m_scaleCoef * _height / 800.0f;
        if (m_effectByWorldScale)
        {
            // When the flag is set, the ratio is further multiplied by the world UI scale from the
            // player setting.
            m_heightRatio *= KGameManager.GetGuiPlayerSetting().m_worldUIScale;
        }
        for (int i = 0; i != m_watchTransList.Length; ++i)
        {
            // Only x and y are scaled; z scale is fixed at 1.
            m_watchTransList[i].localScale = new Vector3(m_heightRatio, m_heightRatio, 1.0f);
        }
        for (int i = 0; i != m_strenchScrollViewItems.Length; ++i)
        {
            // Position is scaled from the stored original in x and y, and z keeps its original
            // value.
            Vector3 pos = m_orgScrollPanelPos[i];
            pos.x *= m_heightRatio;
            pos.y *= m_heightRatio;
            m_strenchScrollViewItems[i].m_scrollPanel.transform.localPosition = pos;

            // All four clip values are scaled, then the centre is shifted back by the new panel
            // offset. Example: original position (100, 50) and clip (0, 0, 300, 200) at ratio 2
            // give position (200, 100) and clip (-200, -100, 600, 400).
            Vector4 clipRange = m_strenchScrollViewItems[i].m_orgClipRange;
            clipRange *= m_heightRatio;
            clipRange.x += -pos.x;
            clipRange.y += -pos.y;

            m_strenchScrollViewItems[i].m_scrollPanel.clipRange = clipRange;
            if (m_strenchScrollViewItems[i].m_scrollBar != null)
            {
                // Scroll bars are reset to 0 after every rescale.
                m_strenchScrollViewItems[i].m_scrollBar.scrollValue = 0;
            }
        }
    }
}
