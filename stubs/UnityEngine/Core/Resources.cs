// Stand-in for Unity's Resources and TextAsset (UnityEngine): registered builders, files under Resources/, placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] internal byte[] m_Bytes = new byte[0];

        public TextAsset() { }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string NormalizePath(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim().Trim('/');
        }

        internal static void ForgetCached(string path) { cache.Remove(path); }

        internal static void ClearCache()
        {
            foreach (Object o in cache.Values)
            {
                if ((object)o != null) o.m_Destroyed = true;
            }
            cache.Clear();
        }

        static Object Built(string path)
        {
            Object o;
            if (cache.TryGetValue(path, out o) && o != null) return o;
            Func<Object> make;
            if (!factories.TryGetValue(path, out make)) return null;
            Engine.assetDepth++;
            try { o = make(); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                o = null;
            }
            finally { Engine.assetDepth--; }
            cache[path] = o;
            return o;
        }

        static TextAsset FromFile(string path)
        {
            string key = "file:" + path;
            Object o;
            if (cache.TryGetValue(key, out o)) return o as TextAsset;
            string baseDir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(baseDir, path);
            // An exact file name, extension included, is found first; otherwise the first file
            // named after the path plus any extension that is not .meta or .cs is taken, while
            // Unity finds assets only by the path without its extension.
            if (!File.Exists(file))
            {
                file = null;
                string dir = Path.GetDirectoryName(Path.Combine(baseDir, path));
                if (Directory.Exists(dir))
                {
                    foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    {
                        if (!f.EndsWith(".meta") && !f.EndsWith(".cs")) { file = f; break; }
                    }
                }
            }
            TextAsset asset = null;
            if (file != null)
            {
                asset = new TextAsset();
                asset.m_Bytes = File.ReadAllBytes(file);
                asset.m_Name = Path.GetFileNameWithoutExtension(path);
            }
            cache[key] = asset;
            return asset;
        }

        static Object Fit(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = NormalizePath(path);
            Type type = systemTypeInstance ?? typeof(Object);
            if (factories.ContainsKey(path)) return Fit(Built(path), type);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset t = FromFile(path);
                if (t != null) return t;
            }
            // Object, GameObject, Component and abstract types give null here, as in Unity for a
            // missing asset; any other concrete type falls through to a placeholder, where Unity
            // would give null.
            if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            // art the project has no file for: a blank placeholder of the asked type, named after the path
            string key = "blank:" + type.FullName + ":" + path;
            Object o;
            if (cache.TryGetValue(key, out o)) return o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (Exception) { o = null; }
            if (o != null)
            {
                int slash = path.LastIndexOf('/');
                o.m_Name = slash < 0 ? path : path.Substring(slash + 1);
            }
            cache[key] = o;
            return o;
        }
    }
}
