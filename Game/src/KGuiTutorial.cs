/*
 * Blinks every object in the list by flipping its active state each time the timer (interval 0.25)
 * fires.
 */
using UnityEngine;

public class KGuiTutorial : MonoBehaviour
{
	public GameObject[] m_twinklingGOList;

	public KTimer m_updateTimer = new KTimer(0.25f);

	private void Update()
	{
		if (m_updateTimer.Update() == true)
		{
			for (int i = 0; i != m_twinklingGOList.Length; i++)
			{
				// Each object toggles independently, so objects that start in different states
				// blink out of phase.
				m_twinklingGOList[i].SetActive(m_twinklingGOList[i].activeSelf == false);
			}
		}
	}
}
