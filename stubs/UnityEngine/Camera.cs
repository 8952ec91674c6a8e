// Stand-in for the Unity engine (UnityEngine): Camera with a simple pinhole model (or orthographic box) over the
// Screen size: Camera.main, ScreenPointToRay, WorldToScreenPoint, viewport conversions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Converts points between world, viewport and screen space with a pinhole or orthographic
	/// model built from the transform, the field of view and the Screen size, and casts rays from
	/// the near plane.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		float m_Fov = 60f, m_Near = 0.3f, m_Far = 1000f, m_OrthoSize = 5f;
		int m_CullingMask = -1;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		/// <summary>The first enabled live camera tagged MainCamera, else the first enabled live camera.</summary>
		public static Camera main
		{
			// Unity returns null when no enabled camera has the MainCamera tag; this stub falls
			// back to the first enabled camera in depth order.
			get
			{
				Camera any = null;
				foreach (Camera c in allCameras)
				{
					if (c.tag == "MainCamera") return c;
					if (any == null) any = c;
				}
				return any;
			}
		}
		/// <summary>
		/// Unity gives the camera that is rendering right now, or null; here it is always main.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy) list.Add(c);
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		public float fieldOfView { get { return m_Fov; } set { m_Fov = value; } }
		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get { return m_OrthoSize; } set { m_OrthoSize = value; } }
		public float depth { get; set; }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public bool useOcclusionCulling { get; set; }
		public Texture targetTexture { get; set; }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
			set { m_Rect = new Rect(value.x / Math.Max(1, Screen.width), value.y / Math.Max(1, Screen.height), value.width / Math.Max(1, Screen.width), value.height / Math.Max(1, Screen.height)); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }
		/// <summary>
		/// Renders nothing here; Unity renders the camera's view at once.
		/// </summary>
		public void Render() { }

		float TanHalf { get { return (float)Math.Tan(m_Fov * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 lp = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
				return new Vector3(0.5f + lp.x / (m_OrthoSize * aspect) * 0.5f, 0.5f + lp.y / m_OrthoSize * 0.5f, lp.z);
			float z = Math.Abs(lp.z) < 1e-6f ? 1e-6f : lp.z, t = TanHalf;
			return new Vector3(0.5f + lp.x / (z * t * aspect) * 0.5f, 0.5f + lp.y / (z * t) * 0.5f, lp.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			Vector3 lp = orthographic
				? new Vector3((position.x - 0.5f) * 2f * m_OrthoSize * aspect, (position.y - 0.5f) * 2f * m_OrthoSize, z)
				: new Vector3((position.x - 0.5f) * 2f * TanHalf * aspect * z, (position.y - 0.5f) * 2f * TanHalf * z, z);
			return transform.position + transform.rotation * lp;
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		/// <summary>From the near plane through the viewport point (orthographic: along the view direction).</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, dir);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
