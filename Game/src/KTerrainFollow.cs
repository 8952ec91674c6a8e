/*
 * Tilts a target transform to match the ground below it. By default it uses the active terrain's
 * interpolated normal. While any trigger volume holds a reference, it instead uses a downward
 * raycast against the navigation layers. Each mode acts only on frames when its own KTimer reports
 * ready, and both apply the same rotation step.
 */
using UnityEngine;

public class KTerrainFollow : MonoBehaviour
{
  public enum EState
  {
    eSampleTerrainNormal,
    eRaycast,
  }

  public Transform m_targetTrans;
  public EState m_eState;

  private KTimer m_sampleTerrainNormalTimer = new KTimer(0.1f);
  private KTimer m_raycastTimer = new KTimer(0.2f);

  /// <summary>
  /// Reached through the OnDeactive broadcast sent when the unit is deactivated, so alignment
  /// stops.
  /// </summary>
  private void OnDeactive()
  { 
    enabled = false;
  }

  public int m_refCnt;
  public void AddRefCnt()
  {
    m_refCnt++;
    // Only the first reference switches modes and only the last release switches back, so
    // overlapping trigger volumes keep raycast mode until all have been left.
    if (m_refCnt == 1)
    {
      m_eState = EState.eRaycast;
    }
  }

  public void DecRefCnt()
  {
    m_refCnt--;
    if (m_refCnt == 0)
    {
      m_eState = EState.eSampleTerrainNormal;
    }
  }

  // Update is called once per frame
  void Update()
  {
    switch (m_eState)
    {
      case EState.eSampleTerrainNormal:
        if (m_sampleTerrainNormalTimer.Update())
        {
          // World x and z divided by the terrain size give the normalized coordinates
          // GetInterpolatedNormal takes; x of 250 on a terrain 1000 wide gives 0.25.
          float coordX = m_targetTrans.position.x / Terrain.activeTerrain.terrainData.size.x;
          float coordY = m_targetTrans.position.z / Terrain.activeTerrain.terrainData.size.z;
          Vector3 terrainInterpolatedNormal = Terrain.activeTerrain.terrainData.GetInterpolatedNormal(coordX, coordY);
          Vector3 xzTargetNormal = KAuxLib.GetHorizontal(terrainInterpolatedNormal, m_targetTrans.right);
          float angle = Vector3.Angle(m_targetTrans.up, xzTargetNormal);
          Vector3 crossResult = Vector3.Cross(m_targetTrans.up, xzTargetNormal);
          // Rotating by this angle about the cross product of up and the derived normal turns the
          // target's up onto that normal.
          m_targetTrans.RotateAround(m_targetTrans.position, crossResult, angle);
        }
        break;

      case EState.eRaycast:
        if (m_raycastTimer.Update())
        {
          Ray ray = new Ray();
          // Starting three units above the target lets the ray hit ground that sits slightly above
          // the pivot.
          ray.origin = m_targetTrans.position + Vector3.up * 3.0f;
          ray.direction = -Vector3.up;
          RaycastHit hitInfo = new RaycastHit();
          if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, KGameManager.Get().m_navLayerMask))
          {
            Vector3 xzTargetNormal = KAuxLib.GetHorizontal(hitInfo.normal, m_targetTrans.right);
            float angle = Vector3.Angle(m_targetTrans.up, xzTargetNormal);
            Vector3 crossResult = Vector3.Cross(m_targetTrans.up, xzTargetNormal);
            m_targetTrans.RotateAround(m_targetTrans.position, crossResult, angle);
          }
        }
        break;
    }
  }
}
