// Stand-in for Unity's Object (UnityEngine): names, ids, Instantiate, Destroy, finding, and Unity's null semantics.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only None and HideInHierarchy exist here; Unity's enum also has HideInInspector, DontSave,
    /// HideAndDontSave and other flags.
    /// </summary>
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        /// <summary>
        /// Ids count up from 1 for every object made, whereas Unity gives objects created at
        /// runtime negative ids.
        /// </summary>
        static int nextInstanceId;

        [NonSerialized] internal string m_Name;
        [NonSerialized] internal int m_InstanceId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] HideFlags m_HideFlags;

        public Object()
        {
            m_InstanceId = NewId();
            m_Name = "";
        }

        internal static int NewId() { return ++nextInstanceId; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        public int GetInstanceID() { return m_InstanceId; }

        public override int GetHashCode() { return m_InstanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, false, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in Engine.FindObjects(type, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
    }
}
