/*
 * Picks random clips without repeats: the candidate list refills from m_snds when empty and each
 * pick removes its clip, so each entry is returned once per cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class KSoundLib : MonoBehaviour 
{
    public string m_sndLibName;
    public AudioClip[] m_snds;
    List<AudioClip> m_candidateSnds = new List<AudioClip>();
    public AudioClip GetRandomSound()
    {
        if (m_candidateSnds.Count == 0)
        {
            m_candidateSnds.AddRange(m_snds);
        }
        int index = Random.Range(0, m_candidateSnds.Count);
        AudioClip clip = m_candidateSnds[index];
        m_candidateSnds.RemoveAt(index);
        return clip;
    }
}
