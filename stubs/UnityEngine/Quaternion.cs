// Stand-in for the Unity engine (UnityEngine): Quaternion (real math; left-handed, degrees, Euler applied Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1e-6f;
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public float this[int i]
		{
			get { switch (i) { case 0: return x; case 1: return y; case 2: return z; case 3: return w; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
			set { switch (i) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; case 3: w = value; break; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public void Set(float nx, float ny, float nz, float nw) { x = nx; y = ny; z = nz; w = nw; }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1e-12f) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < 0.5f) return identity;
			float h = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			Quaternion q = Normalized(this);
			if (q.w < 0f) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
			angle = 2f * (float)Math.Acos(Mathf.Clamp(q.w, -1f, 1f)) * Mathf.Rad2Deg;
			float s = (float)Math.Sqrt(Math.Max(0f, 1f - q.w * q.w));
			axis = s < 1e-4f ? Vector3.right : new Vector3(q.x / s, q.y / s, q.z / s);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				float m01 = 2f * (q.x * q.y - q.w * q.z);
				float m02 = 2f * (q.x * q.z + q.w * q.y);
				float m10 = 2f * (q.x * q.y + q.w * q.z);
				float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float m12 = 2f * (q.y * q.z - q.w * q.x);
				float m20 = 2f * (q.x * q.z - q.w * q.y);
				float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
				float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float ex, ey, ez;
				float sx = Mathf.Clamp(-m12, -1f, 1f);
				ex = (float)Math.Asin(sx);
				if (Math.Abs(sx) < 0.9999f)
				{
					ey = (float)Math.Atan2(m02, m22);
					ez = (float)Math.Atan2(m10, m11);
				}
				else
				{
					ey = (float)Math.Atan2(-m20, m00);
					ez = 0f;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float deg) { deg %= 360f; if (deg < 0f) deg += 360f; if (deg >= 360f) deg -= 360f; return deg; }

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward vector gives identity silently here; Unity also returns identity in
			// that case but logs a message that the look rotation viewing vector is zero.
			if (f.sqrMagnitude < 0.5f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			// columns: r, u, f
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}
		public void SetLookRotation(Vector3 view) { this = LookRotation(view); }
		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			float d = Vector3.Dot(a, b);
			if (d >= 1f - 1e-6f) return identity;
			if (d <= -1f + 1e-6f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}
		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection) { this = FromToRotation(fromDirection, toDirection); }

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-12f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Abs(Dot(Normalized(a), Normalized(b)));
			return d > 1f - kEpsilon ? 0f : 2f * (float)Math.Acos(Math.Min(d, 1f)) * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
		public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalized(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalized(a); b = Normalized(b);
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return LerpUnclamped(a, b, t);
			float th = (float)Math.Acos(d);
			float s = (float)Math.Sin(th);
			float wa = (float)Math.Sin((1f - t) * th) / s, wb = (float)Math.Sin(t * th) / s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f) return to;
			return Slerp(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x,y,z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) { if (!(other is Quaternion)) return false; Quaternion o = (Quaternion)other; return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
