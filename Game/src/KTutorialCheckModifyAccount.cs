/*
 * Polls each frame until the player has a name, then hands over to m_nextGO.
 */
using UnityEngine;

public class KTutorialCheckModifyAccount : MonoBehaviour
{
	public GameObject m_nextGO;

	void Update()
	{
		if (KGameManager.Get().m_dbUserInfo.m_hasName)
		{
			this.gameObject.SetActive(false);
			this.m_nextGO.SetActive(true);
		}
	}
}
