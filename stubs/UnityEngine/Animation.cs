// Stand-in for the Unity engine (UnityEngine): legacy animation, inert (nothing moves): Animation keeps one state per
// clip name (made on first use) and reports playing for the clip's length; AnimationCurve evaluates its keys for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationClip : Object
	{
		float m_Length = 1f;
		public AnimationClip() { name = ""; }
		public float length { get { return m_Length; } set { m_Length = value; } }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
		public void ClearCurves() { }
	}

	public sealed class AnimationState
	{
		float m_Speed = 1f, m_Weight;
		internal float m_StartTime;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float weight { get { return m_Weight; } set { m_Weight = value; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time
		{
			get { return enabled ? (Time.time - m_StartTime) * m_Speed : 0f; }
			set { m_StartTime = Time.time - (m_Speed != 0f ? value / m_Speed : 0f); }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public void AddMixingTransform(Transform mix, bool recursive = true) { }
		public void RemoveMixingTransform(Transform mix) { }
		internal bool Running
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				float t = time;
				return m_Speed >= 0f ? t < length : t > 0f;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;
		bool m_PlayAutomatically = true;

		/// <summary>The default clip; a placeholder clip named after the object when none was set (there are no assets).</summary>
		public AnimationClip clip
		{
			// Unity returns null when no default clip is set; here a clip named after the object
			// is made, so Play() with no clip still plays.
			get { if (m_Clip == null) { m_Clip = new AnimationClip(); m_Clip.name = gameObject != null ? gameObject.name : "clip"; } return m_Clip; }
			set { m_Clip = value; if (value != null) State(value.name, value); }
		}
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public bool animateOnlyIfVisible { get; set; }
		public Bounds localBounds { get; set; }

		/// <summary>
		/// Any name gets a state here, with a new one-second clip when none is given, so the
		/// indexer never gives null and Play always returns true; Unity gives null and false for a
		/// clip it does not have.
		/// </summary>
		AnimationState State(string name, AnimationClip c = null)
		{
			foreach (AnimationState s in m_States) if (s.name == name) { if (c != null) s.clip = c; return s; }
			if (c == null) { c = new AnimationClip(); c.name = name; }
			AnimationState st = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
			m_States.Add(st);
			return st;
		}

		/// <summary>The state of that clip name (made on first use: the clips are not loaded).</summary>
		public AnimationState this[string name] { get { return name == null ? null : State(name); } }

		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.Running) return true; return false; } }
		public bool IsPlaying(string name) { foreach (AnimationState s in m_States) if (s.name == name) return s.Running; return false; }

		public bool Play() { return Play(clip.name, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = State(animation);
			foreach (AnimationState s in m_States) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.enabled = false;
			st.enabled = true; st.weight = 1f; st.time = st.speed >= 0f ? 0f : st.length;
			return true;
		}
		/// <summary>
		/// Switches at once: fadeLength is ignored, unlike Unity, which fades the weights over that
		/// time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { AnimationState st = State(animation); if (!st.enabled) { st.enabled = true; st.time = 0f; } st.weight = targetWeight; }
		/// <summary>
		/// Plays at once; Unity waits for the other animations (CompleteOthers) before starting a
		/// queued one.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return State(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(animation, queue, mode); }
		public void Stop() { foreach (AnimationState s in m_States) s.enabled = false; }
		public void Stop(string name) { foreach (AnimationState s in m_States) if (s.name == name) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { foreach (AnimationState s in m_States) if (s.name == name) s.time = 0f; }
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName) { State(newName, clip); }
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public AnimationClip GetClip(string name) { foreach (AnimationState s in m_States) if (s.name == name) return s.clip; return null; }
		public int GetClipCount() { return m_States.Count; }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0]; Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
		public AnimationCurve() { m_Keys = new Keyframe[0]; }

		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0]; Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); } }
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		/// <summary>
		/// Unity adds no key where one already has that time and returns -1; here the duplicate is
		/// added and the index of the first key at that time is returned.
		/// </summary>
		public int AddKey(Keyframe key)
		{
			List<Keyframe> l = new List<Keyframe>(m_Keys); l.Add(key); keys = l.ToArray();
			return Array.FindIndex(m_Keys, k => k.time == key.time);
		}

		/// <summary>Cubic Hermite between the keys around t (tangents per key), clamped at the ends.</summary>
		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			// preWrapMode and postWrapMode are ignored: outside the keys the end values hold,
			// where Unity would loop or ping-pong.
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time > m_Keys[i + 1].time) i++;
			Keyframe a = m_Keys[i], b = m_Keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
