/*
 * Base for hit payloads carrying ammo type, shooter, damage and an owner flag; each subclass
 * implements OnHit.
 */
using UnityEngine;

public abstract class KOnHitInfo : MonoBehaviour
{
    public EAmmoType m_eAmmoType;
    public KPlayerInfo m_wpnUserPI;
    public int m_wpnUserLayer;
    public bool m_isOwner;
    public float m_decHealth = 100.0f;

    public abstract void OnHit();
}
