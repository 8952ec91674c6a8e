// Stand-in for the Unity engine (UnityEngine): rendering types, inert (nothing is drawn): Renderer family, Material,
// Shader, Texture, Mesh, MeshFilter, Light, Projector, TextMesh, GUIText, Font. They keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader(string name) { this.name = name; }
		/// <summary>
		/// Any name gives a new shader with that name; Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader(name); }
		public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
		public bool isSupported { get { return true; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Pixels are not stored here: SetPixel does nothing and GetPixel always gives white,
		/// whereas a Unity texture keeps what was written to it.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.white; }
		public void Apply() { }
		/// <summary>
		/// Nothing is decoded and the size stays the same; any non-empty array counts as success,
		/// while Unity parses the image and resizes the texture to it.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		/// <summary>
		/// Always an empty array; Unity returns the texture's pixels encoded as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		/// <summary>
		/// The contents are ignored, and the material gets no shader; Unity builds the material
		/// from the shader source given.
		/// </summary>
		public Material(string contents) { name = ""; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		T Get<T>(string key, T dflt) { object v; return m_Props.TryGetValue(key, out v) && v is T ? (T)v : dflt; }

		/// <summary>
		/// Every property name counts as present, while Unity answers from the material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public void SetColor(string propertyName, Color color) { m_Props["c:" + propertyName] = color; }
		public Color GetColor(string propertyName) { return Get("c:" + propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_Props["f:" + propertyName] = value; }
		public float GetFloat(string propertyName) { return Get("f:" + propertyName, 0f); }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { m_Props["v:" + propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return Get("v:" + propertyName, Vector4.zero); }
		public void SetTexture(string propertyName, Texture texture) { m_Props["t:" + propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>("t:" + propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props["o:" + propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get("o:" + propertyName, Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Props["s:" + propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get("s:" + propertyName, Vector2.one); }
		public void CopyPropertiesFromMaterial(Material mat) { if (mat != null) foreach (KeyValuePair<string, object> kv in mat.m_Props) m_Props[kv.Key] = kv.Value; }
	}

	public class Mesh : Object
	{
		Bounds m_Bounds = new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
		public Vector3[] vertices { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }
		public int vertexCount { get { return vertices != null ? vertices.Length : 0; } }
		public void Clear() { vertices = null; normals = null; uv = null; colors = null; triangles = null; }
		public void RecalculateBounds()
		{
			if (vertices == null || vertices.Length == 0) return;
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			m_Bounds = b;
		}
		/// <summary>
		/// Normals are left as they are; Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		/// <summary>
		/// Both properties share one mesh, while Unity's mesh getter makes a copy of the shared
		/// mesh for this filter.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Shared = new Material[0];
		Material[] m_Instances;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int lightmapIndex { get; set; }
		public int sortingOrder { get; set; }
		/// <summary>Nothing is drawn, so nothing is seen by a camera.</summary>
		public bool isVisible { get { return false; } }

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Shared.Clone(); }
			set { m_Shared = value != null ? (Material[])value.Clone() : new Material[0]; m_Instances = null; }
		}
		/// <summary>This renderer's own copies of the shared materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				if (m_Instances == null)
				{
					Material[] shared = m_Shared.Length > 0 ? m_Shared : new Material[] { null };
					m_Instances = new Material[shared.Length];
					for (int i = 0; i < shared.Length; i++) m_Instances[i] = shared[i] != null ? new Material(shared[i]) : new Material((Shader)null);
				}
				return (Material[])m_Instances.Clone();
			}
			set { m_Instances = value != null ? (Material[])value.Clone() : new Material[0]; m_Shared = (Material[])m_Instances.Clone(); }
		}
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new Material[] { value }; }
		}

		public virtual Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				Vector3 s = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
				Bounds b = new Bounds(transform.position + transform.rotation * Vector3.Scale(s, local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
					b.Encapsulate(transform.position + transform.rotation * Vector3.Scale(s, corner));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];
		public bool useWorldSpace { get; set; }
		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public bool autodestruct { get; set; }
	}

	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public int ignoreLayers { get; set; }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public sealed class Light : Behaviour
	{
		float m_Intensity = 1f, m_Range = 10f, m_SpotAngle = 30f;
		Color m_Color = Color.white;
		public LightType type { get; set; }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; }
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; }
		public Color color { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public override string DescribeOnScreen() { return string.IsNullOrEmpty(text) ? null : text; }
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; }
		public Vector2 pixelOffset { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public override string DescribeOnScreen() { return enabled && !string.IsNullOrEmpty(text) ? text : null; }
	}
}
