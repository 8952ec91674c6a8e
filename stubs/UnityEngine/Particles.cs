// Stand-in for the Unity engine (UnityEngine): ParticleSystem, inert (no particles): keeps its settings and play state.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Emission = true, m_Playing, m_Paused, m_Loop = true, m_PlayOnAwake = true;
		float m_EmissionRate = 10f, m_PlaybackSpeed = 1f, m_Duration = 5f;

		public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }
		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
		public float duration { get { return m_Duration; } }
		public float time { get; set; }
		public float startDelay { get; set; }
		public float startLifetime { get; set; }
		public float startSpeed { get; set; }
		public float startSize { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; }
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; }
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing; } }
		public bool IsAlive(bool withChildren = true) { return m_Playing; }

		public void Play(bool withChildren = true) { m_Playing = true; m_Paused = false; }
		public void Stop(bool withChildren = true) { m_Playing = false; m_Paused = false; }
		public void Pause(bool withChildren = true) { m_Paused = true; }
		/// <summary>
		/// No particles exist in this stub: Clear, Simulate and Emit do nothing and particleCount
		/// is always 0, whereas Unity creates, advances and removes particles.
		/// </summary>
		public void Clear(bool withChildren = true) { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { }
		public void Emit(int count) { }
	}
}
