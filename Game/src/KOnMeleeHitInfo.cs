/*
 * Melee hit payload that records a hit position alongside the base hit data.
 */
using UnityEngine;

public class KOnMeleeHitInfo : KOnHitInfo
{
    public Vector3 m_hitPos = new Vector3();

    public override void OnHit()
    {

    }
}
