/*
 * Switches between KGuiTab entries so that the previous tab is reset before the next one is
 * activated, and Awake activates the tab assigned in the inspector.
 */
using UnityEngine;

public class KGuiTabManager : MonoBehaviour
{
    public KGuiTab m_curTab;
    public bool m_supportSwitchTab;
    
	// Use this for initialization
	void Awake () 
    {
        if (m_curTab != null)
        {
            m_curTab.ActiveTab();
        }    	
	}

    public void ActiveTab(KGuiTab _actTab)
    {
        // Clicking the current tab again turns it off only when m_supportSwitchTab is set;
        // otherwise nothing changes.
        if (m_curTab == _actTab)
        {
            // change tab to none
            if (m_supportSwitchTab && m_curTab != null)
            {
                m_curTab.Reset();
                m_curTab = null;
            }
            return;
        }

        if (m_curTab != null)
        {
            m_curTab.Reset();
        }


        m_curTab = _actTab;
        m_curTab.ActiveTab();
    }

    public void ResetTab()
    {
        if ( m_curTab != null )
        {
            m_curTab.Reset();
        }

        m_curTab = null;
    }

    /// <summary>
    /// Shows or hides the current tab's effects without changing which tab is current.
    /// </summary>
    public void ShowCurTab(bool _isShow)
    {
        if (m_curTab != null)
        {
            if( _isShow )
            {
                m_curTab.ActiveTab();
            }
            else
            {
                m_curTab.Reset();
            }
        }
    }	
}
