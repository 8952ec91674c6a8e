/*
 * Shows a flickering muzzle flash on the attached renderer and light. OnBeginEffect turns both on
 * and enters eUpdate, where each frame toggles them at the flash timer's interval and gives every
 * material a random grey tint. OnEndEffect switches both off and returns to standby.
 */
using System;
using UnityEngine;

public class KMuzzleFlash : MonoBehaviour
{
	public enum EState
	{
		eStandBy,
		eUpdate
	}

	private Renderer m_rdr;

	private Light m_lit;

	public KMuzzleFlash.EState m_eState;

	public float m_angleSpd = 30f;

	public KTimer m_lastTimer = new KTimer(0.5f);

	public KTimer m_flashTimer = new KTimer(0.02f);

	private void Awake()
	{
		this.m_rdr = base.GetComponent<Renderer>();
		this.m_lit = base.GetComponent<Light>();
	}

	private void Start()
	{
	}

	private void OnDeactive()
	{
		this.m_lit.enabled = false;
		this.m_rdr.enabled = false;
		base.enabled = false;
	}

	private void Update()
	{
		switch (this.m_eState)
		{
		case KMuzzleFlash.EState.eUpdate:
			// After m_lastTimer's interval, 0.5 s by default, both the renderer and the light are
			// switched off.
			if (this.m_lastTimer.Update())
			{
				this.m_rdr.enabled = false;
				this.m_lit.enabled = false;
			}
			if (this.m_flashTimer.Update())
			{
				this.m_rdr.enabled = !this.m_rdr.enabled;
				this.m_lit.enabled = !this.m_lit.enabled;
			}
			// Grey level from 0 to 0.6 at full alpha, written to each material's "_TintColor".
			float tint = UnityEngine.Random.Range(0f, 0.6f);
			Color color = new Color
			{
				r = tint,
				g = tint,
				b = tint,
				a = 1f
			};
			for (int i = 0; i != this.m_rdr.materials.Length; i++)
			{
				this.m_rdr.materials[i].SetColor("_TintColor", color);
			}
			break;
		}
	}

	public void OnBeginEffect()
	{
		// Restarts the duration so each trigger gets a full flash.
		this.m_lastTimer.Reset();
		this.m_rdr.enabled = true;
		this.m_lit.enabled = true;
		this.m_eState = KMuzzleFlash.EState.eUpdate;
	}

	public void OnEndEffect()
	{
		this.m_rdr.enabled = false;
		this.m_lit.enabled = false;
		this.m_eState = KMuzzleFlash.EState.eStandBy;
	}
}
