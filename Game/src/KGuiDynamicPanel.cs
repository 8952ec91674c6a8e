/*
 * Lets other code drive a UI panel through messages rather than direct references: objects and
 * buttons listed in the inspector are indexed by id, and subscriptions to the configured message
 * names either toggle an entry or forward a method call to an invoke target via SendMessage. Awake
 * runs InitDynamicPanel, and its guard makes any later explicit call do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class KGuiGO
{
    public string       m_id;
    public GameObject   m_go;
}

[System.Serializable]
public class KGuiBtn
{
    public string       m_id;
    public UIButton     m_btn;
}

[System.Serializable]
public class KGuiImgBtn
{
    public string       m_id;
    public UIImageButton    m_imgBtn;
}

[System.Serializable]
public class KInvokeGO
{
    public string       m_id;
    public GameObject   m_go;
}

public class KGuiDynamicPanel : MonoBehaviour
{
    /// <summary>
    /// Set only after every list is indexed and all subscriptions are made.
    /// </summary>
    bool m_isInit = false;

    /// <summary>
    /// Message name whose (id, enable) payload toggles a listed object or button; an empty name
    /// means no subscription.
    /// </summary>
    public string       m_msg;
    private KMsgHandler2<string, bool> m_msgOnEnableGameObject;

    /// <summary>
    /// Message name carrying (id, method name) for a parameterless SendMessage; an empty name means
    /// no subscription.
    /// </summary>
    public string       m_invokeMsg;
    private KMsgHandler2<string, string> m_msgOnInvoke;

    /// <summary>
    /// Like m_invokeMsg, but the payload also carries one argument that is passed to the method.
    /// </summary>
    public string       m_invokeMsg1;
    private KMsgHandler3<string, string, object> m_msgOnInvoke1;

    public KGuiGO[]     m_guiGOList;
    public KGuiBtn[]    m_guiBtnList;
    public KGuiImgBtn[] m_guiImgBtnList;

    public KInvokeGO[]  m_invokeGOList;

    Dictionary<string, KGuiGO>      m_mapGuiGO = new Dictionary<string, KGuiGO>();
    Dictionary<string, KGuiBtn>     m_mapGuiBtn = new Dictionary<string, KGuiBtn>();
    Dictionary<string, KGuiImgBtn>  m_mapImgBtn = new Dictionary<string, KGuiImgBtn>();
    Dictionary<string, KInvokeGO>   m_mapInvokeGO = new Dictionary<string, KInvokeGO>();
    
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg( m_msgOnEnableGameObject );
        KMessageManager.UnSubscribeMsg( m_msgOnInvoke );
        KMessageManager.UnSubscribeMsg( m_msgOnInvoke1 );
    }

	void Awake () 
    {
          InitDynamicPanel();
	}
    public void InitDynamicPanel()
    {
        if( m_isInit )
        {
            return;
        }
        
        for( int ii = 0 ; ii != m_guiGOList.Length ; ++ii )
        {
            // An empty id falls back to the GameObject's name, so entries can be left unnamed in
            // the inspector as long as those names are unique.
            if( m_guiGOList[ ii ].m_id.Length == 0 )
            {
                m_guiGOList[ ii ].m_id = m_guiGOList[ ii ].m_go.name;
            }

            // Dictionary.Add throws on a duplicate id, which aborts init before m_isInit is set.
            m_mapGuiGO.Add( m_guiGOList[ ii ].m_id , m_guiGOList[ ii ] );
        }

        for( int ii = 0 ; ii != m_guiBtnList.Length ; ++ii )
        {
            if( m_guiBtnList[ ii ].m_id.Length == 0 )
            {
                m_guiBtnList[ ii ].m_id = m_guiBtnList[ ii ].m_btn.gameObject.name;
            }

            m_mapGuiBtn.Add( m_guiBtnList[ ii ].m_id , m_guiBtnList[ ii ] );
        }

        for( int ii = 0 ; ii != m_guiImgBtnList.Length ; ++ii )
        {
            if( m_guiImgBtnList[ ii ].m_id.Length == 0 )
            {
                m_guiImgBtnList[ ii ].m_id = m_guiImgBtnList[ ii ].m_imgBtn.gameObject.name;
            }

            m_mapImgBtn.Add( m_guiImgBtnList[ ii ].m_id , m_guiImgBtnList[ ii ] );
        }

        for( int ii = 0 ; ii != m_invokeGOList.Length ; ++ii )
        {
            if( m_invokeGOList[ ii ].m_id.Length == 0 )
            {
                m_invokeGOList[ ii ].m_id = m_invokeGOList[ ii ].m_go.name;
            }
            
            m_mapInvokeGO.Add( m_invokeGOList[ ii ].m_id , m_invokeGOList[ ii ] );
        }

        if (m_msg.Length > 0)
        {
            m_msgOnEnableGameObject = new KMsgHandler2<string, bool>(OnEnableGameObject);
            m_msgOnEnableGameObject.SubscribeMsg(m_msg);
        }

        if( m_invokeMsg.Length > 0 )
        {
            m_msgOnInvoke = new KMsgHandler2<string, string>( OnInvoke );
            m_msgOnInvoke.SubscribeMsg( m_invokeMsg );
        }

        if ( m_invokeMsg1.Length > 0 )
        {
            m_msgOnInvoke1 = new KMsgHandler3<string,string,object>(OnInvoke1);
            m_msgOnInvoke1.SubscribeMsg(m_invokeMsg1);
        }

        m_isInit = true;
    }

    void OnEnableGameObject( string _goName , bool _enable )
    {
        // The maps are checked in order, so an id present in several maps affects only the first
        // one; unknown ids are ignored.
        if( m_mapGuiGO.ContainsKey( _goName ) )
        {
            // Plain objects are activated or deactivated, while the buttons below stay active and
            // only change their enabled state.
            m_mapGuiGO[ _goName ].m_go.SetActive( _enable );
        }
        else if( m_mapGuiBtn.ContainsKey( _goName ) )
        {
            m_mapGuiBtn[ _goName ].m_btn.isEnabled = _enable;
        }
        else if( m_mapImgBtn.ContainsKey( _goName ) )
        {
            m_mapImgBtn[ _goName ].m_imgBtn.isEnabled = _enable;
        }
    }

    void OnInvoke( string _id , string _func )
    {
        if( m_mapInvokeGO.ContainsKey( _id ) )
        {
            // SendMessage calls the named method on every component of the target object; with
            // default options Unity logs an error if none of them has it.
            m_mapInvokeGO[ _id ].m_go.SendMessage( _func );
        }
    }

    void OnInvoke1( string _id , string _func , object _value )
    {

        if (m_mapInvokeGO.ContainsKey(_id))
        {
            m_mapInvokeGO[_id].m_go.SendMessage(_func , _value );
        }

    }
}
