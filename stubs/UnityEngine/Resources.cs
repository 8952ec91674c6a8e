// Stand-in for the Unity engine (UnityEngine): Resources (files under Engine.ResourcesPath become TextAssets)
// and TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>`path` + ".bytes" or ".txt" under Engine.ResourcesPath as a TextAsset; null when absent.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only text assets are made here: any type that TextAsset cannot be assigned to gives
            // null, while Unity loads many asset kinds.
            if (path == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".bytes", ".txt", "" })
            {
                string file = Path.Combine(Engine.ResourcesPath, path + ext);
                if (!File.Exists(file)) continue;
                TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_isDone = true;
            op.m_progress = 1f;
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}
