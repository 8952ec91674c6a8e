/*
 * Binds each region item below the panel, inactive ones included, to the legion's region record
 * found under that item's region ID.
 */
using UnityEngine;

public class KGuiLegionTerritoryPanel : MonoBehaviour
{
	// Use this for initialization
    public void InitLegionTerritoryPanel()
	{
		KGuiRegionItem[] arrRI = gameObject.GetComponentsInChildren<KGuiRegionItem>(true);
		for (int i = 0; i != arrRI.Length; ++i)
		{
			arrRI[i].m_dbRegion = KGameManager.Get().m_dbUserInfo.m_myLegion.m_mapRegionList[arrRI[i].m_regionID];
		}
	}
}
