/*
 * Collider part of a unit. It takes the unit's layer, records the unit's GameObject as its main
 * object, and caches its bounds centre each frame as the point others aim at.
 */
using UnityEngine;

public class KUnitCollider : KUnitComponent
{
  public GameObject m_mainGO = null;
  public bool m_canAim = false;
  public bool m_canLock = true;
  public Collider m_collider;
  public float m_colliderR;

  private Vector3 m_aimPos = new Vector3();

  public override void OnInitUnitComponent(KUnit _unit)
  {
    base.OnInitUnitComponent(_unit);
    m_collider = GetComponent<Collider>();

    if (m_unit != null)
    {
      gameObject.layer = m_unit.gameObject.layer;
      m_mainGO = m_unit.gameObject;
      // Aimable colliders join the detection component's aim list only when that component is
      // already set at this point.
      if (m_canAim == true && m_unit.m_detectCpt != null)
      {
        m_unit.m_detectCpt.m_aimColliderList.Add(this);
      }
    }
    else
    {
      m_mainGO = gameObject;
    }
  }

  public override void OnDeactive()
  {
    base.OnDeactive();
    m_collider.gameObject.layer = LayerMask.NameToLayer("disableCollider");
    m_collider.enabled = false;
  }

  protected override void OnUpdate()
  {
    if (m_collider != null)
    {
      m_aimPos = m_collider.bounds.center;
    }
  }

  /// <summary>
  /// Returns the centre cached by the last update; before the first update after init it is the
  /// zero vector.
  /// </summary>
  public Vector3 GetAimPos()
  {
    return m_aimPos;
  }

  /// <summary>
  /// Returns null when no network view matches the ID.
  /// </summary>
  public static KUnitCollider CovertFromNetworkViewID(GameClient.NetworkViewID _nvi)
  {
    GameClient.NetworkView nv = GameClient.NetworkView.Find(_nvi);
    if (nv == null)
    {
      return null;
    }

    KUnitCollider unitCol = nv.GetComponent<KUnitCollider>();
    return unitCol;
  }
}
