// Stand-in for the Unity engine (UnityEngine): LayerMask with a fixed table of the layer names the game uses.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers plus the project's own ("disableCollider", terrain/navigation, factions).
		static readonly string[] s_names = new string[32]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Terrain", "disableCollider", "Building", "Unit", "Projectile", "", "", "",
			"Faction0", "Faction1", "Faction2", "Faction3", "Faction4", "Faction5", "Faction6", "Faction7",
			"", "", "", "", "", "", "", "",
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_names[layer] : ""; }
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < 32; i++) if (s_names[i] == layerName) return i;
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}
}
