// Stand-in for the Unity engine (UnityEngine): inert immediate-mode GUI and Gizmos; QualitySettings (a level kept in
// memory); SystemInfo (from the real machine); Security; AndroidJavaClass/AndroidJavaObject (off Android: the calls
// are logged and return default values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text; public Texture image; public string tooltip;
		public GUIContent() { text = ""; tooltip = ""; }
		public GUIContent(string text) { this.text = text; tooltip = ""; }
		public GUIContent(Texture image) { this.image = image; text = ""; tooltip = ""; }
		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font; public int fontSize; public bool wordWrap, richText;
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; font = other.font; fontSize = other.fontSize; wordWrap = other.wordWrap; alignment = other.alignment; richText = other.richText; } }
		public static GUIStyle none { get { return new GUIStyle(); } }
		/// <summary>
		/// Measures 8 pixels per character by 16 high in this stub, ignoring font and style, unlike
		/// Unity, which measures the rendered text; "abc" gives (24, 16).
		/// </summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content != null && content.text != null ? content.text.Length : 0) * 8f, 16f); }
	}

	public sealed class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
	}

	public class GUI
	{
		static GUISkin s_skin;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static string tooltip = "";
		public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin()); } set { s_skin = value; } }

		/// <summary>
		/// Every GUI and GUILayout drawing call in this stub draws nothing, unlike Unity, which
		/// renders the control on screen during OnGUI.
		/// </summary>
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }
		/// <summary>
		/// Always false in this stub, unlike Unity, which returns true when the user clicks the
		/// button.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		/// <summary>
		/// Gives back the text unchanged in this stub, while Unity returns the text as edited by
		/// the user; Toggle and HorizontalSlider below likewise return their input value.
		/// </summary>
		public static string TextField(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public class GUILayoutOption { }

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		/// <summary>
		/// Width and Height return an option that carries no size in this stub, unlike Unity, whose
		/// option holds the given value.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public sealed class QualitySettings
	{
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_level = (int)QualityLevel.Good;

		public static string[] names { get { return (string[])s_names.Clone(); } }
		public static int GetQualityLevel() { return s_level; }
		/// <summary>
		/// The applyExpensiveChanges flag is ignored and the level is only stored, unlike Unity,
		/// which applies the matching quality settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_level = Mathf.Clamp(index, 0, s_names.Length - 1); }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void IncreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(s_level + 1); }
		public static void DecreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(s_level - 1); }
		public static QualityLevel currentLevel { get { return (QualityLevel)s_level; } set { s_level = (int)value; } }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
		public static int pixelLightCount { get; set; }
		public static float shadowDistance { get; set; }
		public static int masterTextureLimit { get; set; }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	/// <summary>Facts about the real machine where they exist; no graphics device.</summary>
	public sealed class SystemInfo
	{
		static string s_uid;

		public static string operatingSystem
		{
			get
			{
				OperatingSystem os = Environment.OSVersion;
				string name = os.Platform == PlatformID.Win32NT ? "Windows" : (os.Platform == PlatformID.MacOSX ? "Mac OS X" : "Linux");
				return name + " " + os.Version + (Environment.Is64BitOperatingSystem ? " 64bit" : "");
			}
		}
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_uid == null)
				{
					using (SHA1 sha = SHA1.Create())
					{
						// In this stub the identifier is the hex SHA-1 of the machine name and
						// user name, cached in s_uid after the first read, while Unity derives it
						// from the device itself.
						byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						StringBuilder sb = new StringBuilder();
						foreach (byte b in h) sb.Append(b.ToString("x2"));
						s_uid = sb.ToString();
					}
				}
				return s_uid;
			}
		}
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType
		{
			get
			{
				try
				{
					if (File.Exists("/proc/cpuinfo"))
						foreach (string l in File.ReadAllLines("/proc/cpuinfo"))
							if (l.StartsWith("model name")) return l.Substring(l.IndexOf(':') + 1).Trim();
				}
				catch (Exception) { }
				return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "Unknown";
			}
		}
		public static int systemMemorySize
		{
			get
			{
				try
				{
					if (File.Exists("/proc/meminfo"))
						foreach (string l in File.ReadAllLines("/proc/meminfo"))
							if (l.StartsWith("MemTotal:"))
								return (int)(long.Parse(l.Substring(9).Trim().Split(' ')[0]) / 1024);
				}
				catch (Exception) { }
				return 0;
			}
		}
		/// <summary>
		/// Fixed values in this stub, unlike Unity, which reports the real graphics device and its
		/// capabilities.
		/// </summary>
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
	}

	public sealed class Security
	{
		/// <summary>No web-player sandbox here: the policy is always granted.</summary>
		public static bool PrefetchSocketPolicy(string ip, int atPort) { return true; }
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout) { return true; }
	}

	/// <summary>There is no Java VM: construction succeeds, every call is logged and returns the default value.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) { m_className = className; Log("new", args); }
		internal AndroidJavaObject(string className, bool quiet) { m_className = className; }

		protected void Log(string what, object[] args)
		{
			StringBuilder sb = new StringBuilder();
			if (args != null) foreach (object a in args) { if (sb.Length > 0) sb.Append(", "); sb.Append(a == null ? "null" : a.ToString()); }
			Debug.Log("[Android] " + m_className + "." + what + "(" + sb + ") ignored (stand-in: no Android service here)");
		}

		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public T Get<T>(string fieldName) { Log(fieldName, null); return default(T); }
		public void Set<T>(string fieldName, T val) { Log(fieldName, new object[] { val }); }
		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }
		public void SetStatic<T>(string fieldName, T val) { Log(fieldName, new object[] { val }); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { Log("class", null); }
	}
}
