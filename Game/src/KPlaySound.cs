/*
 * Plays the AudioSource on Start, either once at the player's effect volume or normally; in the
 * normal case Update keeps the volume matched to settings.
 */
using UnityEngine;

public class KPlaySound : MonoBehaviour {
	public AudioSource m_as;
	public bool m_useOneShot = true;
	
	void Start () {
		if(m_useOneShot){
			m_as.PlayOneShot(m_as.clip , KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
		}else{
			m_as.Play();
		}
	}

	void Update () {
		if(!m_useOneShot){
			m_as.volume = KGameManager.GetGuiPlayerSetting().m_sndEffectVol;
		}
	}
}
