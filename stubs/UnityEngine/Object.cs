// Stand-in for UnityEngine's Object: base of all engine objects; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal readonly int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.m_Name : m_Name;
            set { if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value; else m_Name = value; }
        }
        internal string m_NameRaw { get => m_Name; set => m_Name = value; }

        public int GetInstanceID() => m_InstanceID;
        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        static bool Same(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
            if (xNull && yNull) return true;
            if (yNull) return x.m_Destroyed;
            if (xNull) return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator ==(Object x, Object y) => Same(x, y);
        public static bool operator !=(Object x, Object y) => !Same(x, y);
        public static implicit operator bool(Object exists) => !Same(exists, null);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyImmediate(obj);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here and the object is destroyed either way,
        /// unlike Unity, which refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        public static Object Instantiate(Object original) => Prefabs.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Prefabs.Instantiate(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Prefabs.Instantiate(original, parent, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Prefabs.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Prefabs.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Prefabs.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Prefabs.Instantiate(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Prefabs.Instantiate(original, parent, false, null, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Engine.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>(Engine.FindAll(type));
            var arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Object[])arr;
        }
    }
}
