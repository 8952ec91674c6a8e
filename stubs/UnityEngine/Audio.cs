// Stand-in for the Unity engine (UnityEngine): audio, inert (no sound): AudioSource keeps its settings and reports
// playing for the clip's length (or while looping), AudioClip, AudioListener.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object
	{
		float m_Length = 1f;
		public float length { get { return m_Length; } set { m_Length = value; } }
		public int samples { get { return (int)(m_Length * frequency); } }
		public int channels { get { return 2; } }
		public int frequency { get { return 44100; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public sealed class AudioSource : Behaviour
	{
		float m_Volume = 1f, m_Pitch = 1f, m_MaxDistance = 500f, m_MinDistance = 1f;
		bool m_PlayOnAwake = true, m_Playing, m_Paused;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool bypassEffects { get; set; }
		public int priority { get; set; }
		public float panLevel { get; set; }
		public float dopplerLevel { get; set; }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
		public AudioRolloffMode rolloffMode { get; set; }

		public float time
		{
			get { return m_Playing ? Math.Max(0f, Time.time - m_StartTime) * Math.Abs(m_Pitch) : 0f; }
			set { m_StartTime = Time.time - value; }
		}
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || clip == null) return false;
				if (loop) return true;
				if (Time.time - m_StartTime >= clip.length / Math.Max(0.01f, Math.Abs(m_Pitch))) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play() { m_Playing = true; m_Paused = false; m_StartTime = Time.time; }
		/// <summary>
		/// The delay is ignored: plays at once, where Unity waits that many samples at 44.1 kHz.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_StartTime += delay; }
		/// <summary>
		/// Does nothing, like PlayClipAtPoint below; Unity plays the clip alongside any sound
		/// already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() { m_Paused = true; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}

	public sealed class AudioListener : Behaviour
	{
		static float s_volume = 1f;
		public static float volume { get { return s_volume; } set { s_volume = Mathf.Clamp01(value); } }
		public static bool pause { get; set; }
	}
}
