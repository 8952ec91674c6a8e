/*
 * Dims a Light from its starting intensity by one minus the fade timer's rate each frame, and
 * disables it once the timer elapses.
 */
using UnityEngine;

public class KLightFade : MonoBehaviour
{
	public KTimer m_fadeTimer = new KTimer(1f);
	private float m_originLitIntensity;
	private Light m_lit;

	private void Start()
	{
		this.m_lit = base.GetComponent<Light>();
		this.m_originLitIntensity = this.m_lit.intensity;
	}

	private void Update()
	{
		if (this.m_fadeTimer.Update())
		{
			this.m_lit.enabled = false;
		}
		else
		{
			this.m_lit.intensity = this.m_originLitIntensity * (1f - this.m_fadeTimer.GetRate());
		}
	}
}
