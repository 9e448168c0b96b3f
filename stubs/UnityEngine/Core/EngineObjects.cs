// Stand-in for Unity's object lifecycle (UnityEngine.StandIn): activation messages, destruction, Instantiate copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<GameObject> assets = new List<GameObject>();
        static List<GameObject> pending = new List<GameObject>();
        internal static int deferDepth;
        internal static int assetDepth;

        class DestroyEntry
        {
            public Object target;
            public double due;
        }

        static readonly List<DestroyEntry> destroyQueue = new List<DestroyEntry>();

        internal static void Track(GameObject go)
        {
            if (assetDepth > 0)
            {
                go.m_IsAsset = true;
                assets.Add(go);
            }
            else live.Add(go);
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in live)
            {
                if (go == t.gameObject) return i;
                if (!go.m_Destroyed && go.transform.m_Parent == null) i++;
            }
            return 0;
        }

        // ---- activation ----
        // Sends Awake/OnEnable/OnDisable as the object's (and, when recursive, its children's) state asks;
        // deferred while a scene is built or a copy is made.
        internal static void Refresh(GameObject go, bool recursive = true)
        {
            if ((object)go == null || go.m_IsAsset || go.m_Destroyed) return;
            if (deferDepth > 0)
            {
                pending.Add(go);
                return;
            }
            RefreshTree(go, recursive);
        }

        static void RefreshTree(GameObject go, bool recursive)
        {
            if (go.m_Destroyed || go.m_Destroying || go.m_IsAsset) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || c.m_GameObject != go) continue;
                if (go.activeInHierarchy)
                {
                    if (!c.m_Awoken)
                    {
                        c.m_Awoken = true;
                        Messages.Call(c, "Awake");
                        if (c.m_Destroyed || !go.activeInHierarchy) continue;
                    }
                    if (!c.m_OnEnableSent && c.EnabledFlag)
                    {
                        c.m_OnEnableSent = true;
                        Messages.Call(c, "OnEnable");
                    }
                    else if (c.m_OnEnableSent && !c.EnabledFlag)
                    {
                        c.m_OnEnableSent = false;
                        Messages.Call(c, "OnDisable");
                    }
                }
                else
                {
                    if (c.m_OnEnableSent)
                    {
                        c.m_OnEnableSent = false;
                        Messages.Call(c, "OnDisable");
                    }
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_CoroutineCount > 0) Coroutines.StopAll(mb);
                }
            }
            if (!recursive) return;
            foreach (Transform child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject, true);
        }

        internal static void FlushPending()
        {
            while (deferDepth == 0 && pending.Count > 0)
            {
                List<GameObject> list = pending;
                pending = new List<GameObject>();
                HashSet<GameObject> seen = new HashSet<GameObject>();
                foreach (GameObject go in list)
                {
                    if (go.m_Destroyed) continue;
                    GameObject root = go.transform.root.gameObject;
                    if (seen.Add(root)) RefreshTree(root, true);
                }
            }
        }

        // ---- components ----
        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        // Puts a RectTransform in place of the object's Transform (AddComponent<RectTransform>).
        internal static void SwapTransform(GameObject go, RectTransform rt)
        {
            Transform old = go.transform;
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Components[0] = rt;
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            DestroyEntry e = new DestroyEntry();
            e.target = obj;
            e.due = Time.s_Time + Math.Max(0f, delay);
            destroyQueue.Add(e);
        }

        static void ProcessDestroys()
        {
            if (destroyQueue.Count == 0) return;
            foreach (DestroyEntry e in destroyQueue.ToArray())
            {
                if (e.due > Time.s_Time + 1e-6) continue;
                destroyQueue.Remove(e);
                DestroyNow(e.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (c.m_OnEnableSent)
                {
                    c.m_OnEnableSent = false;
                    Messages.Call(c, "OnDisable");
                }
                if (c.m_Awoken) Messages.Call(c, "OnDestroy");
                c.m_Destroyed = true;
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            // Any other Object is only flagged as destroyed and gets no OnDisable or OnDestroy,
            // unlike Unity, which sends both to a ScriptableObject when it is destroyed.
            obj.m_Destroyed = true;
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Destroying) return;
            MarkDestroying(go);
            DestroyTree(go);
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            if (!go.m_IsAsset) live.Remove(go);
            else assets.Remove(go);
        }

        static void MarkDestroying(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroying(child.gameObject);
        }

        static void DestroyTree(GameObject go)
        {
            Component[] comps = go.m_Components.ToArray();
            foreach (Component c in comps)
            {
                if (c.m_OnEnableSent)
                {
                    c.m_OnEnableSent = false;
                    Messages.Call(c, "OnDisable");
                }
            }
            foreach (Component c in comps)
            {
                if (c.m_Awoken && !c.m_Destroyed) Messages.Call(c, "OnDestroy");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (!child.gameObject.m_Destroyed) DestroyTree(child.gameObject);
                if (!go.m_IsAsset) live.Remove(child.gameObject);
                else assets.Remove(child.gameObject);
            }
            foreach (Component c in comps) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (go == null && c != null) go = c.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_KeepOnLoad = true;
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in live.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null) return CloneObject(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            try
            {
                GameObject copy = CopyTree(srcGo, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) Serializer.CopyFields(pair.Key, pair.Value, map, 0);
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Value is MonoBehaviour) Serializer.FillNulls(pair.Value);
                }
                copy.m_Name = srcGo.m_Name + "(Clone)";
                Transform src = srcGo.transform, dst = copy.transform;
                if (place)
                {
                    if (parent != null) Attach(dst, parent);
                    dst.position = position;
                    dst.rotation = rotation;
                }
                else if (parent != null)
                {
                    if (worldPositionStays)
                    {
                        dst.m_LocalPosition = src.position;
                        dst.m_LocalRotation = src.rotation;
                        dst.SetParent(parent, true);
                    }
                    else Attach(dst, parent);
                }
                else
                {
                    dst.m_LocalPosition = src.position;
                    dst.m_LocalRotation = src.rotation;
                }
                pending.Add(copy);
            }
            finally { deferDepth--; }
            FlushPending();
            return map[original];
        }

        static void Attach(Transform child, Transform parent)
        {
            child.m_Parent = parent;
            parent.m_Children.Add(child);
            child.Changed();
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_Name, src.transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            go.m_Tag = src.m_Tag;
            map[src] = go;
            map[src.transform] = go.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                if (sc.m_Destroyed) continue;
                Component dc = CreateComponent(sc.GetType(), go);
                if (dc != null) map[sc] = dc;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.m_Destroyed || child.gameObject.m_Destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                Attach(cc.transform, go.transform);
            }
            return go;
        }

        static Object CloneObject(Object original)
        {
            Object copy = (Object)Serializer.NewInstance(original.GetType());
            if (copy == null) return null;
            Serializer.CopyFields(original, copy, null, 0);
            copy.m_InstanceId = Object.NewId();
            copy.m_Name = original.name + "(Clone)";
            return copy;
        }
    }
}
