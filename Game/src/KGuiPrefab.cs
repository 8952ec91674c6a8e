using UnityEngine;

/// <summary>
/// One GUI panel prefab of KGameManager.m_guiPrefabList: keyed by the prefab's name and cloned
/// under m_parentTrans when the panel is first asked for.
/// </summary>
[System.Serializable]
public class KGuiPrefab
{
    public GameObject   m_prefab;
    public Transform    m_parentTrans;
}
