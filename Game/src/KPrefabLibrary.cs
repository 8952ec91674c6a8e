/*
 * Returns one of its prefabs, either by index or at random; integer Random.Range excludes its
 * maximum, so with 4 prefabs the random index is 0 to 3.
 */
using UnityEngine;

public class KPrefabLibrary : MonoBehaviour {
	public string m_prefabLibraryName;
	public GameObject[] m_prefabs;
	
	public GameObject GetRandomPrefab() {
		int index = Random.Range(0, m_prefabs.Length);
		return m_prefabs[index];
	}
	
	public GameObject GetSpecificPrefab(int _idx) {
		return m_prefabs[_idx];
	}
}
