/*
 * When this object's renderer becomes visible or invisible to a camera, calls the method named in
 * m_funcVisible or m_funcInvisible on m_go, which Awake defaults to this object.
 */
using UnityEngine;

public class KVisibility : MonoBehaviour
{
    public GameObject m_go = null;
    public string m_funcVisible = null;
    public string m_funcInvisible = null;

	// Use this for initialization
	void Awake ()
    {
        if( m_go == null )
        {
            m_go = gameObject;
        }
	}

    void OnBecameVisible()
    {
        m_go.SendMessage( m_funcVisible, SendMessageOptions.DontRequireReceiver );
    }

    void OnBecameInvisible()
    {
        m_go.SendMessage( m_funcInvisible, SendMessageOptions.DontRequireReceiver );
    }
}
