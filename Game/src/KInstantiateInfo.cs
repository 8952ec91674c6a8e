using UnityEngine;

/// <summary>
/// A prefab with the transforms it may be spawned at (launch tubes, muzzles); SelectTransform
/// steps round the list so successive spawns alternate between them.
/// </summary>
[System.Serializable]
public class KInstantiateInfo
{
    public GameObject   m_prefabGO;
    public Transform[]  m_transList;
    private int         m_curTransIdx = 0;

    public void SelectTransform()
    {
        if (m_transList == null || m_transList.Length == 0)
            return;

        m_curTransIdx = (m_curTransIdx + 1) % m_transList.Length;
    }

    public Transform GetSelectTransform()
    {
        if (m_transList == null || m_transList.Length == 0)
            return null;

        if (m_curTransIdx >= m_transList.Length)
            m_curTransIdx = 0;
        return m_transList[m_curTransIdx];
    }
}
