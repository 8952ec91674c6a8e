/*
 * Pins a GUI element over a world-space transform: each LateUpdate projects the target through the
 * main camera and writes the result as the element's local position, with the screen centre as
 * origin. If the target is gone and m_destroyWhenFollowTargetIsNull is set, the element destroys
 * its own GameObject.
 */
using UnityEngine;

public class KGui3DFollowTarget : MonoBehaviour
{
    public Transform m_followTargetTrans;
    public Vector3 m_screenPos;

    public Transform m_selfTrans;

    public bool m_destroyWhenFollowTargetIsNull = true;

    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        m_selfTrans = transform;
    }

    void LateUpdate()
    {
        if( m_destroyWhenFollowTargetIsNull && m_followTargetTrans == null )
        {
            Destroy( gameObject );
            return;
        }
        OnLateUpdate();
    }

    protected virtual void OnLateUpdate()
    {
        if (m_followTargetTrans == null)
        {
            return;
        }

        Vector3 pos = m_followTargetTrans.position;
        m_screenPos = Camera.main.WorldToScreenPoint( pos );

        // A negative z means the target is behind the camera, so x is pushed to -10000 to move the
        // element off screen.
        if( m_screenPos.z < 0 )
        {
            m_screenPos.x = -10000;
        }
        else
        {
            m_screenPos.x -= Screen.width/2;
            m_screenPos.y -= Screen.height/2;
        }
        m_selfTrans.localPosition = m_screenPos;
    }
}
