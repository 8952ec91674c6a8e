/*
 * Makes a Light flicker by setting its intensity each frame to the starting value plus a random
 * offset from -2 to 2.
 */
using System;
using UnityEngine;

public class KLightDisturb : MonoBehaviour
{
	private Light m_lit;
	private float m_orgIntensity;

	private void Start()
	{
		this.m_lit = base.GetComponent<Light>();
		this.m_orgIntensity = this.m_lit.intensity;
	}

	private void Update()
	{
		this.m_lit.intensity = this.m_orgIntensity + UnityEngine.Random.Range(-2f, 2f);
	}
}
