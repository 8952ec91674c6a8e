/*
 * On Start, loads this object's AudioSource clip from the named sound library and optionally plays
 * it; PlaySound replays the clip at the player's effect volume.
 */
using UnityEngine;

public class KPlaySoundRandom : MonoBehaviour {
	public string m_sndLibName;
	public bool m_playOnStart;
	private AudioSource m_as;
	
	void Start () {
		m_as = GetComponent<AudioSource>();
		m_as.clip = KGameManager.Get().QuerySoundLibrary(m_sndLibName);
		if(m_playOnStart){
			PlaySound();
		}
	}

	public void PlaySound() {
		m_as.PlayOneShot(m_as.clip , KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
	}
}
