/*
 * Keeps a native ad banner aligned to this UI object: OnEnable and OnDisable show or hide the ad
 * through the game manager's network service on Android and iOS only, and LateUpdate maps the
 * object's position through the UI camera to screen coordinates every frame and passes them on.
 */
using UnityEngine;

public class KGuiAdBar : MonoBehaviour
{
    Transform m_abTrans;
    KMsgHandler0 m_msgOnBannerLoaded;

	// Use this for initialization
	void Awake () 
    {
        m_abTrans = transform;
        m_msgOnBannerLoaded = new KMsgHandler0( OnBannerLoaded );
        m_msgOnBannerLoaded.SubscribeMsg( "OnBannerLoaded" );
	}

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg( m_msgOnBannerLoaded );
    }
	
    void OnEnable()
    {
        // When the user record value is zero the ad is not shown here, and OnDisable uses the same
        // check to skip hiding it.
        if( KGameManager.Get().m_dbUserInfo.m_recordValue == 0 )
        {
            return;
        }

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                KGameManager.Get().m_networkService.ShowAD();
                break;
        }
    }

    void OnDisable()
    {
        if( KGameManager.Get().m_dbUserInfo.m_recordValue == 0 )
        {
            return;
        }
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                KGameManager.Get().m_networkService.HideAD();
                break;
        }
    }

	// Update is called once per frame
	void LateUpdate () 
    {
        Vector3 screenPos = KGameManager.Get().m_uiCam.WorldToScreenPoint( m_abTrans.position );

        float posX = screenPos.x;
        // Unity screen y grows upward, so it is flipped to measure from the top edge; on a
        // 1080-high screen, y 1000 becomes 80.
        float posY = Screen.height - screenPos.y;
        
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // Android receives the pair as (y, x), while iOS receives (x, y).
                KGameManager.Get().m_networkService.SetPosition( posY , posX );
                break;
            case RuntimePlatform.IPhonePlayer:
                KGameManager.Get().m_networkService.SetPosition( posX , posY );
                break;
        }
	}

    void OnBannerLoaded()
    {
    }
}
