/*
 * Trigger volume that switches a unit's KTerrainFollow to raycast mode while the unit is inside,
 * adding a reference on enter and releasing it on exit.
 */
using UnityEngine;

public class KTerrainFollowTrigger : MonoBehaviour
{
  private void OnTriggerEnter(Collider _otherCollider)
  {
    KUnitCollider unitCol = _otherCollider.GetComponent<KUnitCollider>();
    // Colliders disabled by unit deactivation are ignored on both enter and exit.
    if (unitCol == null || unitCol.m_collider.enabled == false)
    {
      return;
    }

    KTerrainFollow terrFW = unitCol.m_unit.GetComponent<KTerrainFollow>();
    if (terrFW != null)
    {
      terrFW.AddRefCnt();
    }
  }

  private void OnTriggerExit(Collider _otherCollider)
  {
    KUnitCollider unitCol = _otherCollider.GetComponent<KUnitCollider>();
    if (unitCol == null || unitCol.m_collider.enabled == false)
    {
      return;
    }

    KTerrainFollow terrFW = unitCol.m_unit.GetComponent<KTerrainFollow>();
    if (terrFW != null)
    {
      terrFW.DecRefCnt();
    }
  }
}
