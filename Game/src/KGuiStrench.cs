/*
 * Rescales UI to the screen height on each "OnUpdateUIScale" message and once in Awake: listed
 * transforms get a uniform x and y scale of height / 800, and scroll panels have their authored y
 * position and clip range multiplied by the same ratio.
 */
using UnityEngine;


public class KGuiStrench : MonoBehaviour
{
    public float m_scaleCoef = 1.0f;
    public float m_heightRatio;
    private KMsgHandler2<int,int> m_onUpdateUIScale;
    private float[] m_orgPanelY;


    public KStrenchItem[] m_strenchItems;
    public KStrenchScrollViewItem[] m_strenchScrollViewItems;

    void Awake()
    {
        m_onUpdateUIScale = new KMsgHandler2<int,int>( OnUpdateUIScale );
        m_onUpdateUIScale.SubscribeMsg( "OnUpdateUIScale" );

        // Authored y positions and clip ranges are captured before the first rescale, so every
        // later rescale starts from them instead of compounding.
        m_orgPanelY = new float[ m_strenchScrollViewItems.Length ];
        for( int ii = 0 ; ii != m_strenchScrollViewItems.Length ; ++ii )
        {
            m_strenchScrollViewItems[ ii ].m_orgClipRange = m_strenchScrollViewItems[ ii ].m_scrollPanel.clipRange;
            m_orgPanelY[ ii ] = m_strenchScrollViewItems[ ii ].m_scrollPanel.transform.localPosition.y;
        }

        OnUpdateUIScale( Screen.width , Screen.height );
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg( m_onUpdateUIScale );
    }

    void OnUpdateUIScale( int _width , int _height )
    {
        m_scaleCoef = 1.0f;
        // For example, a 1200-pixel-high screen gives a ratio of 1.5.
        m_heightRatio = ( m_scaleCoef * _height ) / 800.0f;
        
        for( int ii = 0 ; ii != m_strenchItems.Length ; ++ii )
        {
            KStrenchItem item = m_strenchItems[ ii ];
            for( int jj = 0 ; jj != item.m_watchTransList.Length ; ++jj )
            {
                item.m_watchTransList[ jj ].localScale = new Vector3( m_heightRatio , m_heightRatio , 1.0f );
            }
        }
        
        for( int ii = 0 ; ii != m_strenchScrollViewItems.Length ; ++ii )
        {
            Vector3 localPos = m_strenchScrollViewItems[ ii ].m_scrollPanel.transform.localPosition;

            // The panel's y position is the authored value scaled by the current ratio.
            localPos.y = m_orgPanelY[ ii ] * m_heightRatio;

            m_strenchScrollViewItems[ ii ].m_scrollPanel.transform.localPosition = localPos;

            Vector4 clipRange = m_strenchScrollViewItems[ ii ].m_orgClipRange;
            clipRange *= m_heightRatio;
            // With ratio 1.5, authored clip (0, 0, 400, 300) and authored y 100, the position y
            // becomes 150 and the clip becomes (0, -150, 600, 450), offsetting the clip centre
            // against the moved panel.
            clipRange.y += -localPos.y;
            
            m_strenchScrollViewItems[ ii ].m_scrollPanel.clipRange = clipRange;

            //force relocate scroll bar to top.

            m_strenchScrollViewItems[ ii ].m_scrollBar.scrollValue = 0.0f;
        } 
    }       
}
