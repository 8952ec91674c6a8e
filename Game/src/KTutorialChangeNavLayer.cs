/*
 * Each frame, limits the local player's unit's NavMeshAgent to the navigation layers named in
 * m_walkLayerName, overwriting whatever walkable mask it had.
 */
using UnityEngine;

public class KTutorialChangeNavLayer : MonoBehaviour
{
	public string[] m_walkLayerName;

	void Update()
	{
		KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
		if (unit != null)
		{
			NavMeshAgent navMeshAgent = unit.GetComponent<NavMeshAgent>();
			if (navMeshAgent != null)
			{
				int walkableMask = 0;
				for(int i=0; i!=this.m_walkLayerName.Length; ++i)
				{
					int walkLayer = NavMesh.GetNavMeshLayerFromName(this.m_walkLayerName[i]);
					// Layer indices 0 and 3 give bits 1 and 8, a mask of 9; the 0x1f keeps the
					// shift within an int's 32 bits.
					walkableMask |= 1 << (walkLayer & 0x1f);
				}
				navMeshAgent.walkableMask = walkableMask;
			}
		}
	}
}
