using UnityEngine;

/// <summary>
/// Damage visual of a unit (smoke, fire): shown while the health lost, as a 0-1 ratio, is at least
/// m_showRatio, and hidden again when repairs bring it below.
/// </summary>
public class KDamageEffect : MonoBehaviour
{
    public float        m_showRatio = 0.5f;
    public GameObject   m_effectGO;

    public void OnDamage(float _ratio)
    {
        GameObject go = (m_effectGO != null) ? m_effectGO : gameObject;
        bool show = _ratio >= m_showRatio;
        if (go.activeSelf != show)
            go.SetActive(show);
    }
}
