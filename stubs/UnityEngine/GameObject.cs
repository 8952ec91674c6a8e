// Stand-in for the Unity engine (UnityEngine): GameObject — components, hierarchical activation with
// OnEnable/OnDisable, component search, AddComponent, SendMessage/BroadcastMessage, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        string m_goName;

        /// <summary>
        /// layer is a plain field with no range check, while Unity's layer setter rejects values
        /// outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// tag is a plain field, so any string can be stored, and CompareTag only compares strings.
        /// Unity throws when an undefined tag is assigned and logs an error when CompareTag is
        /// given an undefined tag.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            m_goName = name ?? "";
            m_isAsset = Engine.s_assetDepth > 0;
            if (!m_isAsset) Engine.s_objects.Add(this);
            m_transform = (Transform)Engine.Attach(this, typeof(Transform));
            foreach (Type t in components) AddComponent(t);
        }

        internal override string GetNameCore() { return m_goName; }
        internal override void SetNameCore(string value) { m_goName = value ?? ""; }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        // ---- activation ----

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            if (before != activeInHierarchy) Engine.PropagateActive(this, true);
        }

        public bool CompareTag(string t) { return tag == t; }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                Component c = m_components[i];
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return ToArray<T>(Collect(typeof(T), false, true, false)); }

        public Component[] GetComponents(Type type) { return (Component[])ToArray(type, Collect(type, false, true, false)); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> l = Collect(type, true, includeInactive, true);
            return l.Count > 0 ? l[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(Collect(typeof(T), true, includeInactive, false)); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return (Component[])ToArray(type, Collect(type, true, includeInactive, false));
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                Component c = t.m_gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<Component> l = new List<Component>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_gameObject.m_components)
                    if (!c.m_destroyed && c is T) l.Add(c);
            }
            return ToArray<T>(l);
        }

        List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
        {
            List<Component> l = new List<Component>();
            CollectInto(this, type, children, includeInactive, firstOnly, l);
            return l;
        }

        static void CollectInto(GameObject go, Type type, bool children, bool includeInactive, bool firstOnly, List<Component> l)
        {
            if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    l.Add(c);
                    if (firstOnly) return;
                }
            }
            if (!children) return;
            foreach (Transform ch in go.m_transform.m_children)
            {
                CollectInto(ch.m_gameObject, type, true, includeInactive, firstOnly, l);
                if (firstOnly && l.Count > 0) return;
            }
        }

        static T[] ToArray<T>(List<Component> l)
        {
            T[] a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        static Array ToArray(Type type, List<Component> l)
        {
            if (!typeof(Component).IsAssignableFrom(type)) type = typeof(Component);
            Array a = Array.CreateInstance(type, l.Count);
            for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
            return a;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options, 0); }

        public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, object parameter) { Engine.Send(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 1); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, 1); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Send(this, methodName, parameter, true, options, 1); }

        public void SendMessageUpwards(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options, -1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options, -1); }

        // ---- lookup ----

        /// <summary>Finds an active live object by name, or by a path "A/B/C" ("/A/B" anchors A at a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.s_objects)
                    if (!go.m_destroyed && go.m_goName == name && go.activeInHierarchy) return go;
                return null;
            }
            bool anchored = name[0] == '/';
            string path = anchored ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || go.m_goName != first || !go.activeInHierarchy) continue;
                if (anchored && go.m_transform.m_parent != null) continue;
                Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// A tag that no active object carries gives null here, and an empty array in
        /// FindGameObjectsWithTag, even when the tag was never defined. Unity throws for a tag that
        /// is not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.s_objects)
                if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Engine.s_objects)
                if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}
