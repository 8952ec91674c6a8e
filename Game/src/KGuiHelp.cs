/*
 * Sets up the help panel: InitPanel registers it in the shared UI list, shows either the touch or
 * the desktop item list depending on the player setting, and opens that list's default tab, while
 * OnDestroy unregisters it.
 */
using UnityEngine;


public class KGuiHelp : MonoBehaviour
{
    public GameObject m_helpItemList;
    public GameObject m_helpItemListMobile;
    public KGuiTabManager m_tabMgr;
    public KGuiTab m_defaultTab;
    public KGuiTab m_defaultTabMobile;
    public void InitPanel()
    {
        KGameManager.Get().m_sharedUIList.Add(this.gameObject);
        if( KGameManager.GetGuiPlayerSetting().m_useTouch )
        {
            m_helpItemList.SetActive(false);
            m_helpItemListMobile.SetActive(true);

            m_tabMgr.ActiveTab(m_defaultTabMobile);
        }
        else
        {
            m_helpItemList.SetActive(true);
            m_helpItemListMobile.SetActive(false);

            m_tabMgr.ActiveTab(m_defaultTab);
        }
    }

	void OnDestroy () 
    {
        KGameManager.Get().m_sharedUIList.Remove(this.gameObject);
    }
	

}
