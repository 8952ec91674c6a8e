/*
 * Forwards this object's trigger enter and exit events, with the other collider, to m_notifyGO as
 * named messages; a missing receiver method is ignored.
 */
using UnityEngine;

public class KTrigger : MonoBehaviour
{
    public GameObject m_notifyGO = null;

    void OnTriggerEnter( Collider _otherCollider)
    {
        m_notifyGO.SendMessage( "OnNotifyTriggerEnter", _otherCollider, SendMessageOptions.DontRequireReceiver );
    }

    void OnTriggerExit( Collider _otherCollider )
    {
        m_notifyGO.SendMessage( "OnNotifyTriggerExit", _otherCollider, SendMessageOptions.DontRequireReceiver );
    }

}
