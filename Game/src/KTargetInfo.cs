using UnityEngine;

/// <summary>
/// The detector's current target, shared by reference with the unit's weapons and aim axes.
/// m_targetGO is null while there is no target; m_lastTargetPos keeps the last place it was seen.
/// </summary>
public class KTargetInfo
{
    public KUnitCollider    m_uc = null;
    public GameObject       m_targetGO = null;
    public Vector3          m_lastTargetPos = Vector3.zero;

    public void Clear()
    {
        m_uc = null;
        m_targetGO = null;
    }
}
