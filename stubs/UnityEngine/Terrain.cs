// Stand-in for the Unity engine (UnityEngine): Terrain and TerrainData as a flat rectangle at the terrain object's height.
using System;

namespace UnityEngine
{
	public sealed class TerrainData : Object
	{
		Vector3 m_Size = new Vector3(1000f, 600f, 1000f);
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public int heightmapResolution { get; set; }
		public float GetHeight(int x, int y) { return 0f; }
		public float GetInterpolatedHeight(float x, float y) { return 0f; }
		public Vector3 GetInterpolatedNormal(float x, float y) { return Vector3.up; }
		public float GetSteepness(float x, float y) { return 0f; }
	}

	public sealed class Terrain : Behaviour
	{
		/// <summary>The first enabled, active live terrain, or null.</summary>
		public static Terrain activeTerrain
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Terrain)))
				{
					Terrain t = o as Terrain;
					if (t != null && t.enabled && t.gameObject != null && t.gameObject.activeInHierarchy) return t;
				}
				return null;
			}
		}
		public static Terrain[] activeTerrains
		{
			get { Terrain t = activeTerrain; return t != null ? new Terrain[] { t } : new Terrain[0]; }
		}

		TerrainData m_Data = new TerrainData();
		public TerrainData terrainData { get { return m_Data; } set { m_Data = value; } }
		public float heightmapPixelError { get; set; }
		public float basemapDistance { get; set; }
		public float treeDistance { get; set; }
		public float detailObjectDistance { get; set; }
		public bool castShadows { get; set; }

		/// <summary>Height of the ground at a world position, relative to the terrain's own height (flat: 0).</summary>
		public float SampleHeight(Vector3 worldPosition) { return 0f; }
		public Vector3 GetPosition() { return transform.position; }
		public void Flush() { }
	}
}
