// Stand-in for the Unity engine (UnityEngine): Engine — the stand-in-only driver (not a Unity API): scenes,
// Build/Prefab with the serialized-field fill, the frame (Step), the frame loop with its console (Run) and
// the screen print. See notes/ENGINE_API.md.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---------------------------------------------------------------- settings and shared state

        static TextWriter s_output = Console.Out;
        static readonly object s_outLock = new object();

        /// <summary>Where Debug.Log and the console print (default Console.Out).</summary>
        public static TextWriter Output { get { return s_output; } set { s_output = value ?? TextWriter.Null; } }

        /// <summary>
        /// Unity's Application.persistentDataPath is a folder per company and product; here it is
        /// one fixed folder under the system temp path, shared by every run.
        /// </summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData");
        /// <summary>
        /// Unity's Application.dataPath points at the game's data folder; here it is the process's
        /// working directory when the class is first used.
        /// </summary>
        public static string DataPath = Directory.GetCurrentDirectory();
        /// <summary>Folder for Resources.Load: name + ".bytes" or ".txt".</summary>
        public static string ResourcesPath = "Resources";
        /// <summary>
        /// The platform is WindowsPlayer whatever the host system is, and Reset puts it back to
        /// that value.
        /// </summary>
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

        /// <summary>NGUI's UICamera.currentTouchID (-1 left button, -2 right button).</summary>
        public static int TouchID = -1;
        public static Vector2 LastTouchPosition;
        /// <summary>NGUI's UICamera.fallThrough: receives events when a tap hits nothing.</summary>
        public static GameObject FallThrough;
        /// <summary>NGUI's UICamera.eventReceiverMask: the layers whose colliders `tap` can hit; the rest of the
        /// world is left to the fall-through object, as NGUI leaves it.</summary>
        public static int UIEventMask = ~(1 << 2);

        /// <summary>Which empty reference fields (owner, field type) the absent scene wires: those get a new
        /// child at build time. In a saved scene any other reference that the scene does not set is null.</summary>
        public static Func<Component, Type, bool> SceneWires = (owner, type) => false;

        public static float FramesPerSecond = 30f;
        /// <summary>
        /// Only Run applies this clamp; Step advances time by whatever it is given. Unity's
        /// Time.maximumDeltaTime defaults to a third of a second and also bounds how many
        /// FixedUpdate steps a long frame gets.
        /// </summary>
        public static float MaxDeltaTime = 0.1f;

        internal static readonly Stopwatch s_clock = Stopwatch.StartNew();
        internal static bool s_quit;
        static bool s_quitSent;
        static float s_fixedAccum;

        internal static void Print(string line)
        {
            lock (s_outLock)
            {
                s_output.WriteLine(line);
                s_output.Flush();
            }
        }

        // ---------------------------------------------------------------- scenes

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<string> s_sceneOrder = new List<string>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static bool LoadPending { get { return s_pendingLoads.Count > 0; } }

        /// <summary>What a scene holds: `build` runs inside Build when the scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
            if (!s_sceneOrder.Contains(name)) s_sceneOrder.Add(name);
        }

        internal static int SceneCount { get { return s_sceneOrder.Count; } }
        /// <summary>
        /// The build index is the order in which scenes were first registered, not a build-settings
        /// list; an unregistered name gives -1, and re-registering a name keeps its first index.
        /// </summary>
        internal static int SceneIndex(string name) { return s_sceneOrder.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < s_sceneOrder.Count ? s_sceneOrder[index] : null; }

        /// <summary>Loads now: destroys every live root not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static bool LoadScene(string name)
        {
            Action build;
            if (name == null || !s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            // The old roots are destroyed and the new scene is built before this call returns,
            // while Unity's SceneManager.LoadScene completes in the next frame; only loads queued
            // through QueueLoad wait, until near the end of Step.
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
            Compact();
            Application.s_loadedLevelName = name;
            Application.s_loadedLevel = SceneIndex(name);
            Time.s_levelLoadTime = Time.s_time;
            Build(build);
            return true;
        }

        internal static void QueueLoad(string name, AsyncOperation op)
        {
            s_pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        static void ProcessPendingLoads()
        {
            while (s_pendingLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> kv = s_pendingLoads[0];
                s_pendingLoads.RemoveAt(0);
                LoadScene(kv.Key);
                if (kv.Value != null) { kv.Value.m_progress = 1f; kv.Value.m_isDone = true; }
            }
        }

        // ---------------------------------------------------------------- building

        /// <summary>Runs `build` with Awake held back, fills the empty serialized fields of what it made,
        /// then delivers Awake and OnEnable to the new components of active objects in creation order.</summary>
        public static void Build(Action build)
        {
            List<Component> outer = s_buildNew;
            List<Component> made = new List<Component>();
            s_buildNew = made;
            try
            {
                build();
                for (int i = 0; i < made.Count; i++)
                {
                    Component c = made[i];
                    if (c.m_destroyed) continue;
                    int depth;
                    s_fillDepth.TryGetValue(c, out depth);
                    Fill(c, true, depth);
                }
            }
            finally
            {
                s_buildNew = outer;
                if (outer != null) outer.AddRange(made);
                else
                {
                    s_fillDepth.Clear();
                    foreach (Component c in made) c.m_pendingBuild = false;
                }
            }
            if (outer != null) return;
            foreach (Component c in made)
                if (!c.m_destroyed) UpdateLive(c);
        }

        /// <summary>Like Build, but the result is an asset: not live, no lifecycle, not found, survives scene loads.
        /// Object.Instantiate(prefab) makes live copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject result = null;
            s_assetDepth++;
            try { Build(() => { result = build(); }); }
            finally { s_assetDepth--; }
            return result;
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>One frame: pending Starts, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines,
        /// deferred Destroy, then pending level loads.</summary>
        public static void Step(float deltaTime)
        {
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = deltaTime;
            float dt = deltaTime * Time.timeScale;
            Time.s_deltaTime = dt;
            Time.s_time += dt;
            ProcessStarts();

            // A zero or negative fixed step falls back to 0.02, Unity's default fixed timestep, so
            // the loop below cannot spin forever.
            float fixedDt = Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f;
            s_fixedAccum += dt;
            int n = 0;
            while (s_fixedAccum >= fixedDt && n < 10)
            {
                s_fixedAccum -= fixedDt;
                n++;
                Time.s_deltaTime = fixedDt;
                CallAll(kFixedUpdate);
                RunCoroutines(0);
            }
            // At most 10 fixed steps run in one frame, and the leftover backlog is then dropped
            // rather than carried over. Unity bounds this catch-up through Time.maximumDeltaTime
            // instead. Example: dt 0.5 with a 0.02 step runs 10 FixedUpdates covering 0.2 s and
            // discards the other 0.3 s.
            if (n == 10) s_fixedAccum = 0;
            Time.s_deltaTime = dt;

            ProcessStarts();
            CallAll(kUpdate);
            RunCoroutines(1);
            CallAll(kLateUpdate);
            RunCoroutines(2);
            ProcessDestroyQueue();
            Screen.EndFrame();
            ProcessPendingLoads();
            Input.EndFrame();
            Compact();
        }

        /// <summary>Clears all objects, scenes and engine state (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null) Object.DestroyImmediate(go);
            foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
            s_objects.Clear();
            s_components.Clear();
            s_updatables.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_pendingLoads.Clear();
            s_scenes.Clear();
            s_sceneOrder.Clear();
            s_fillDepth.Clear();
            s_buildNew = null;
            s_assetDepth = 0;
            s_dirty = false;
            s_quit = false;
            s_quitSent = false;
            s_fixedAccum = 0;
            s_waitRequest = 0;
            Platform = RuntimePlatform.WindowsPlayer;
            TouchID = -1;
            LastTouchPosition = new Vector2(0, 0);
            FallThrough = null;
            UIEventMask = ~(1 << 2);
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.s_loadedLevelName = "";
            Application.s_loadedLevel = -1;
        }

        // ---------------------------------------------------------------- the loop and the console

        /// <summary>Console commands: name -> action(arguments). Others may add.</summary>
        public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, string> s_usage = new Dictionary<string, string>();
        static float s_waitRequest;

        static Engine()
        {
            Add("help", "list the commands", a => { foreach (string k in SortedKeys()) Print("  " + k + (s_usage.ContainsKey(k) ? "  " + s_usage[k] : "")); });
            Add("screen", "print what the screen shows", a => PrintScreen());
            Add("tree", "[path]  print the hierarchy", a => PrintTree(a.Length > 0 ? string.Join(" ", a) : null));
            Add("click", "<path>  NGUI click (OnPress true/false, OnClick)", a => ClickCommand(a, -1));
            Add("rclick", "<path>  right-button click", a => ClickCommand(a, -2));
            Add("tap", "<x> <y>  touch a screen point", TapCommand);
            Add("type", "<path> <text...>  set the text of a component", TypeCommand);
            Add("set", "<path> <Component>.<member> <value>", SetCommand);
            Add("send", "<path> <method> [arg]  SendMessage", SendCommand);
            Add("key", "<KeyCode>  press a key for one frame", a => { if (a.Length > 0) Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true)); });
            Add("wait", "<seconds>  run frames before the next command", a => { s_waitRequest = a.Length > 0 ? float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture) : 1f; });
            Add("quit", "end the loop", a => { s_quit = true; });
        }

        static void Add(string name, string usage, Action<string[]> action)
        {
            Commands[name] = action;
            s_usage[name] = usage;
        }

        static List<string> SortedKeys()
        {
            List<string> keys = new List<string>(Commands.Keys);
            keys.Sort(StringComparer.Ordinal);
            return keys;
        }

        /// <summary>The frame loop: ~FramesPerSecond frames per real second; a background thread queues input lines,
        /// executed at frame starts, one per frame (blank and # lines skipped). Ends on `quit`, Application.Quit(), or end of input once commands and waits are done.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            if (output != null) Output = output;
            Queue<string> lines = new Queue<string>();
            bool eof = false;
            Thread reader = new Thread(() =>
            {
                try
                {
                    string l;
                    while ((l = input.ReadLine()) != null) lock (lines) lines.Enqueue(l);
                }
                catch (Exception) { }
                finally { lock (lines) eof = true; }
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch sw = Stopwatch.StartNew();
            double frame = 1.0 / Math.Max(1f, FramesPerSecond);
            double last = -frame;
            float wait = 0;
            while (!s_quit)
            {
                if (wait <= 0)
                {
                    // one command per frame, so each command sees the frame that followed the previous one
                    string line = null;
                    do
                    {
                        line = null;
                        lock (lines) if (lines.Count > 0) line = lines.Dequeue();
                    } while (line != null && IsBlank(line));
                    if (line != null) wait = Execute(line);
                }
                bool done;
                lock (lines) done = eof && lines.Count == 0;
                if (s_quit || (done && wait <= 0)) break;

                double now = sw.Elapsed.TotalSeconds;
                // Each frame's dt is at least 1 ms and at most MaxDeltaTime. So after a 2 s stall
                // with the default 0.1, game time moves only 0.1 s and falls behind real time.
                float dt = (float)Math.Min(Math.Max(now - last, 0.001), MaxDeltaTime);
                last = now;
                try { Step(dt); }
                catch (Exception e) { Print("Exception in frame: " + e); }
                wait -= dt;
                double spare = frame - (sw.Elapsed.TotalSeconds - now);
                if (spare > 0.001) Thread.Sleep((int)(spare * 1000));
            }
            if (!s_quitSent) { s_quitSent = true; SendApplicationQuit(); }
        }

        /// <summary>Executes one console line; returns the seconds to wait before the next one.</summary>
        public static float Execute(string line)
        {
            s_waitRequest = 0;
            List<string> tokens = Tokenize(line);
            if (tokens.Count == 0 || tokens[0].StartsWith("#")) return 0;
            Print("> " + line.Trim());
            Action<string[]> action;
            if (!Commands.TryGetValue(tokens[0], out action))
            {
                Print("unknown command '" + tokens[0] + "' (try help)");
                return 0;
            }
            try { action(tokens.GetRange(1, tokens.Count - 1).ToArray()); }
            catch (Exception e) { Print(tokens[0] + ": " + (e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e)); }
            return s_waitRequest;
        }

        static bool IsBlank(string line)
        {
            string t = line.Trim();
            return t.Length == 0 || t[0] == '#';
        }

        static List<string> Tokenize(string line)
        {
            List<string> r = new List<string>();
            StringBuilder cur = null;
            bool quoted = false;
            foreach (char ch in line ?? "")
            {
                if (ch == '"') { quoted = !quoted; if (cur == null) cur = new StringBuilder(); continue; }
                if (!quoted && char.IsWhiteSpace(ch))
                {
                    if (cur != null) { r.Add(cur.ToString()); cur = null; }
                    continue;
                }
                if (cur == null) cur = new StringBuilder();
                cur.Append(ch);
            }
            if (cur != null) r.Add(cur.ToString());
            return r;
        }

        // ---- paths

        static List<GameObject> Roots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in s_objects)
                if (!go.m_destroyed && go.m_transform.m_parent == null) r.Add(go);
            return r;
        }

        public static string PathOf(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            for (Transform t = go.m_transform.m_parent; t != null; t = t.m_parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }

        /// <summary>Resolves "Root/Child/..." from a live root, or a unique object name / path suffix
        /// (among several, the single active one wins). Prints why when nothing fits.</summary>
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) { Print("no path given"); return null; }
            path = path.Trim('/');
            List<GameObject> exact = new List<GameObject>(), suffix = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed) continue;
                string p = PathOf(go);
                if (p == path) exact.Add(go);
                else if (p.EndsWith("/" + path)) suffix.Add(go);
            }
            List<GameObject> candidates = exact.Count > 0 ? exact : suffix;
            if (candidates.Count == 1) return candidates[0];
            if (candidates.Count == 0) { Print("no object at '" + path + "'"); return null; }
            List<GameObject> active = candidates.FindAll(g => g.activeInHierarchy);
            if (active.Count == 1) return active[0];
            Print("'" + path + "' is ambiguous: " + string.Join(", ", candidates.ConvertAll(PathOf).ToArray()));
            return null;
        }

        // ---- screen and tree

        static void PrintScreen()
        {
            Print("-- screen: scene " + Application.loadedLevelName + ", frame " + Time.frameCount + " --");
            foreach (GameObject root in Roots()) PrintScreen(root);
        }

        static void PrintScreen(GameObject go)
        {
            if (!go.m_activeSelf) return;
            List<string> descs = new List<string>();
            foreach (Component c in go.m_components)
            {
                if (c.m_destroyed) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_enabled) continue;
                string d;
                try { d = c.DescribeOnScreen(); }
                catch (Exception e) { d = "<" + e.GetType().Name + ">"; }
                if (!string.IsNullOrEmpty(d)) descs.Add(d);
            }
            if (descs.Count > 0) Print(PathOf(go) + ": " + string.Join(" | ", descs.ToArray()));
            foreach (Transform ch in go.m_transform.m_children.ToArray()) PrintScreen(ch.m_gameObject);
        }

        static void PrintTree(string path)
        {
            if (path == null) { foreach (GameObject r in Roots()) PrintTree(r, 0); return; }
            GameObject go = FindPath(path);
            if (go != null) PrintTree(go, 0);
        }

        static void PrintTree(GameObject go, int depth)
        {
            List<string> comps = new List<string>();
            foreach (Component c in go.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Behaviour b = c as Behaviour;
                comps.Add(c.GetType().Name + (b != null && !b.m_enabled ? "(off)" : ""));
            }
            Print(new string(' ', depth * 2) + go.name + (comps.Count > 0 ? " [" + string.Join(", ", comps.ToArray()) + "]" : "")
                + (go.m_activeSelf ? "" : " (inactive)") + (go.m_dontDestroyOnLoad ? " (kept)" : ""));
            foreach (Transform ch in go.m_transform.m_children) PrintTree(ch.m_gameObject, depth + 1);
        }

        // ---- input commands

        /// <summary>NGUI-style click on an object: OnPress(true), OnPress(false), OnClick, with TouchID set.</summary>
        public static void Click(GameObject go, int touchId)
        {
            TouchID = touchId;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            if (go.m_destroyed) return;
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go.m_destroyed) return;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        static void ClickCommand(string[] a, int touchId)
        {
            GameObject go = FindPath(string.Join(" ", a));
            if (go == null) return;
            if (!go.activeInHierarchy) { Print("click: " + PathOf(go) + " is inactive"); return; }
            Collider col = go.GetComponent<Collider>();
            if (col != null && !col.enabled) { Print("click: " + PathOf(go) + " is not clickable (collider disabled)"); return; }
            Click(go, touchId);
        }

        static void TapCommand(string[] a)
        {
            float x = float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture);
            float y = float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture);
            Vector3 p = new Vector3(x, y, 0f);
            Input.s_mousePosition = p;
            LastTouchPosition = new Vector2(x, y);
            GameObject target = null;
            Camera cam = Camera.main;
            if (cam != null)
            {
                RaycastHit hit;
                // The default UIEventMask, ~(1 << 2), equals Unity's Physics.DefaultRaycastLayers,
                // which leaves out the built-in Ignore Raycast layer.
                if (Physics.Raycast(cam.ScreenPointToRay(p), out hit, float.PositiveInfinity, UIEventMask) && hit.collider != null)
                    target = hit.collider.gameObject;
            }
            if (target == null) target = FallThrough;
            if (target == null) { Print("tap: nothing there"); return; }
            Print("tap: " + PathOf(target));
            Click(target, -1);
        }

        static void TypeCommand(string[] a)
        {
            if (a.Length < 1) { Print("type <path> <text...>"); return; }
            GameObject go = FindPath(a[0]);
            if (go == null) return;
            string text = string.Join(" ", a, 1, a.Length - 1);
            const System.Reflection.BindingFlags kAll = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            foreach (Component c in go.m_components)
            {
                System.Reflection.PropertyInfo p = c.GetType().GetProperty("text", kAll);
                if (p != null && p.PropertyType == typeof(string) && p.CanWrite) { p.SetValue(c, text, null); return; }
                System.Reflection.FieldInfo f = c.GetType().GetField("text", kAll);
                if (f != null && f.FieldType == typeof(string)) { f.SetValue(c, text); return; }
            }
            Print("type: nothing on " + PathOf(go) + " has a text");
        }

        static void SetCommand(string[] a)
        {
            if (a.Length < 3 || a[1].IndexOf('.') < 0) { Print("set <path> <Component>.<member> <value>"); return; }
            GameObject go = FindPath(a[0]);
            if (go == null) return;
            int dot = a[1].LastIndexOf('.');
            string compName = a[1].Substring(0, dot), member = a[1].Substring(dot + 1);
            Component c = go.GetComponent(compName);
            if (c == null) { Print("set: no " + compName + " on " + PathOf(go)); return; }
            string value = string.Join(" ", a, 2, a.Length - 2);
            const System.Reflection.BindingFlags kAll = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.PropertyInfo p = t.GetProperty(member, kAll | System.Reflection.BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(c, ConvertArg(value, p.PropertyType), null); return; }
                System.Reflection.FieldInfo f = t.GetField(member, kAll | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, ConvertArg(value, f.FieldType)); return; }
            }
            Print("set: " + compName + " has no member " + member);
        }

        static object ConvertArg(string value, Type t)
        {
            if (value == "null" && !t.IsValueType) return null;
            return Coerce(value, t);
        }

        static void SendCommand(string[] a)
        {
            if (a.Length < 2) { Print("send <path> <method> [arg]"); return; }
            GameObject go = FindPath(a[0]);
            if (go == null) return;
            bool hasArg = a.Length > 2;
            string arg = hasArg ? string.Join(" ", a, 2, a.Length - 2) : null;
            if (!Send(go, a[1], arg, hasArg, SendMessageOptions.DontRequireReceiver, 0))
                Print("send: nothing on " + PathOf(go) + " receives " + a[1] + (go.activeInHierarchy ? "" : " (inactive)"));
        }

        // ---- quit

        internal static void Quit()
        {
            s_quit = true;
            if (!s_quitSent) { s_quitSent = true; SendApplicationQuit(); }
        }
    }
}
