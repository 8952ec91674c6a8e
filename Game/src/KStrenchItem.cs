/*
 * Serializable inspector records, each naming a watched group: either a set of transforms to
 * scale, or a scroll view with its bar, panel and original clip range.
 */
using System;
using UnityEngine;

[System.Serializable]
public class KStrenchItem
{
    public string m_watchName;
    public Transform[] m_watchTransList;
}

[System.Serializable]
public class KStrenchScrollViewItem
{
    public string m_watchName;
    public UIScrollBar m_scrollBar;

    public UIPanel m_scrollPanel;
    public Vector4 m_orgClipRange;
}
