/*
 * Sets the linked scroll bar to m_value once, in Start.
 */
using UnityEngine;

public class KGuiDefaultScrollValue : MonoBehaviour
{
    public float m_value;
    public UIScrollBar m_scrollBar;

    void Start()
    {
        m_scrollBar.scrollValue = m_value;
    }
}
