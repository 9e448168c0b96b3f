// Stand-in for Unity's UnityEventBase (UnityEngine.Events): editor-wired ("persistent") listeners kept as serializable data, and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Int,
        Float
    }

    // One editor-wired call: target, method (or property setter) name and an optional fixed argument.
    // Plain serializable data, so Instantiate copies it and remaps the target into the copied hierarchy.
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal UnityEngine.Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls;

        // The event's own argument types (none for UnityEvent, T0.. for UnityEvent<T0..>).
        internal abstract Type[] ArgumentTypes { get; }

        private List<PersistentCall> Persistent
        {
            get
            {
                if (m_PersistentCalls == null)
                {
                    m_PersistentCalls = new List<PersistentCall>();
                }
                return m_PersistentCalls;
            }
        }

        internal void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        internal List<Delegate> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<Delegate>();
                }
                return m_Calls;
            }
        }

        // Stand-in only: wires a listener as the editor would. The method (public or private, or a property
        // setter by its name or set_name) is found on the target's type. On an event with arguments, a method
        // taking exactly the event's argument types gets them ("dynamic"); otherwise a parameterless one is called.
        public void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            PersistentListenerMode mode = FindMethod(target, methodName, ArgumentTypes) != null ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
            Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Mode = mode });
        }

        // Stand-in only: wires a listener with a fixed argument, as the editor's argument field would.
        public void AddPersistentListener(UnityEngine.Object target, string methodName, int argument)
        {
            Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Mode = PersistentListenerMode.Int, m_IntArgument = argument });
        }

        public void AddPersistentListener(UnityEngine.Object target, string methodName, float argument)
        {
            Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Mode = PersistentListenerMode.Float, m_FloatArgument = argument });
        }

        private void Add(PersistentCall call)
        {
            if (ReferenceEquals(call.m_Target, null))
            {
                throw new ArgumentNullException("target");
            }
            if (Resolve(call) == null)
            {
                throw new ArgumentException("No method " + call.m_MethodName + " for a " + call.m_Mode + " listener on " + call.m_Target.GetType().Name);
            }
            Persistent.Add(call);
        }

        internal Delegate[] RuntimeSnapshot()
        {
            return m_Calls == null || m_Calls.Count == 0 ? Array.Empty<Delegate>() : m_Calls.ToArray();
        }

        // A runtime listener whose target is a destroyed Object is skipped, as in Unity.
        internal static bool AllowInvoke(Delegate d)
        {
            UnityEngine.Object obj = d.Target as UnityEngine.Object;
            return ReferenceEquals(obj, null) || obj != null;
        }

        // Calls the persistent listeners in order; a destroyed target is skipped (a disabled Behaviour is still called).
        internal void InvokePersistent(object[] args)
        {
            if (m_PersistentCalls == null || m_PersistentCalls.Count == 0)
            {
                return;
            }
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call == null || call.m_Target == null)
                {
                    continue;
                }
                MethodInfo method = Resolve(call);
                if (method == null)
                {
                    continue;
                }
                object[] callArgs;
                switch (call.m_Mode)
                {
                    case PersistentListenerMode.EventDefined: callArgs = args; break;
                    case PersistentListenerMode.Void: callArgs = null; break;
                    case PersistentListenerMode.Int: callArgs = new object[] { call.m_IntArgument }; break;
                    default: callArgs = new object[] { call.m_FloatArgument }; break;
                }
                try
                {
                    method.Invoke(call.m_Target, callArgs);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }

        private MethodInfo Resolve(PersistentCall call)
        {
            Type[] types;
            switch (call.m_Mode)
            {
                case PersistentListenerMode.EventDefined: types = ArgumentTypes; break;
                case PersistentListenerMode.Void: types = Type.EmptyTypes; break;
                case PersistentListenerMode.Int: types = new[] { typeof(int) }; break;
                default: types = new[] { typeof(float) }; break;
            }
            return FindMethod(call.m_Target, call.m_MethodName, types);
        }

        // Searches the target's type and its bases for an instance method (public or private) of that name, or
        // the setter of a property of that name, whose parameters are exactly `types`.
        private static MethodInfo FindMethod(UnityEngine.Object target, string name, Type[] types)
        {
            if (ReferenceEquals(target, null) || string.IsNullOrEmpty(name))
            {
                return null;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name && m.Name != "set_" + name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != types.Length)
                    {
                        continue;
                    }
                    bool same = true;
                    for (int i = 0; i < ps.Length; i++)
                    {
                        same &= ps[i].ParameterType == types[i];
                    }
                    if (same)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
