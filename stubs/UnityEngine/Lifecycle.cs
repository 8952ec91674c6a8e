// Stand-in for the Unity engine (UnityEngine): the engine's inner workings — object registry, the lifecycle
// messages delivered by reflection (cached per type), activation, destruction, SendMessage, coroutines,
// Instantiate's deep copy and the serialized-field fill. Part of the static class Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>();
        static readonly List<Component> s_updatables = new List<Component>();
        static readonly List<Component> s_startQueue = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int s_assetDepth;
        static List<Component> s_buildNew;                       // non-null while a Build runs
        static readonly Dictionary<Component, int> s_fillDepth = new Dictionary<Component, int>();
        static bool s_dirty;

        /// <summary>When true, exceptions thrown by game callbacks propagate instead of being logged (tests).</summary>
        public static bool RethrowExceptions;

        // ---------------------------------------------------------------- reflection cache

        const int kAwake = 0, kOnEnable = 1, kStart = 2, kFixedUpdate = 3, kUpdate = 4, kLateUpdate = 5,
                  kOnDisable = 6, kOnDestroy = 7, kOnApplicationQuit = 8;
        static readonly string[] s_msgNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };

        sealed class TypeInfo
        {
            public readonly MethodInfo[] msgs = new MethodInfo[9];
            public bool updates;
            public readonly Dictionary<string, MethodInfo[]> named = new Dictionary<string, MethodInfo[]>();
        }

        static readonly Dictionary<Type, TypeInfo> s_types = new Dictionary<Type, TypeInfo>();
        static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Assembly, bool> s_stubAsm = new Dictionary<Assembly, bool>();
        const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static TypeInfo Info(Type t)
        {
            TypeInfo info;
            lock (s_types)
            {
                if (s_types.TryGetValue(t, out info)) return info;
                info = new TypeInfo();
                for (int i = 0; i < s_msgNames.Length; i++)
                {
                    MethodInfo[] ms = Methods(t, info, s_msgNames[i]);
                    foreach (MethodInfo m in ms)
                        if (m.GetParameters().Length == 0) { info.msgs[i] = m; break; }
                }
                info.updates = info.msgs[kFixedUpdate] != null || info.msgs[kUpdate] != null || info.msgs[kLateUpdate] != null;
                s_types[t] = info;
                return info;
            }
        }

        /// <summary>Instance methods of that name with at most one parameter, most derived first.</summary>
        static MethodInfo[] Methods(Type type, TypeInfo info, string name)
        {
            MethodInfo[] r;
            if (info.named.TryGetValue(name, out r)) return r;
            List<MethodInfo> l = new List<MethodInfo>();
            bool have0 = false, have1 = false;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(kDeclared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && !have0) { have0 = true; l.Add(m); }
                    else if (n == 1 && !have1) { have1 = true; l.Add(m); }
                }
            }
            r = l.ToArray();
            info.named[name] = r;
            return r;
        }

        static MethodInfo[] MethodsNamed(Type type, string name)
        {
            TypeInfo info = Info(type);
            lock (s_types) return Methods(type, info, name);
        }

        /// <summary>Whether a type is one of the stand-ins (engine, NGUI, plug-ins).</summary>
        public static bool IsStub(Type t)
        {
            Assembly a = t.Assembly;
            bool r;
            lock (s_stubAsm)
            {
                if (!s_stubAsm.TryGetValue(a, out r))
                {
                    string n = a.GetName().Name;
                    r = n == "UnityEngine" || n == "NGUI" || n == "Plugins";
                    s_stubAsm[a] = r;
                }
            }
            return r;
        }

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        static object Invoke(Component c, MethodInfo mi, object[] args)
        {
            object r = null;
            try
            {
                r = mi.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity has no such switch: it always logs an exception from a script callback and
                // goes on, which is what happens below when RethrowExceptions is false.
                Exception inner = e.InnerException ?? e;
                if (RethrowExceptions) throw new Exception(inner.GetType().Name + " in " + c.GetType().Name + "." + mi.Name + ": " + inner.Message, inner);
                Debug.LogException(inner);
                return null;
            }
            IEnumerator routine = r as IEnumerator;
            // Info keeps the first parameterless method of a message name whatever its return
            // type, so an Update or LateUpdate that returns an IEnumerator is started as a
            // coroutine here on every call. Unity instead refuses Update, LateUpdate and
            // FixedUpdate as coroutines and reports a script error.
            if (routine != null && c is MonoBehaviour && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
                StartCoroutine((MonoBehaviour)c, routine, mi.Name);
            return r;
        }

        static void Call(Component c, int msg)
        {
            MethodInfo mi = Info(c.GetType()).msgs[msg];
            if (mi != null) Invoke(c, mi, null);
        }

        // ---------------------------------------------------------------- components and activation

        internal static Component Attach(GameObject go, Type type)
        {
            Component c;
            Component.s_pendingOwner = go;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_pendingOwner = null; }
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (!go.m_isAsset)
            {
                s_components.Add(c);
                if (Info(type).updates) s_updatables.Add(c);
            }
            if (s_buildNew != null) { c.m_pendingBuild = true; s_buildNew.Add(c); }
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (ReferenceEquals(go, null) || go.m_destroyed) throw new MissingReferenceException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + (type == null ? "null" : type.Name) + " to " + go.name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req);
            Component c = Attach(go, type);
            if (s_buildNew == null)
            {
                Fill(c, false, 0);
                UpdateLive(c);
            }
            return c;
        }

        /// <summary>Brings a component's lifecycle in line with its state: Awake on first activation,
        /// OnEnable/OnDisable on changes of active-and-enabled, Start queued, coroutines stopped on deactivation.</summary>
        internal static void UpdateLive(Component c)
        {
            GameObject go = c.m_gameObject;
            if (go == null || go.m_isAsset) return;
            bool active = IsActive(c);
            if (active && !c.m_awoken)
            {
                if (c.m_pendingBuild) return;
                c.m_awoken = true;
                Call(c, kAwake);
                active = IsActive(c);
            }
            Behaviour b = c as Behaviour;
            bool want = active && c.m_awoken && (b == null || b.m_enabled);
            if (!active && s_coroutines.Count > 0 && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null, null);
            if (want == c.m_live) return;
            c.m_live = want;
            if (want)
            {
                if (!c.m_started && !c.m_startQueued)
                {
                    if (Info(c.GetType()).msgs[kStart] == null) c.m_started = true;
                    else { c.m_startQueued = true; s_startQueue.Add(c); }
                }
                Call(c, kOnEnable);
            }
            else Call(c, kOnDisable);
        }

        static bool IsActive(Component c)
        {
            GameObject go = c.m_gameObject;
            return !c.m_destroyed && !c.m_dying && !go.m_destroyed && !go.m_dying && go.activeInHierarchy;
        }

        /// <summary>After go's activeInHierarchy changed: updates every component below it whose own chain follows.</summary>
        internal static void PropagateActive(GameObject go, bool isRoot)
        {
            if (go.m_isAsset || (!isRoot && !go.m_activeSelf)) return;
            foreach (Component c in go.m_components.ToArray()) if (!c.m_destroyed) UpdateLive(c);
            foreach (Transform ch in go.m_transform.m_children.ToArray()) PropagateActive(ch.m_gameObject, false);
        }

        static void ProcessStarts()
        {
            int i = 0;
            try
            {
                for (; i < s_startQueue.Count; i++)
                {
                    Component c = s_startQueue[i];
                    c.m_startQueued = false;
                    if (c.m_destroyed || c.m_started || !c.m_live) continue;
                    c.m_started = true;
                    Call(c, kStart);
                }
            }
            finally { s_startQueue.RemoveRange(0, Math.Min(i + 1, s_startQueue.Count)); }
        }

        static void CallAll(int msg)
        {
            Component[] snap = s_updatables.ToArray();
            foreach (Component c in snap)
            {
                if (!c.m_live || !c.m_started || c.m_destroyed || c.m_dying) continue;
                MethodInfo mi = Info(c.GetType()).msgs[msg];
                if (mi != null) Invoke(c, mi, null);
            }
        }

        static void SendApplicationQuit()
        {
            foreach (Component c in s_components.ToArray())
                if (!c.m_destroyed && c.m_awoken) Call(c, kOnApplicationQuit);
        }

        // ---------------------------------------------------------------- destruction

        internal static void QueueDestroy(Object obj, float when)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 8 && s_destroyQueue.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                float now = Time.time;
                s_destroyQueue.RemoveAll(kv => { if (kv.Value <= now) { due.Add(kv.Key); return true; } return false; });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed || obj.m_dying) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c == null) { obj.m_destroyed = true; return; }
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead."); return; }
            c.m_dying = true;
            UpdateLive(c);
            if (c.m_awoken) Call(c, kOnDestroy);
            if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
            c.m_destroyed = true;
            s_dirty = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree) g.m_dying = true;
            foreach (GameObject g in tree)
                foreach (Component c in g.m_components.ToArray()) UpdateLive(c);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_awoken && !c.m_destroyed) { c.m_dying = true; Call(c, kOnDestroy); }
            Transform p = go.m_transform.m_parent;
            if (p != null) p.m_children.Remove(go.m_transform);
            go.m_transform.m_parent = null;
            foreach (GameObject g in tree)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
            }
            if (ReferenceEquals(FallThrough, go)) FallThrough = null;
            s_dirty = true;
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform ch in go.m_transform.m_children) CollectTree(ch.m_gameObject, into);
        }

        static void Compact()
        {
            if (!s_dirty) return;
            s_dirty = false;
            s_objects.RemoveAll(o => o.m_destroyed);
            s_components.RemoveAll(c => c.m_destroyed);
            s_updatables.RemoveAll(c => c.m_destroyed);
            if (s_fillDepth.Count > 0 && s_buildNew == null) s_fillDepth.Clear();
        }

        // ---------------------------------------------------------------- SendMessage

        /// <summary>dir 0 = the object, 1 = it and its children (Broadcast), -1 = it and its parents (Upwards).</summary>
        internal static bool Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, int dir)
        {
            bool received = false;
            if (!go.m_destroyed)
            {
                if (dir >= 0) received = SendTree(go, name, arg, hasArg, dir == 1);
                else
                    for (Transform t = go.m_transform; t != null; t = t.m_parent)
                        received |= SendTree(t.m_gameObject, name, arg, hasArg, false);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
            return received;
        }

        static bool SendTree(GameObject go, string name, object arg, bool hasArg, bool children)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
                if (!c.m_destroyed) received |= Deliver(c, name, arg, hasArg);
            if (children)
                foreach (Transform ch in go.m_transform.m_children.ToArray())
                    received |= SendTree(ch.m_gameObject, name, arg, hasArg, true);
            return received;
        }

        static bool Deliver(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = MethodsNamed(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            if (hasArg)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
                }
            if (pick == null)
                foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { pick = m; break; }
            if (pick == null) pick = ms[0];
            ParameterInfo[] pars = pick.GetParameters();
            // Unity's SendMessage hands the argument over as it is. Here Coerce converts it to the
            // parameter type, parsing strings into enums and vectors, and passes the type's
            // default value when the conversion fails.
            Invoke(c, pick, pars.Length == 0 ? null : new[] { Coerce(arg, pars[0].ParameterType) });
            return true;
        }

        /// <summary>Converts a value (a console string, say) to a parameter/member type; default when impossible.</summary>
        internal static object Coerce(object v, Type t)
        {
            if (v != null && t.IsInstanceOfType(v)) return v;
            if (v != null)
            {
                try
                {
                    string s = v as string;
                    if (s != null && t.IsEnum) return Enum.Parse(t, s, true);
                    if (s != null && t == typeof(Vector3))
                    {
                        string[] p = s.Split(',');
                        return new Vector3(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture),
                            p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 0f,
                            p.Length > 2 ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : 0f);
                    }
                    if (s != null && t == typeof(Vector2))
                    {
                        string[] p = s.Split(',');
                        return new Vector2(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture),
                            p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 0f);
                    }
                    if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
                        return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception) { }
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_destroyed || owner.m_dying || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            co.m_methodName = methodName;
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static IEnumerator InvokeForCoroutine(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo[] ms = MethodsNamed(mb.GetType(), methodName);
            MethodInfo pick = null;
            foreach (MethodInfo m in ms)
                if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && (pick == null || m.GetParameters().Length == (value != null ? 1 : 0))) pick = m;
            if (pick == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            ParameterInfo[] ps = pick.GetParameters();
            try
            {
                return (IEnumerator)pick.Invoke(mb, ps.Length == 0 ? null : new[] { Coerce(value, ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                if (RethrowExceptions) throw;
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void Advance(Coroutine co)
        {
            object y;
            try
            {
                if (!co.m_routine.MoveNext()) { co.m_done = true; return; }
                y = co.m_routine.Current;
            }
            catch (Exception e)
            {
                co.m_done = true;
                if (RethrowExceptions) throw;
                Debug.LogException(e);
                return;
            }
            co.m_waitFrame = Time.frameCount;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) y = StartCoroutine(co.m_owner, nested, null);
            co.m_wait = y;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co.m_waitUntil = Time.time + w.m_seconds;
        }

        /// <summary>phase 0 = after FixedUpdate, 1 = after Update, 2 = end of frame.</summary>
        static bool Ready(Coroutine co, int phase)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame) return phase == 2;
            if (w is WaitForFixedUpdate) return phase == 0;
            if (phase != 1 || Time.frameCount <= co.m_waitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_waitUntil;
            if (w is AsyncOperation) return ((AsyncOperation)w).m_isDone;
            if (w is Coroutine) return ((Coroutine)w).m_done;
            return true;
        }

        static void RunCoroutines(int phase)
        {
            if (s_coroutines.Count == 0) return;
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || co.m_owner.m_dying) { co.m_done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (co.m_owner != owner && !ReferenceEquals(co.m_owner, owner)) continue;
                if (methodName != null && co.m_methodName != methodName) continue;
                if (routine != null && co.m_routine != routine) continue;
                co.m_done = true;
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).m_gameObject;
            if (src == null) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> created = new List<Component>();
            GameObject copy = CloneTree(src, null, map, created);
            copy.name = src.name + "(Clone)";
            Transform t = copy.m_transform;
            t.m_localPosition = place ? pos : src.m_transform.position;
            t.m_localRotation = place ? rot : src.m_transform.rotation;
            t.m_localScale = src.m_transform.m_localScale;
            foreach (Component c in created)
            {
                if (!(c is Transform)) CopyFields(c.m_source, c, map);
                c.m_filled = true;
            }
            if (s_buildNew == null && !copy.m_isAsset)
                foreach (Component c in created) if (!c.m_destroyed) UpdateLive(c);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject g = new GameObject(src.name);
            g.m_activeSelf = src.m_activeSelf;
            g.layer = src.layer;
            g.tag = src.tag;
            map[src] = g;
            map[src.m_transform] = g.m_transform;
            created.Add(g.m_transform);
            Transform t = g.m_transform;
            if (parent != null)
            {
                t.m_parent = parent.m_transform;
                parent.m_transform.m_children.Add(t);
            }
            t.m_localPosition = src.m_transform.m_localPosition;
            t.m_localRotation = src.m_transform.m_localRotation;
            t.m_localScale = src.m_transform.m_localScale;
            foreach (Component c in src.m_components.ToArray())
            {
                if (c.m_destroyed || c is Transform) continue;
                Component n = Attach(g, c.GetType());
                n.m_source = c;
                Behaviour sb = c as Behaviour;
                if (sb != null) ((Behaviour)n).m_enabled = sb.m_enabled;
                map[c] = n;
                created.Add(n);
            }
            foreach (Transform ch in src.m_transform.m_children.ToArray())
                if (!ch.m_destroyed) CloneTree(ch.m_gameObject, g, map, created);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in CopyableFields(t))
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
            Component c = dst as Component;
            if (c != null) c.m_source = null;
        }

        /// <summary>Fields Instantiate copies: the serialized ones for game types, every non-delegate,
        /// non-[NonSerialized] instance field for stand-in types (their state is the engine's).</summary>
        static FieldInfo[] CopyableFields(Type t)
        {
            FieldInfo[] r;
            lock (s_copyFields)
            {
                if (s_copyFields.TryGetValue(t, out r)) return r;
                List<FieldInfo> l = new List<FieldInfo>();
                bool stub = IsStub(t);
                foreach (FieldInfo f in t.GetFields(kDeclared))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (stub ? !f.IsInitOnly : IsSerializedField(f)) l.Add(f);
                }
                r = l.ToArray();
                s_copyFields[t] = r;
                return r;
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object r;
                return map.TryGetValue(o, out r) ? r : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7) return null;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CloneValue(e, map, depth + 1));
                return n;
            }
            if (IsUserSerializable(t))
            {
                object n = NewInstance(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in CopyableFields(b))
                        f.SetValue(n, CloneValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        static object NewInstance(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return FormatterServices.GetUninitializedObject(t);
        }

        // ---------------------------------------------------------------- serialization rules and the fill

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsValueType && IsStub(t)) return true;
            return IsUserSerializable(t);
        }

        static bool IsUserSerializable(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPrimitive || IsStub(t)) return false;
            if ((t.Attributes & TypeAttributes.Serializable) == 0 || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        const int kFillDepth = 3;

        /// <summary>Fills a game MonoBehaviour's empty serialized fields; at build time also the null
        /// GameObject/Component fields that the scene wires (Engine.SceneWires), with new children, up to kFillDepth levels.</summary>
        static void Fill(Component c, bool buildTime, int depth)
        {
            if (c.m_filled) return;
            c.m_filled = true;
            if (!(c is MonoBehaviour) || IsStub(c.GetType())) return;
            for (Type t = c.GetType(); t != null && !IsCore(t) && !IsStub(t); t = t.BaseType)
            {
                foreach (FieldInfo f in CopyableFields(t))
                {
                    object v = f.GetValue(c);
                    if (v == null)
                    {
                        object n = NewEmpty(f.FieldType, 0);
                        // Unity leaves an unassigned GameObject or Component field empty. At build
                        // time this stub instead creates a child GameObject named after the field,
                        // provided SceneWires accepts the field type and depth is still below
                        // kFillDepth.
                        if (n == null && buildTime && depth < kFillDepth && SceneWires(c, f.FieldType)) n = NewChild(c, f.Name, f.FieldType, depth + 1);
                        if (n != null) f.SetValue(c, n);
                    }
                    else FillExisting(v, 0);
                }
            }
        }

        static object NewEmpty(Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (IsUserSerializable(ft) && depth < kFillDepth)
            {
                object n = NewInstance(ft);
                FillRow(n, depth + 1);
                return n;
            }
            return null;
        }

        static void FillRow(object row, int depth)
        {
            for (Type t = row.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in CopyableFields(t))
                {
                    object v = f.GetValue(row);
                    if (v == null) { object n = NewEmpty(f.FieldType, depth); if (n != null) f.SetValue(row, n); }
                    else FillExisting(v, depth);
                }
        }

        static void FillExisting(object v, int depth)
        {
            if (depth >= kFillDepth || v is string || v is Object) return;
            Type t = v.GetType();
            IList list = v as IList;
            if (list != null && (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if (!IsUserSerializable(et)) return;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null) list[i] = NewInstance(et);
                    FillRow(list[i], depth + 1);
                }
            }
            else if (IsUserSerializable(t)) FillRow(v, depth + 1);
        }

        static object NewChild(Component owner, string fieldName, Type ft, int depth)
        {
            bool isGo = ft == typeof(GameObject);
            bool isComp = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
            if (!isGo && !isComp) return null;
            GameObject g = new GameObject(fieldName);
            g.m_transform.SetParent(owner.transform, false);
            foreach (Component gc in g.m_components) s_fillDepth[gc] = depth;
            if (isGo) return g;
            if (typeof(Transform).IsAssignableFrom(ft)) return ft.IsInstanceOfType(g.m_transform) ? g.m_transform : null;
            Component comp = AddComponent(g, ft);
            foreach (Component gc in g.m_components) s_fillDepth[gc] = depth;
            // A game component made up for an empty field waits, inactive, until the game shows it:
            // the scene's own data for it is absent.
            if (!IsStub(ft)) g.SetActive(false);
            return comp;
        }
    }
}
