/*
 * Whenever its KTimer reports ready in Update, sends the message named m_func to m_targetGO.
 */
using UnityEngine;

public class KGuiFirstHint : MonoBehaviour
{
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
