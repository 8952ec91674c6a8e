using UnityEngine;

/// <summary>
/// One ammo entry of a launcher (KLauncherLOS.m_ammoList): the projectile, its stock, burst and
/// scatter settings, and the effects and sound played on each launch.
/// </summary>
[System.Serializable]
public class KAmmoInfo
{
    public KInstantiateInfo     m_ammo = new KInstantiateInfo();
    public KInstantiateInfo[]   m_fireEffectList = new KInstantiateInfo[0];
    public KEncryptInt          m_ammoCnt;
    public ETargetType          m_eTargetType = ETargetType.eTargetSurface;

    public float                m_scatterCoef = 0f;
    public float                m_targetSkyUnitScatterRatio = 1f;
    public float                m_offsetZFromLaunchTrans = 0f;
    public float                m_ejectSpd = 100f;
    public float                m_decHealth = 0f;

    // A burst fires m_burstCnt shots, one per m_burstTimer interval.
    public int                  m_burstCnt = 1;
    public int                  m_curBurstIdx = 0;
    public KTimer               m_burstTimer = new KTimer(0.1f);
    public int                  m_ammoIdx = 0;

    public AudioSource          m_sndLaunch;
    public KRecoil              m_recoil;

    public bool                 m_useHighTrajectory = false;
    public bool                 m_syncAmmo = true;
    public bool                 m_canSuicide = false;
    public bool                 m_useAimLineTrans = false;
    public bool                 m_isNLOS = false;
}
