/*
 * Pairs a unit name with a first-use user state for the first-use panel, and sends m_func to
 * m_targetGO whenever its KTimer reports ready.
 */
using UnityEngine;

public class KGuiFirstUseUnitItem : MonoBehaviour
{
	public string m_unitName;
	public KDBUserInfo.EUserState m_eFirstUseUnit;
	public GameObject m_targetGO;
	public string m_func;
	KTimer m_updateTimer = new KTimer(3f);

	void Update()
	{
		if (this.m_updateTimer.Update())
		{
			this.m_targetGO.SendMessage(this.m_func);
		}
	}
}
