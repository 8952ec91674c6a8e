/*
 * Cycles a zoom indicator sprite on each OnCamDistChange message, from zoom1 to zoom4, to zoom2,
 * and back to zoom1. The handler is subscribed in Start and unsubscribed in OnDestroy, and Reset
 * puts the indicator on zoom2.
 */
using ElnoRa;
using UnityEngine;

public class KGuiCamZoom : MonoBehaviour 
{
    public UISprite m_zoomSprite;
    public string m_curZoom;

    public string m_zoom1;
    public string m_zoom2;
    public string m_zoom4;

    KMsgHandler0 m_msgHandler;

    // Use this for initialization
    void Start()
    {
        m_msgHandler = new KMsgHandler0( CameraZoom );
        m_msgHandler.SubscribeMsg( "OnCamDistChange", -1 );
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg( m_msgHandler );
    }

    void CameraZoom()
    {
        // If m_curZoom matches none of the three names, nothing changes, so it must start as one
        // of them, for example via Reset.
        if( m_curZoom == m_zoom1 )
        {
            m_zoomSprite.spriteName = m_zoom4;
            m_curZoom = m_zoom4;
            return;
        }

        if( m_curZoom == m_zoom4 )
        {
            m_zoomSprite.spriteName = m_zoom2;
            m_curZoom = m_zoom2;
            return;
        }

        if( m_curZoom == m_zoom2 )
        {
            m_zoomSprite.spriteName = m_zoom1;
            m_curZoom = m_zoom1;
            return;
        }
    }

    public void Reset()
    {
        m_curZoom = m_zoom2;
        m_zoomSprite.spriteName = m_zoom2;
    }
}
