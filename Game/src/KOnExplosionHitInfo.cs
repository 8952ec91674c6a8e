/*
 * Applies an explosion centred on this object. It gathers the colliders within m_expRadius on the
 * game's hit layer mask, spawns m_expEffect, and pushes the gathered non-kinematic rigidbodies
 * with an impulse. The owning side also collects the health components of units caught in the
 * radius and calls OnExplosionHit once on each. Other peers only play the effect and the physics.
 * m_rbList is a set, so a body shared by several colliders is pushed once.
 */
using UnityEngine;
using System.Collections.Generic;

public class KOnExplosionHitInfo : KOnHitInfo
{
    public GameObject m_expEffect;
    public float m_expPower = 150.0f;
    public float m_expRadius = 10.0f;
    public float m_upwordsModifer = 1.0f;
    public HashSet<Rigidbody> m_rbList = new HashSet<Rigidbody>();

    public override void OnHit()
    {
        Transform _trans = transform;
        Collider[] _colliders = Physics.OverlapSphere(_trans.position, m_expRadius, KGameManager.Get().m_hitLayerMask);
        if (_colliders == null)
        {
            return;
        }

        if (m_isOwner)
        {
            GameObject.Instantiate(m_expEffect, _trans.position, Quaternion.identity);

            // A unit with several colliders in range is added once to the set, so three of its
            // colliders still give one OnExplosionHit.
            HashSet<KHealthCpt> _hcSet = new HashSet<KHealthCpt>();
            foreach (Collider _col in _colliders)
            {
                KUnitCollider _uniCol = _col.GetComponent<KUnitCollider>();
                if (_uniCol != null && _uniCol.m_unit != null && _uniCol.m_unit.m_healthCpt != null)
                {
                    _hcSet.Add(_uniCol.m_unit.m_healthCpt);
                }
                else
                {
                    // Only colliders that did not resolve to a damageable unit add their rigidbody
                    // to the push list.
                    Rigidbody _rb = _col.attachedRigidbody;
                    if (_rb != null && !_rb.isKinematic)
                    {
                        m_rbList.Add(_rb);
                    }
                }
            }

            foreach (KHealthCpt _hc in _hcSet)
            {
                _hc.OnExplosionHit(this);
            }
        }
        else
        {
            GameObject.Instantiate(m_expEffect, _trans.position, Quaternion.identity);

            foreach (Collider _col in _colliders)
            {
                KUnitCollider _uniCol = _col.GetComponent<KUnitCollider>();
                // Non-owners skip every collider carrying KUnitCollider and apply no damage.
                if (_uniCol == null)
                {
                    Rigidbody _rb = _col.attachedRigidbody;
                    if (_rb != null && !_rb.isKinematic)
                    {
                        m_rbList.Add(_rb);
                    }
                }
            }
        }

        foreach (Rigidbody _rb in m_rbList)
        {
            // Impulse mode gives one instant kick of m_expPower. It weakens with distance up to
            // m_expRadius and is lifted by m_upwordsModifer.
            _rb.AddExplosionForce(m_expPower, _trans.position, m_expRadius, m_upwordsModifer, ForceMode.Impulse);
        }
    }
}
