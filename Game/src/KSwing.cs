using UnityEngine;

/// <summary>
/// Swings back and forth about the local right axis between +m_maxSwingAngle and -m_maxSwingAngle.
/// </summary>
public class KSwing : MonoBehaviour
{
  public enum EDirection
  {
    ePositive,
    eNegative,
  }

  public float m_curSwingAngle = 0.0f;
  private Transform m_refTrans;
  private Transform m_selfTrans;
  private EDirection m_eDir;
  public float m_maxSwingAngle = 30.0f;
  public float m_rotSpd = 60.0f;

  // Use this for initialization
  void Start()
  {
    m_selfTrans = transform;
    m_refTrans = m_selfTrans.parent;
  }

  // Update is called once per frame
  void Update()
  {
    switch (m_eDir)
    {
      case EDirection.ePositive:
        {
          float rotAngle = m_rotSpd * Time.deltaTime;
          m_curSwingAngle += rotAngle;
          if (m_curSwingAngle > m_maxSwingAngle)
          {
            // On overshoot the step is trimmed so the angle stops exactly at the limit, and the
            // count is kept, so each half-swing is measured from the centre; the sweep therefore
            // runs between +max and -max.
            rotAngle -= m_curSwingAngle - m_maxSwingAngle;
            m_curSwingAngle = m_maxSwingAngle;
            m_eDir = EDirection.eNegative;
          }
          m_selfTrans.Rotate(m_selfTrans.right, rotAngle);
        }
        break;

      case EDirection.eNegative:
        {
          float rotAngle = -m_rotSpd * Time.deltaTime;
          m_curSwingAngle += rotAngle;
          if (m_curSwingAngle < -m_maxSwingAngle)
          {
            rotAngle -= m_curSwingAngle + m_maxSwingAngle;
            m_curSwingAngle = -m_maxSwingAngle;
            m_eDir = EDirection.ePositive;
          }
          m_selfTrans.Rotate(m_selfTrans.right, rotAngle);
        }
        break;
    }
  }
}
