/*
 * Plays this object's AudioSource clip once at the player's sound-effect volume each time PlayStep
 * runs.
 */
using UnityEngine;

public class KLegHitSound : MonoBehaviour
{
	public AudioSource m_sndStep;

	private void Start()
	{
		// Replaces any inspector-assigned source with the one on this object.
		this.m_sndStep = base.GetComponent<AudioSource>();
	}

	private void PlayStep()
	{
		this.m_sndStep.PlayOneShot(this.m_sndStep.clip, KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
	}
}
