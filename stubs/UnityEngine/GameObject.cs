// Stand-in for UnityEngine's GameObject: components, activation, tags, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_Hidden, m_DontDestroy;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool hidden)
        {
            m_NameRaw = name;
            m_Hidden = hidden;
            m_Transform = (Transform)Engine.CreateComponent(this, typeof(Transform));
            if (!hidden) Engine.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is accepted here, and null becomes "Untagged". Unity rejects a tag that is
        /// not defined in its tag manager, both here and in the tag lookups below, which in this
        /// stub just find no match.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Hidden && ActiveChain;
        // Active ignoring the asset flag: a prefab asset's own view of its hierarchy.
        internal bool ActiveChain => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => Collect<T>(this, false, true, false).ToArray();
        public Component[] GetComponents(Type type) => ToArray(type, Collect<Component>(this, false, true, false));
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = Collect<T>(this, true, includeInactive, true);
            return l.Count > 0 ? l[0] : default;
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (var c in Collect<Component>(this, true, false, false)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(this, true, includeInactive, false).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => ToArray(type, Collect<Component>(this, true, includeInactive, false));
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.ActiveChain) continue;
                var c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        static List<T> Collect<T>(GameObject go, bool children, bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.ActiveChain) return;
                foreach (var c in g.m_Components)
                    if (c is T t) { list.Add(t); if (firstOnly) return; }
                if (!children) return;
                foreach (var ch in g.m_Transform.m_Children)
                {
                    if (firstOnly && list.Count > 0) return;
                    Walk(ch.m_GameObject);
                }
            }
            Walk(go);
            return list;
        }
        static Component[] ToArray(Type type, List<Component> all)
        {
            var found = all.FindAll(c => type.IsInstanceOfType(c));
            var arr = (Component[])Array.CreateInstance(type.IsInterface ? typeof(Component) : type, found.Count);
            for (int i = 0; i < found.Count; i++) arr[i] = found[i];
            return arr;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            // When no component has the method, nothing happens. Unity's default RequireReceiver
            // option logs an error in that case.
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is Behaviour)) continue;
                var m = value != null ? Engine.FindMethod(c.GetType(), methodName, 1) : null;
                if (m != null) Engine.Call(c, m, new[] { value });
                else if ((m = Engine.FindMethod(c.GetType(), methodName, 0)) != null) Engine.Call(c, m, null);
            }
        }

        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.m_NameRaw != parts[parts.Length - 1]) continue;
                var t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.m_Parent != null && t.m_Parent.m_GameObject.m_NameRaw == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!name.StartsWith("/") || t.m_Parent == null)) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
