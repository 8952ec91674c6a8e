/*
 * Holds one tab button's visuals and side effects: ActiveTab swaps its sprite, colour and label
 * colour to the second set, shows its active objects, sends its start messages and hides its
 * deactivate list, while Reset restores the first set, reverses those object states, hides the end
 * list and sends end messages. Clicking asks the owning KGuiTabManager to switch tabs, and the
 * manager resets the old tab before activating the new one.
 */
using UnityEngine;

public class KGuiTab : MonoBehaviour
{  
    //these two sprite must have the same size
    public UISprite m_tabSprite;
    public string m_tabSpriteID1;
    public string m_tabSpriteID2;

    //this sprite is cover on the sprite above
    public UISprite m_tabClrSprite;
    public Color m_spriteClr1;
    public Color m_spriteClr2;

    //if tab the sprite below the active one
    public bool m_addDepath;
    public UILabel m_label;
    public Color m_clr1;
    public Color m_clr2;
    /// <summary>
    /// When true, the label's effect colour is changed; otherwise its main text colour is.
    /// </summary>
    public bool m_useEffectColor = true;

    //these active gameobject will active after tab
    public GameObject[] m_activeGOList;
    public GameObject[] m_deactiveGOList;
    /// <summary>
    /// These objects are only ever hidden, on Reset; ActiveTab never shows them.
    /// </summary>
    public GameObject[] m_endDeactiveGOList;
    public KGuiTabManager m_tabMgr;
    public KMsg0Item[] m_startMsg0ItemList;
    public KMsg0Item[] m_endMsg0ItemList;
    public KMsgGO[] m_startMsgGOList;
    public KMsgGO[] m_endMsgGOList;

    void OnClick()
    {
        m_tabMgr.ActiveTab(this);
    }

    public void Reset()
    {
        if (m_tabSprite != null)
        {
            m_tabSprite.spriteName = m_tabSpriteID1;
            if( m_addDepath )
            {
                // Each ActiveTab raises these depths by one and each Reset lowers them by one, so
                // they return to their authored values only when the calls are paired.
                m_tabSprite.depth--;
            }
        }
        if (m_tabClrSprite != null)
        {
            m_tabClrSprite.color = m_spriteClr1;
            if (m_addDepath)
            {
                m_tabClrSprite.depth--;
            }
        }
        if (m_label != null)
        {   
            if( m_useEffectColor )
            {
                m_label.effectColor = m_clr1;
            }
            else
            {
                m_label.color = m_clr1;
            }
        }

        for (int ii = 0; ii != m_activeGOList.Length; ++ii)
        {
            // Reset and ActiveTab toggle the active and deactivate lists in opposite directions,
            // so an object in m_deactiveGOList is visible while the tab is inactive.
            m_activeGOList[ii].SetActive(false);
        }
        for (int ii = 0; ii != m_deactiveGOList.Length; ++ii)
        {
            m_deactiveGOList[ii].SetActive(true);
        }
        for (int ii = 0; ii != m_endDeactiveGOList.Length; ++ii)
        {
            m_endDeactiveGOList[ii].SetActive(false);
        }
        for( int ii = 0 ; ii != m_endMsg0ItemList.Length ; ++ii )
        {
            m_endMsg0ItemList[ii].SendMsg();
        }
        for( int ii = 0 ; ii != m_endMsgGOList.Length ; ++ii )
        {
            m_endMsgGOList[ii].SendMsg();
        }
    }

    public void ActiveTab()
    {
        if (m_tabSprite != null)
        {
            m_tabSprite.spriteName = m_tabSpriteID2;
            if (m_addDepath)
            {
                m_tabSprite.depth++;
            }
        }
        if (m_tabClrSprite != null)
        {
            m_tabClrSprite.color = m_spriteClr2;
            if (m_addDepath)
            {
                m_tabClrSprite.depth++;
            }
        }
        if (m_label != null)
        {
            if( m_useEffectColor )
            {
                m_label.effectColor = m_clr2;
            }
            else
            {
                m_label.color = m_clr2;
            }
        }
        for (int ii = 0; ii != m_activeGOList.Length; ++ii)
        {
            m_activeGOList[ii].SetActive(true);
        }
        for( int ii = 0 ; ii != m_startMsg0ItemList.Length ; ++ii )
        {
            m_startMsg0ItemList[ii].SendMsg();
        }
        for (int ii = 0; ii != m_startMsgGOList.Length; ++ii)
        {
            m_startMsgGOList[ii].SendMsg();
        }
        // This runs after the start messages, so these objects are still active while those
        // messages are sent.
        for (int ii = 0; ii != m_deactiveGOList.Length; ++ii)
        {
            m_deactiveGOList[ii].SetActive(false);
        }
    }

    /// <summary>
    /// Toggles only the active list, leaving sprites, depths and messages untouched.
    /// </summary>
    public void ShowAllActiveGO( bool _isShow )
    {
        for (int ii = 0; ii != m_activeGOList.Length; ++ii)
        {
            m_activeGOList[ii].SetActive( _isShow );
        }
    }
}
