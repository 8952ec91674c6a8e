// Stand-in for the Unity engine (UnityEngine): Rigidbody and ConstantForce with simple integration (forces, gravity,
// drag; a moving body stops at the first solid collider on its path, no bounce), plus trigger and collision messages (OnTriggerEnter/Exit, OnCollisionEnter/Exit)
// from overlaps of colliders attached to rigidbodies with the other live colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Rigidbody : Component
	{
		float m_Mass = 1f;
		bool m_UseGravity = true, m_DetectCollisions = true;
		Vector3 m_Accel, m_AngAccel;

		public float mass { get { return m_Mass; } set { m_Mass = value > 1e-7f ? value : 1e-7f; } }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Always the transform's position; Unity adds the body's centre-of-mass offset.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_Accel += force / m_Mass; break;
				case ForceMode.Acceleration: m_Accel += force; break;
				case ForceMode.Impulse: velocity += force / m_Mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				// Torque is divided by the mass and not by an inertia tensor as in Unity, so the
				// body's shape does not change how fast it turns.
				case ForceMode.Force: m_AngAccel += torque / m_Mass; break;
				case ForceMode.Acceleration: m_AngAccel += torque; break;
				case ForceMode.Impulse: angularVelocity += torque / m_Mass; break;
				case ForceMode.VelocityChange: angularVelocity += torque; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }
		/// <summary>
		/// The position is ignored, so no torque results; Unity also turns the body when the force
		/// is applied away from its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		/// <summary>Pushes away from the explosion, falling off linearly to zero at the radius (0 = no fall-off).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
			AddForce(dir * explosionForce * k, mode);
		}

		/// <summary>
		/// The move happens at once; for a kinematic body Unity applies it during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		public bool IsSleeping() { return !isKinematic && velocity.sqrMagnitude < 1e-6f && angularVelocity.sqrMagnitude < 1e-6f; }

		internal int m_Steps;

		/// <summary>The engine's fixed step calls this on every live rigidbody.</summary>
		void FixedUpdate() { PhysicsStep.Step(this, Time.deltaTime); }

		internal void Integrate(float dt)
		{
			Vector3 accel = m_Accel, angAccel = m_AngAccel;
			m_Accel = Vector3.zero; m_AngAccel = Vector3.zero;
			if (isKinematic || dt <= 0f) return;
			ConstantForce cf = GetComponent<ConstantForce>();
			if (cf != null && cf.enabled)
			{
				accel += (cf.force + transform.rotation * cf.relativeForce) / m_Mass;
				angAccel += (cf.torque + transform.rotation * cf.relativeTorque) / m_Mass;
			}
			if (m_UseGravity) accel += Physics.gravity;
			velocity = (velocity + accel * dt) * (1f / (1f + drag * dt));
			if (!freezeRotation)
			{
				angularVelocity = (angularVelocity + angAccel * dt) * (1f / (1f + angularDrag * dt));
				Vector3 w = angularVelocity;
				if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
			transform.position += velocity * dt;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
		public Vector3 torque { get; set; }
		public Vector3 relativeTorque { get; set; }
	}

	/// <summary>Each rigidbody's physics step (run from its FixedUpdate): integrate, then send the trigger/collision
	/// messages of its colliders. A contact pair belongs to the body that found it first, which also ends it.</summary>
	internal static class PhysicsStep
	{
		sealed class Contact { public Collider a, b; public Rigidbody owner; public bool trigger; public int stamp; }

		static readonly Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();
		// the live colliders, listed once per physics step (a body stepping twice starts a new step)
		static List<Collider> s_colliders;
		static readonly HashSet<Rigidbody> s_stepped = new HashSet<Rigidbody>();

		static List<Collider> Colliders(Rigidbody rb)
		{
			if (s_colliders == null || !s_stepped.Add(rb))
			{
				s_stepped.Clear(); s_stepped.Add(rb);
				s_colliders = Physics.LiveColliders(Physics.AllLayers);
			}
			return s_colliders;
		}

		static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy; }

		internal static void Step(Rigidbody rb, float dt)
		{
			int stamp = ++rb.m_Steps;
			Vector3 before = rb.transform.position;
			rb.Integrate(dt);
			List<Collider> all = Colliders(rb);
			List<Collider> own = new List<Collider>();
			if (rb.detectCollisions)
				foreach (Collider c in all) if (Alive(c) && c.attachedRigidbody == rb) own.Add(c);
			if (own.Count > 0)
			{
				// a moving, non-kinematic body: sweep the travelled segment for the first solid collider
				Vector3 moved = rb.transform.position - before;
				if (!rb.isKinematic && moved.sqrMagnitude > 1e-8f)
				{
					Ray ray = new Ray(before, moved);
					RaycastHit best = new RaycastHit(); bool hitAny = false;
					foreach (Collider c in all)
					{
						if (!Alive(c) || c.isTrigger || own.Contains(c) || c.attachedRigidbody == rb || Ignored(own[0], c)) continue;
						RaycastHit h;
						if (c.CastShape(ray, 0f, moved.magnitude, out h) && (!hitAny || h.distance < best.distance)) { best = h; hitAny = true; }
					}
					if (hitAny)
					{
						rb.transform.position = best.point;
						// no bounce: the body stops going into the surface
						float into = Vector3.Dot(rb.velocity, best.normal);
						if (into < 0f) rb.velocity -= best.normal * into;
						Touch(rb, stamp, own[0], best.collider, false, rb.velocity, best.point, best.normal);
					}
				}
				foreach (Collider mine in own)
				{
					Bounds mb = mine.bounds;
					foreach (Collider other in all)
					{
						if (other == mine || !Alive(other) || other.attachedRigidbody == rb || Ignored(mine, other)) continue;
						if (!mb.Intersects(other.bounds) || !Overlap(mine, other)) continue;
						bool trigger = mine.isTrigger || other.isTrigger;
						Rigidbody orb = other.attachedRigidbody;
						if (!trigger && rb.isKinematic && (orb == null || orb.isKinematic)) continue;
						Vector3 rel = rb.velocity - (orb != null ? orb.velocity : Vector3.zero);
						Vector3 p = other.ClosestPoint(mb.center);
						Touch(rb, stamp, mine, other, trigger, rel, p, (mb.center - p).normalized);
					}
				}
			}
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Contact> kv in s_contacts)
			{
				Contact c = kv.Value;
				if (c.owner == null || c.a == null || c.b == null) { gone.Add(kv.Key); continue; }  // destroyed: no exit message, as Unity
				if (c.owner == rb && c.stamp != stamp) gone.Add(kv.Key);
			}
			foreach (long k in gone)
			{
				Contact c = s_contacts[k];
				s_contacts.Remove(k);
				if (c.owner == null || c.a == null || c.b == null) continue;
				if (c.trigger) { Send(c.a, "OnTriggerExit", c.b); Send(c.b, "OnTriggerExit", c.a); }
				else { Send(c.a, "OnCollisionExit", MakeCollision(c.b, Vector3.zero, Vector3.zero, Vector3.zero, c.a)); Send(c.b, "OnCollisionExit", MakeCollision(c.a, Vector3.zero, Vector3.zero, Vector3.zero, c.b)); }
			}
		}

		static bool Ignored(Collider a, Collider b)
		{
			if (Physics.GetIgnoreCollision(a, b)) return true;
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return la >= 0 && la < 32 && lb >= 0 && lb < 32 && Physics.GetIgnoreLayerCollision(la, lb);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 p = b.ClosestPoint(a.bounds.center);
			Vector3 q = a.ClosestPoint(p);
			p = b.ClosestPoint(q);
			return (p - q).sqrMagnitude <= 1e-4f;
		}

		static void Touch(Rigidbody rb, int stamp, Collider a, Collider b, bool trigger, Vector3 rel, Vector3 point, Vector3 normal)
		{
			long key = Physics.PairKey(a, b);
			Contact c;
			if (s_contacts.TryGetValue(key, out c))
			{
				// An existing contact only has its stamp renewed, so OnTriggerStay and
				// OnCollisionStay are never sent, while Unity sends them on each physics step the
				// contact lasts.
				if (c.owner == rb) c.stamp = stamp;
				else if (c.owner == null || c.owner.gameObject == null || !c.owner.gameObject.activeInHierarchy) { c.owner = rb; c.stamp = stamp; }
				return;
			}
			s_contacts[key] = new Contact { a = a, b = b, owner = rb, trigger = trigger, stamp = stamp };
			if (trigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
			else { Send(a, "OnCollisionEnter", MakeCollision(b, rel, point, normal, a)); Send(b, "OnCollisionEnter", MakeCollision(a, -rel, point, -normal, b)); }
		}

		static Collision MakeCollision(Collider other, Vector3 rel, Vector3 point, Vector3 normal, Collider self)
		{
			Collision col = new Collision();
			col.m_Collider = other; col.m_RelativeVelocity = rel;
			col.m_Contacts = new ContactPoint[] { new ContactPoint { m_Point = point, m_Normal = normal, m_This = self, m_Other = other } };
			return col;
		}

		/// <summary>To the collider's object, and to its rigidbody's object when that is another one.</summary>
		static void Send(Collider to, string message, object arg)
		{
			if (to == null || to.gameObject == null) return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject && rb.gameObject != null)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
