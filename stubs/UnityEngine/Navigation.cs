// Stand-in for the Unity engine (UnityEngine): NavMeshAgent, NavMesh, NavMeshPath (no nav mesh: every path is the
// straight line from start to end; an agent walks it at its speed, accelerating, braking and turning toward it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;
		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
		public NavMeshPathStatus status { get { return m_Status; } }
		public void ClearCorners() { m_Corners = new Vector3[0]; m_Status = NavMeshPathStatus.PathInvalid; }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMesh
	{
		public const int AllAreas = -1;
		// Unity's built-in navigation layers
		static readonly string[] s_layers = { "Default", "Not Walkable", "Jump" };

		public static int GetNavMeshLayerFromName(string layerName) { return Array.IndexOf(s_layers, layerName); }

		/// <summary>
		/// No nav mesh is consulted: every call gives a two-corner straight line from source to
		/// target marked PathComplete and returns true, and passableMask is ignored, whereas
		/// Unity's CalculatePath routes around unwalkable areas and can report partial or invalid
		/// paths.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.m_Corners = new Vector3[] { sourcePosition, targetPosition };
			path.m_Status = NavMeshPathStatus.PathComplete;
			return true;
		}
		/// <summary>
		/// This stub always succeeds, returning the source position itself and ignoring maxDistance
		/// and allowedMask, whereas Unity's SamplePosition looks for the nearest nav mesh point
		/// within maxDistance and returns false when there is none.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
			return true;
		}
		/// <summary>
		/// Nothing ever blocks here: it always returns false with the hit at the target, whereas
		/// Unity's NavMesh.Raycast returns true when a nav mesh edge lies between the two points.
		/// </summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = (targetPosition - sourcePosition).magnitude, mask = 1, hit = false };
			return false;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		float m_Speed = 3.5f, m_Acceleration = 8f, m_AngularSpeed = 120f, m_Radius = 0.5f, m_Height = 2f;
		bool m_UpdatePosition = true, m_UpdateRotation = true, m_AutoBraking = true;
		int m_WalkableMask = -1;
		Vector3 m_Destination, m_Velocity;
		bool m_HasPath, m_Stopped;
		float m_CurSpeed;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float stoppingDistance { get; set; }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float baseOffset { get; set; }
		public bool autoBraking { get { return m_AutoBraking; } set { m_AutoBraking = value; } }
		public bool autoRepath { get; set; }
		public bool autoTraverseOffMeshLink { get; set; }
		public bool updatePosition { get { return m_UpdatePosition; } set { m_UpdatePosition = value; } }
		public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
		public int walkableMask { get { return m_WalkableMask; } set { m_WalkableMask = value; } }
		public int avoidancePriority { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public bool pathPending { get { return false; } }
		public bool hasPath { get { return m_HasPath; } }
		public bool isPathStale { get { return false; } }
		public bool isOnOffMeshLink { get { return false; } }
		public NavMeshPathStatus pathStatus { get { return m_HasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_CurSpeed = value.magnitude; } }
		public Vector3 desiredVelocity { get { return m_HasPath && !m_Stopped ? Flat(m_Destination - transform.position).normalized * m_Speed : Vector3.zero; } }
		public Vector3 nextPosition { get { return transform.position; } }
		public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }

		public Vector3 destination
		{
			get { return m_HasPath ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		public NavMeshPath path
		{
			get { NavMeshPath p = new NavMeshPath(); if (m_HasPath) NavMesh.CalculatePath(transform.position, m_Destination, m_WalkableMask, p); return p; }
			set { SetPath(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target; m_HasPath = true;
			return true;
		}
		public bool SetPath(NavMeshPath p)
		{
			if (p == null || p.m_Corners.Length == 0) { ResetPath(); return false; }
			return SetDestination(p.m_Corners[p.m_Corners.Length - 1]);
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, targetPosition, m_WalkableMask, p); }
		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; m_CurSpeed = 0f; }
		public void Stop() { Stop(false); }
		public void Stop(bool stopUpdates) { m_Stopped = true; m_Velocity = Vector3.zero; m_CurSpeed = 0f; }
		public void Resume() { m_Stopped = false; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_Velocity = Vector3.zero; m_CurSpeed = 0f; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }
		public bool SamplePathPosition(int passableMask, float maxDistance, out NavMeshHit hit)
		{
			Vector3 p = transform.position, d = m_Destination - p;
			hit = new NavMeshHit { position = d.magnitude > maxDistance ? p + d.normalized * maxDistance : m_Destination, normal = Vector3.up, mask = 1 };
			return false;
		}
		public bool FindClosestEdge(out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position, normal = Vector3.up }; return false; }

		/// <summary>A disabled agent leaves the nav mesh and loses its path, as Unity.</summary>
		void OnDisable() { ResetPath(); m_Stopped = false; }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		/// <summary>One frame of movement: straight toward the destination, speed ramped by acceleration, braking to arrive.</summary>
		void Update()
		{
			// The agent moves in a straight line to the destination with no nav mesh and no
			// avoidance, so radius, height, avoidance priority and obstacleAvoidanceType have no
			// effect here, unlike in Unity.
			if (!enabled || !m_HasPath || m_Stopped) { m_Velocity = Vector3.zero; if (m_Stopped) m_CurSpeed = 0f; return; }
			float dt = Time.deltaTime;
			if (dt <= 0f) return;
			Vector3 pos = transform.position, to = m_Destination - pos;
			float dist = to.magnitude;
			if (dist <= Math.Max(stoppingDistance, 1e-3f)) { m_Velocity = Vector3.zero; m_CurSpeed = 0f; return; }
			float acc = m_Acceleration > 0f ? m_Acceleration : float.PositiveInfinity;
			float want = m_Speed;
			if (m_AutoBraking) want = Math.Min(want, (float)Math.Sqrt(2f * acc * Math.Max(0f, dist - stoppingDistance)));
			m_CurSpeed = Mathf.MoveTowards(m_CurSpeed, want, acc * dt);
			float step = Math.Min(m_CurSpeed * dt, dist);
			Vector3 dir = to / dist;
			m_Velocity = dir * m_CurSpeed;
			if (m_UpdatePosition) transform.position = pos + dir * step;
			Vector3 flat = Flat(to);
			if (m_UpdateRotation && flat.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * dt);
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public float radius { get; set; }
		public float height { get; set; }
		public bool carving { get; set; }
		public Vector3 velocity { get; set; }
	}
}
