/*
 * Turns this object about its up axis toward a watch direction at m_moveAngleSpd degrees per
 * second, while the watched unit exists and is not counting down to destruction. SetWatchPos
 * adopts a new direction only when it differs from the current one by more than 45 degrees.
 */
using UnityEngine;

public class KRTSAutoRotate : MonoBehaviour
{
    public KUnit m_watchUnit = null;
    public Transform m_selfTrans = null;

    float m_aimAngleSpd = 90.0f;
    float m_moveAngleSpd = 90.0f;

    public KUnit m_controlUnit = null;

    Vector3 m_watchDir = new Vector3();

    void Awake()
    {
        m_selfTrans = transform;
        // The first watch direction is the starting forward, so nothing turns until SetWatchPos
        // changes it.
        m_watchDir = m_selfTrans.forward;
    }

    public void SetWatchPos(Vector3 _pos)
    {
        Vector3 _toPos = _pos - m_selfTrans.position;
        // Example: with the point 30 degrees from the current watch direction nothing changes; at
        // 60 degrees it is adopted.
        float _angle = Vector3.Angle(_toPos, m_watchDir);
        if (_angle > 45.0f)
        {            
            m_watchDir = _toPos;
        }
    }

    void LateUpdate()
    {
        if (m_watchUnit != null && m_watchUnit.m_eUnitState != KUnit.EUnitState.eCountdownDestory)
        {
            Vector3 _upDir = m_selfTrans.up;
            Vector3 _selfDir = m_selfTrans.forward;
            Vector3 _toPos = m_watchDir;
            // The watch direction is passed through KAuxLib.GetHorizontal with the object's up
            // axis before the angle to it is measured.
            Vector3 _toDir = KAuxLib.GetHorizontal(_toPos, _upDir);

            float _angle = Vector3.Angle(_selfDir, _toDir);
            Vector3 _axis = Vector3.Cross(_selfDir, _toDir);


            float _spd = m_moveAngleSpd * Time.deltaTime;

            // The step is clamped: 90 degrees per second at 60 frames per second allows 1.5
            // degrees per frame.
            if (_angle > _spd)
            {
                _angle = _spd;
            }

            m_selfTrans.RotateAround(m_selfTrans.position, _axis, _angle);
        }
    }
}
