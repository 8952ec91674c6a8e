// Stand-in for the Unity engine (UnityEngine): Physics queries (Raycast, RaycastAll, SphereCast, OverlapSphere,
// CheckSphere, Linecast) over the enabled colliders of live active objects, with simple shapes; RaycastHit, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		Vector3 m_Point, m_Normal;
		float m_Distance;

		internal RaycastHit(Collider c, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = c; m_Point = point; m_Normal = normal; m_Distance = distance;
		}

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal; internal Collider m_This, m_Other;
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	public class Collision
	{
		internal Collider m_Collider; internal Vector3 m_RelativeVelocity; internal ContactPoint[] m_Contacts = new ContactPoint[0];
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<long> s_ignored = new HashSet<long>();

		internal static long PairKey(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { long t = x; x = y; y = t; }
			return (x << 32) ^ (y & 0xffffffffL);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) s_ignored.Add(PairKey(collider1, collider2)); else s_ignored.Remove(PairKey(collider1, collider2));
		}
		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return collider1 != null && collider2 != null && s_ignored.Contains(PairKey(collider1, collider2));
		}

		static readonly bool[,] s_layerIgnore = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { s_layerIgnore[layer1, layer2] = ignore; s_layerIgnore[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_layerIgnore[layer1, layer2]; }

		/// <summary>Enabled colliders of live, active-in-hierarchy objects on a layer in the mask.</summary>
		internal static List<Collider> LiveColliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c == null || !c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
				int layer = c.gameObject.layer;
				if (layer < 0 || layer > 31 || ((1 << layer) & layerMask) == 0) continue;
				list.Add(c);
			}
			return list;
		}

		static List<RaycastHit> Cast(Ray ray, float radius, float distance, int layerMask, bool all)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude < 0.5f) return hits;
			RaycastHit best = new RaycastHit(); bool found = false;
			foreach (Collider c in LiveColliders(layerMask))
			{
				RaycastHit h;
				if (!c.CastShape(ray, radius, distance, out h)) continue;
				if (all) hits.Add(h);
				else if (!found || h.distance < best.distance) { best = h; found = true; }
			}
			if (!all && found) hits.Add(best);
			// All-hits results are sorted nearest first here, whereas Unity's RaycastAll and
			// SphereCastAll return hits in no guaranteed order.
			if (all) hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(new Ray(origin, direction), 0f, distance, layerMask, false).Count > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, 0f, distance, layerMask, false).Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(ray, 0f, distance, layerMask, false);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, 0f, distance, layerMask, true).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, radius, distance, layerMask, false).Count > 0;
		}
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(ray, radius, distance, layerMask, false);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCast(new Ray(origin, direction), radius, out hitInfo, distance, layerMask);
		}
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, radius, distance, layerMask, true).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask))
				if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) result.Add(c);
			return result.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in LiveColliders(layerMask))
				if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) return true;
			return false;
		}
	}
}
