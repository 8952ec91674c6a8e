// Stand-in for the Unity engine (UnityEngine): Input — keys pressed by the console (`key`), axes at rest,
// the mouse position set by `tap`, no touches; KeyCode, Touch, TouchPhase.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static Vector3 s_mousePosition;

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// An axis name that was never set reads as 0 here, whereas Unity throws an
        /// ArgumentException for an axis that is not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        /// <summary>
        /// This stub always reports 0 touches, and GetTouch below throws for any index, whereas
        /// Unity reports the touches currently on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static bool multiTouchEnabled { get; set; }

        static KeyCode Parse(string name)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true);
        }

        /// <summary>Down and held for the coming frame, up the frame after.</summary>
        internal static void Press(KeyCode key) { s_down.Add(key); s_held.Add(key); }

        internal static void EndFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_held);
            s_held.Clear();
            s_down.Clear();
        }

        internal static void Reset()
        {
            s_down.Clear(); s_held.Clear(); s_up.Clear(); s_axes.Clear();
            s_mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
