/*
 * Applies a bullet impact from a stored raycast hit. The owning side reports the hit to the struck
 * unit's health component, and every peer spawns an impact effect at the hit point facing along
 * the surface normal. The effect prefab is looked up by the hit collider's tag, falls back to
 * "mtl_concrete", and is cached afterward.
 */
using UnityEngine;

public class KOnBulletHitInfo : KOnHitInfo
{
    public RaycastHit m_hitInfo = default(RaycastHit);
    public GameObject m_hitEffectPrefab;

    void SetRaycastHit(RaycastHit _rch)
    {
        m_hitInfo = _rch;
    }

    public override void OnHit()
    {
        // With no collider there is neither damage nor an effect.
        if (m_hitInfo.collider == null)
        {
            return;
        }

        // Damage is reported only on the owning side, so each hit counts once.
        if (m_isOwner)
        {
            KUnitCollider _uniCol = m_hitInfo.collider.GetComponent<KUnitCollider>();
            if (_uniCol != null && _uniCol.m_unit != null && _uniCol.m_unit.m_healthCpt != null)
            {
                _uniCol.m_unit.m_healthCpt.OnBulletHit(this);
            }
        }

        // The prefab is looked up only when none is set yet, so the first lookup is reused
        // afterward.
        if (m_hitEffectPrefab == null)
        {
            m_hitEffectPrefab = KGameManager.Get().QueryPrefabLibrary(m_hitInfo.collider.tag);
            if (m_hitEffectPrefab == null)
            {
                m_hitEffectPrefab = KGameManager.Get().QueryPrefabLibrary("mtl_concrete");
            }
        }

        GameObject _go = (GameObject)Instantiate(m_hitEffectPrefab, Vector3.zero, Quaternion.identity);
        Transform _trans = _go.GetComponent<Transform>();
        _trans.position = m_hitInfo.point;
        // Points the effect's up axis along the surface normal.
        _trans.up = m_hitInfo.normal;
    }
}
