// Stand-in for Unity's ScriptableObject (UnityEngine): a data object made with CreateInstance (Awake and OnEnable sent).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className);
                if (t != null) return CreateInstance(t);
            }
            return null;
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillNulls(o);
            foreach (string message in new string[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = Messages.Find(type, message, null, false);
                if (m != null) Messages.Invoke(o, m, null, false);
            }
            return o;
        }
    }
}
