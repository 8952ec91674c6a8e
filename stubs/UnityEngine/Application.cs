// Stand-in for the Unity engine (UnityEngine): Application (scene loads, platform, paths, Quit), RuntimePlatform,
// Time, Screen, Resolution.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11,
        NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15
    }

    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel = -1;

        public static RuntimePlatform platform { get { return Engine.Platform; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return Engine.Platform == RuntimePlatform.Android || Engine.Platform == RuntimePlatform.IPhonePlayer; } }

        public static string persistentDataPath
        {
            get
            {
                string p = Engine.PersistentDataPath;
                if (!Directory.Exists(p)) Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath { get { return Engine.DataPath; } }
        /// <summary>
        /// The system temp folder, not a folder of the app's own as in Unity.
        /// </summary>
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return s_loadedLevel; } }
        public static int levelCount { get { return Engine.SceneCount; } }
        public static bool isLoadingLevel { get { return Engine.LoadPending; } }

        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.QueueLoad(name, null); }
        public static void LoadLevel(int index) { Engine.QueueLoad(Engine.SceneName(index), null); }

        /// <summary>Loads at the end of this frame; the operation is done (progress 1) from then on.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(name, op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index)); }

        /// <summary>
        /// Only printed; no browser opens.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("Application.OpenURL: " + url); }

        /// <summary>Logged; OnApplicationQuit goes out and the frame loop ends.</summary>
        public static void Quit()
        {
            Engine.Print("Application.Quit()");
            Engine.Quit();
        }
    }

    public static class Time
    {
        internal static float s_deltaTime, s_unscaledDeltaTime, s_time, s_levelLoadTime;
        internal static int s_frameCount;

        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        /// <summary>
        /// Not smoothed: the same as deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float time { get { return s_time; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static float realtimeSinceStartup { get { return (float)Engine.s_clock.Elapsed.TotalSeconds; } }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
        public static int frameCount { get { return s_frameCount; } }

        static Time() { Reset(); }

        internal static void Reset()
        {
            s_deltaTime = s_unscaledDeltaTime = s_time = s_levelLoadTime = 0f;
            s_frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    /// <summary>Plain data: the window size; SetResolution takes effect at the end of the frame.</summary>
    public static class Screen
    {
        static int s_width, s_height, s_pendingW, s_pendingH;
        static Resolution[] s_resolutions;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static bool fullScreen { get; set; }
        /// <summary>
        /// A fixed 96 where Unity reports the display's; currentResolution likewise gives the
        /// window size at a fixed 60 Hz.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static int sleepTimeout { get; set; }

        public static Resolution[] resolutions
        {
            get { return (Resolution[])s_resolutions.Clone(); }
            set { s_resolutions = value ?? new Resolution[0]; }
        }

        public static Resolution currentResolution
        {
            get { Resolution r = new Resolution(); r.width = s_width; r.height = s_height; r.refreshRate = 60; return r; }
        }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

        /// <summary>
        /// preferredRefreshRate is ignored; fullScreen changes at once while the size waits for
        /// EndFrame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            s_pendingW = width;
            s_pendingH = height;
            fullScreen = fullscreen;
        }

        static Screen() { Reset(); }

        internal static void Reset()
        {
            s_width = 1280; s_height = 720; s_pendingW = s_pendingH = 0;
            fullScreen = false;
            int[,] sizes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1366, 768 }, { 1920, 1080 } };
            s_resolutions = new Resolution[sizes.GetLength(0)];
            for (int i = 0; i < s_resolutions.Length; i++)
            {
                s_resolutions[i].width = sizes[i, 0];
                s_resolutions[i].height = sizes[i, 1];
                s_resolutions[i].refreshRate = 60;
            }
        }

        internal static void EndFrame()
        {
            if (s_pendingW <= 0) return;
            s_width = s_pendingW; s_height = s_pendingH;
            s_pendingW = s_pendingH = 0;
        }
    }
}
