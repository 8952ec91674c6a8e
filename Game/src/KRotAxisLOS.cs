/*
 * Turns a part about one local axis of m_refTrans so that it faces an aim point, at most
 * m_angleSpd degrees per second. OnUpdate aims at the target info's aim position. OnRecovery aims
 * at m_fakeTargetTrans until the recovery timer ends. Both run the same steps and share the
 * running angle m_curRotAngle, which keeps the turn inside the configured range.
 */
using UnityEngine;

public class KRotAxisLOS : KRotAxis
{
  public enum ERotAxis
  {
    eLocalForward,
    eLocalUp,
    eLocalRight,
  }

  /// <summary>
  /// Selects which axis of m_refTrans is the turning axis; the forward axis uses up as its
  /// reference direction, and the other two use forward.
  /// </summary>
  public ERotAxis m_eLocalRotAxis;
  public float m_curRotAngle;
  public float m_angleSpd = 120.0f;

  public bool m_limitRotAngle = true;

  public float m_maxCWAngle = 180.0f;
  public float m_maxCCWAngle = -180.0f;

  private Vector3 m_rotAxis = new Vector3();
  private Vector3 m_refDir = new Vector3();

  protected override void OnAwake()
  {
    base.OnAwake();
  }

  protected override void OnUpdate()
  {
    if (m_eLocalRotAxis == ERotAxis.eLocalUp)
    {
      m_rotAxis = m_refTrans.up;
      m_refDir = m_refTrans.forward;
    }
    else if (m_eLocalRotAxis == ERotAxis.eLocalRight)
    {
      m_rotAxis = m_refTrans.right;
      m_refDir = m_refTrans.forward;
    }
    else if (m_eLocalRotAxis == ERotAxis.eLocalForward)
    {
      m_rotAxis = m_refTrans.forward;
      m_refDir = m_refTrans.up;
    }

    Vector3 posDiff = m_targetInfo.m_uc.GetAimPos() - m_refTrans.position;
    Vector3 targetDir = KAuxLib.GetHorizontal(posDiff, m_rotAxis);
    // Vector3.Angle is unsigned, 0 to 180, so the side of the turn comes from the cross product,
    // which is also the axis that carries m_refDir toward targetDir.
    float turnAngle = Vector3.Angle(m_refDir, targetDir);
    Vector3 crossResult = Vector3.Cross(m_refDir, targetDir);

    // Example: at 120 degrees per second and a 0.02 second frame the step is capped at 2.4, so a
    // target 30 degrees off turns only 2.4 this frame.
    float maxTurnAngle = m_angleSpd * Time.deltaTime;
    if (turnAngle > maxTurnAngle)
    {
      turnAngle = maxTurnAngle;
    }

    if (m_limitRotAngle)
    {
      // A positive dot with the turning axis counts the step as positive; a zero or negative dot
      // counts it as negative.
      float dotValue = Vector3.Dot(m_rotAxis, crossResult);
      float oldAngle = m_curRotAngle;
      if (dotValue > 0.0f)
      {
        m_curRotAngle += turnAngle;
      }
      else
      {
        m_curRotAngle -= turnAngle;
      }

      // A step that would leave the range is refused whole, not trimmed: with m_curRotAngle at 179
      // and a 2.4 step, the sum 181.4 exceeds 180, so the angle reverts to 179 and nothing turns
      // this frame.
      if (m_curRotAngle <= m_maxCWAngle && m_curRotAngle >= m_maxCCWAngle)
      {
        m_selfTrans.RotateAround(m_selfTrans.position, crossResult, turnAngle);
      }
      else
      {
        m_curRotAngle = oldAngle;
      }
    }
    else
    {
      m_selfTrans.RotateAround(m_selfTrans.position, crossResult, turnAngle);
    }
  }

  protected override void OnRecovery()
  {
    // Once the recovery timer reports done, the state returns to stand-by and this frame does no
    // turning.
    if (m_recoveryTimer.Update() == true)
    {
      m_eState = EState.eStandBy;
      OnEndRecovery();
      return;
    }

    if (m_eLocalRotAxis == ERotAxis.eLocalUp)
    {
      m_rotAxis = m_refTrans.up;
      m_refDir = m_refTrans.forward;
    }
    else if (m_eLocalRotAxis == ERotAxis.eLocalRight)
    {
      m_rotAxis = m_refTrans.right;
      m_refDir = m_refTrans.forward;
    }
    else if (m_eLocalRotAxis == ERotAxis.eLocalForward)
    {
      m_rotAxis = m_refTrans.forward;
      m_refDir = m_refTrans.up;
    }

    Vector3 posDiff = m_fakeTargetTrans.position - m_refTrans.position; //only diff is here because this local var controls the aim point to rot
    Vector3 targetDir = KAuxLib.GetHorizontal(posDiff, m_rotAxis);
    float turnAngle = Vector3.Angle(m_refDir, targetDir);
    Vector3 crossResult = Vector3.Cross(m_refDir, targetDir);

    float maxTurnAngle = m_angleSpd * Time.deltaTime;
    if (turnAngle > maxTurnAngle)
    {
      turnAngle = maxTurnAngle;
    }

    if (m_limitRotAngle)
    {
      float dotValue = Vector3.Dot(m_rotAxis, crossResult);
      float oldAngle = m_curRotAngle;
      if (dotValue > 0.0f)
      {
        m_curRotAngle += turnAngle;
      }
      else
      {
        m_curRotAngle -= turnAngle;
      }

      if (m_curRotAngle <= m_maxCWAngle && m_curRotAngle >= m_maxCCWAngle)
      {
        m_selfTrans.RotateAround(m_selfTrans.position, crossResult, turnAngle);
      }
      else
      {
        m_curRotAngle = oldAngle;
      }
    }
    else
    {
      m_selfTrans.RotateAround(m_selfTrans.position, crossResult, turnAngle);
    }
  }
}
