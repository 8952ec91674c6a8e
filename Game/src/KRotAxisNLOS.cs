/*
 * Pitches the part to the launch angle KAuxLib computes from m_ejectSpd, the target's aim position
 * and the current ammo's trajectory choice.
 */
using UnityEngine;

public class KRotAxisNLOS : KRotAxis
{
  public float m_ejectSpd = 0.0f;
  public KLauncherLOS m_weapon = null;

  protected override void OnUpdate()
  {
    KAmmoInfo ammoInfo = m_weapon.GetCurrentAmmoInfo();
    float launchAngle = KAuxLib.ComputeLaunchAngle(
        m_ejectSpd,
        m_selfTrans.position,
        m_targetInfo.m_uc.GetAimPos(),
        ammoInfo.m_useHighTrajectory);
    // A positive-infinity result leaves the previous rotation in place; otherwise the whole local
    // rotation is replaced by a pure X rotation.
    if (launchAngle != float.PositiveInfinity)
    {
      Quaternion rotOnlyXAxis = Quaternion.Euler(new Vector3(launchAngle, 0.0f, 0.0f));
      m_selfTrans.localRotation = rotOnlyXAxis;
    }
  }

  protected override void OnRecovery()
  {
    m_eState = EState.eStandBy;
  }
}
