// Stand-in for the Unity engine (UnityEngine): Collider and its shapes. Box (center, size), sphere (center, radius),
// capsule (center, radius, height, direction), mesh (the mesh's bounds box), terrain (a flat ground plane).
// A bare Collider acts as a unit box. Shapes follow the transform (position, rotation, scale down the parents).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Gives each collider shape a world-space bounds, a closest point and a ray or sphere cast.
	/// Box-like shapes share the base code through LocalBox and work in a local space that undoes
	/// the transform's rotation and the scale gathered up the parents. Sphere, capsule and terrain
	/// override the cast, the closest point and the bounds with their own geometry.
	/// </summary>
	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		/// <summary>
		/// Unlike Unity, where reading material gives the collider its own copy of sharedMaterial,
		/// these are two independent properties that never affect each other.
		/// </summary>
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public virtual Bounds bounds
		{
			get
			{
				Vector3 c, size; LocalBox(out c, out size);
				Bounds b = new Bounds(ToWorld(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(ToWorld(c + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
				return b;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return CastShape(ray, 0f, distance, out hitInfo);
		}
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		// ---- shape space helpers ----
		internal Vector3 WorldScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return s;
		}
		internal Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * Vector3.Scale(WorldScale(), local); }
		internal float MaxScale() { Vector3 s = WorldScale(); return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		static float Inv(float f) { return Math.Abs(f) > 1e-6f ? 1f / f : 1e6f; }

		/// <summary>The local box of box-like shapes (bare Collider: unit box).</summary>
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		/// <summary>Ray (or sphere of the given radius) cast; false when the origin starts inside, as Unity.</summary>
		internal virtual bool CastShape(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 lc, lsize; LocalBox(out lc, out lsize);
			Vector3 s = WorldScale();
			Vector3 inv = new Vector3(Inv(s.x), Inv(s.y), Inv(s.z));
			Quaternion ir = Quaternion.Inverse(transform.rotation);
			Vector3 o = Vector3.Scale(ir * (ray.origin - transform.position), inv);
			Vector3 d = Vector3.Scale(ir * ray.direction, inv);
			// A sphere cast grows the box by the radius on every axis, so near edges and corners
			// it hits where Unity's rounded sweep would pass by.
			Vector3 ext = new Vector3(Math.Abs(lsize.x) * 0.5f + radius * Math.Abs(inv.x), Math.Abs(lsize.y) * 0.5f + radius * Math.Abs(inv.y), Math.Abs(lsize.z) * 0.5f + radius * Math.Abs(inv.z));
			Vector3 min = lc - ext, max = lc + ext;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float sg = -1f;
				if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; sg = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f || axis < 0 || tmin > maxDistance) return false;
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			Vector3 n = (transform.rotation * Vector3.Scale(ln, inv)).normalized;
			hit = new RaycastHit(this, ray.GetPoint(tmin) - n * radius, n, tmin);
			return true;
		}

		/// <summary>The point of the shape nearest to p (p itself when inside).</summary>
		internal virtual Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 lc, lsize; LocalBox(out lc, out lsize);
			Vector3 s = WorldScale();
			Vector3 inv = new Vector3(Inv(s.x), Inv(s.y), Inv(s.z));
			Vector3 lp = Vector3.Scale(Quaternion.Inverse(transform.rotation) * (p - transform.position), inv);
			Vector3 h = new Vector3(Math.Abs(lsize.x), Math.Abs(lsize.y), Math.Abs(lsize.z)) * 0.5f;
			Vector3 q = Vector3.Max(lc - h, Vector3.Min(lc + h, lp));
			return ToWorld(q);
		}

		internal static bool RaySphere(Ray ray, Vector3 c, float r, float maxDistance, out float t)
		{
			t = 0f;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
			if (cc < 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			return t >= 0f && t <= maxDistance;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = m_Size; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		/// <summary>
		/// Casts and closest points use this box rather than the mesh's triangles as Unity does, so
		/// a hit can land in empty space inside the bounds.
		/// </summary>
		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			if (sharedMesh != null) { c = sharedMesh.bounds.center; s = sharedMesh.bounds.size; }
			else { c = Vector3.zero; s = Vector3.one; }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		float m_Radius = 0.5f;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		Vector3 WorldCenter { get { return ToWorld(center); } }
		float WorldRadius { get { return m_Radius * MaxScale(); } }

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }
		internal override bool CastShape(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = WorldCenter; float t;
			if (!RaySphere(ray, c, WorldRadius + radius, maxDistance, out t)) return false;
			Vector3 n = (ray.GetPoint(t) - c).normalized;
			hit = new RaycastHit(this, ray.GetPoint(t) - n * radius, n, t);
			return true;
		}
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = WorldCenter, d = p - c; float r = WorldRadius;
			return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		float m_Radius = 0.5f, m_Height = 2f; int m_Direction = 1;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }

		void Segment(out Vector3 p0, out Vector3 p1, out float r)
		{
			Vector3 s = WorldScale();
			int d = m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction;
			float axisScale = Math.Abs(s[d]);
			float other = 0f;
			for (int i = 0; i < 3; i++) if (i != d) other = Math.Max(other, Math.Abs(s[i]));
			r = m_Radius * other;
			float half = Math.Max(0f, m_Height * axisScale * 0.5f - r);
			Vector3 axis = Vector3.zero; axis[d] = 1f;
			Vector3 c = ToWorld(center), wa = (transform.rotation * axis).normalized;
			p0 = c - wa * half; p1 = c + wa * half;
		}
		static Vector3 OnSegment(Vector3 p0, Vector3 p1, Vector3 p)
		{
			Vector3 ab = p1 - p0; float l = ab.sqrMagnitude;
			if (l < 1e-12f) return p0;
			return p0 + ab * Mathf.Clamp01(Vector3.Dot(p - p0, ab) / l);
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 p0, p1; float r; Segment(out p0, out p1, out r);
				Bounds b = new Bounds(p0, new Vector3(r, r, r) * 2f);
				b.Encapsulate(new Bounds(p1, new Vector3(r, r, r) * 2f));
				return b;
			}
		}
		internal override bool CastShape(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 p0, p1; float r; Segment(out p0, out p1, out r); r += radius;
			if ((OnSegment(p0, p1, ray.origin) - ray.origin).sqrMagnitude < r * r) return false;
			float best = float.PositiveInfinity, t;
			if (RaySphere(ray, p0, r, maxDistance, out t)) best = Math.Min(best, t);
			if (RaySphere(ray, p1, r, maxDistance, out t)) best = Math.Min(best, t);
			Vector3 ba = p1 - p0, oa = ray.origin - p0, rd = ray.direction;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(rd, oa), oaoa = Vector3.Dot(oa, oa);
			float a = baba - bard * bard, b = baba * rdoa - baoa * bard, c = baba * oaoa - baoa * baoa - r * r * baba;
			float h = b * b - a * c;
			if (a > 1e-9f && h >= 0f)
			{
				t = (-b - (float)Math.Sqrt(h)) / a;
				float y = baoa + t * bard;
				if (t >= 0f && t <= maxDistance && y > 0f && y < baba) best = Math.Min(best, t);
			}
			if (float.IsInfinity(best)) return false;
			Vector3 q = ray.GetPoint(best), n = (q - OnSegment(p0, p1, q)).normalized;
			hit = new RaycastHit(this, q - n * radius, n, best);
			return true;
		}
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 p0, p1; float r; Segment(out p0, out p1, out r);
			Vector3 q = OnSegment(p0, p1, p), d = p - q;
			return d.sqrMagnitude <= r * r ? p : q + d.normalized * r;
		}
	}

	/// <summary>A flat ground plane at the transform's height, limited to the terrain's size when the object has a Terrain.</summary>
	public class TerrainCollider : Collider
	{
		public TerrainData terrainData { get; set; }

		bool Extent(out Vector3 min, out Vector3 max)
		{
			TerrainData td = terrainData;
			if (td == null) { Terrain tr = GetComponent<Terrain>(); if (tr != null) td = tr.terrainData; }
			min = transform.position; max = min;
			if (td == null) return false;
			max = min + new Vector3(td.size.x, 0f, td.size.z);
			return true;
		}
		public override Bounds bounds
		{
			get
			{
				Vector3 min, max;
				if (!Extent(out min, out max)) { min = transform.position - new Vector3(1e5f, 0f, 1e5f); max = transform.position + new Vector3(1e5f, 0f, 1e5f); }
				Bounds b = new Bounds(); b.SetMinMax(min, max); return b;
			}
		}
		internal override bool CastShape(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float y = transform.position.y, dy = ray.direction.y;
			if (Math.Abs(dy) < 1e-9f) return false;
			float side = ray.origin.y >= y ? 1f : -1f;
			float t = (y + side * radius - ray.origin.y) / dy;
			if (t < 0f || t > maxDistance) return false;
			Vector3 p = ray.GetPoint(t), min, max;
			if (Extent(out min, out max) && (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z)) return false;
			Vector3 n = Vector3.up * side;
			hit = new RaycastHit(this, p - n * radius, n, t);
			return true;
		}
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min, max;
			Vector3 q = new Vector3(p.x, transform.position.y, p.z);
			if (Extent(out min, out max)) { q.x = Mathf.Clamp(q.x, min.x, max.x); q.z = Mathf.Clamp(q.z, min.z, max.z); }
			return q;
		}
	}
}
