/*
 * Publishes itself as the static group, numbers its commanders 0, 1, … as faction IDs, and
 * deactivates its GameObject on network clients.
 */
using UnityEngine;
using GameClient;

public class KAICommanderGroup : MonoBehaviour
{
    public static KAICommanderGroup m_aiCmdersGrp;
	public KAICommander[] m_cmders;

	void Awake()
	{
		m_aiCmdersGrp = this;
		for (int i = 0; i != m_cmders.Length; ++i)
		{
			m_cmders[i].m_facID = i;
		}

		if (GameClient.Network.isClient)
		{
			this.gameObject.SetActive(false);
		}
	}

    public static KAICommanderGroup Get()
	{
			return m_aiCmdersGrp;
	}
}
