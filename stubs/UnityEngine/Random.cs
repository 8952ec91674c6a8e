// Stand-in for the Unity engine (UnityEngine): Random (seedable; Range(int,int) excludes the upper bound, Range(float,float) includes it).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_seed = Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }

		/// <summary>
		/// Gives a number from 0 up to but never reaching 1, while Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value { get { return (float)s_rng.NextDouble(); } }

		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)(s_rng.NextDouble() * ((long)max - min));
			return max + 1 + (int)(s_rng.NextDouble() * ((long)min - max));
		}

		public static Vector3 insideUnitSphere
		{
			get { for (;;) { Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); if (v.sqrMagnitude <= 1f) return v; } }
		}
		public static Vector3 onUnitSphere
		{
			get { for (;;) { Vector3 v = insideUnitSphere; float m = v.magnitude; if (m > 1e-4f) return v / m; } }
		}
		public static Vector2 insideUnitCircle
		{
			get { for (;;) { Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); if (v.sqrMagnitude <= 1f) return v; } }
		}
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}
}
