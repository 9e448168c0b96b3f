// Stand-in for Unity's script messaging (UnityEngine.StandIn): messages by name, coroutines, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> candidates = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> noArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static Dictionary<string, V> PerType<V>(Dictionary<Type, Dictionary<string, V>> cache, Type type)
        {
            Dictionary<string, V> d;
            if (!cache.TryGetValue(type, out d))
            {
                d = new Dictionary<string, V>();
                cache[type] = d;
            }
            return d;
        }

        // Methods of that name, the most derived class first, private ones too.
        static MethodInfo[] Candidates(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName = PerType(candidates, type);
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        // The method a message with (hasArg) or without an argument calls: the one taking the argument's type,
        // else the parameterless one.
        internal static MethodInfo Find(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo[] all = Candidates(type, name);
            if (all.Length == 0) return null;
            if (hasArg)
            {
                foreach (MethodInfo m in all)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1) continue;
                    Type pt = ps[0].ParameterType;
                    if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) return m;
                }
            }
            foreach (MethodInfo m in all)
            {
                if (m.GetParameters().Length == 0) return m;
            }
            return null;
        }

        static MethodInfo FindNoArg(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName = PerType(noArg, type);
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                m = Find(type, name, null, false);
                byName[name] = m;
            }
            return m;
        }

        static readonly Dictionary<Type, Dictionary<string, Action<object>>> calls = new Dictionary<Type, Dictionary<string, Action<object>>>();
        static readonly MethodInfo wrap = typeof(Messages).GetMethod("Wrap", BindingFlags.Static | BindingFlags.NonPublic);

        static Action<object> Wrap<T>(MethodInfo m)
        {
            Action<T> d = (Action<T>)m.CreateDelegate(typeof(Action<T>));
            return o => d((T)o);
        }

        // A fast caller of the parameterless message, or null when the type has none.
        static Action<object> Caller(Type type, string name)
        {
            Dictionary<string, Action<object>> byName = PerType(calls, type);
            Action<object> call;
            if (byName.TryGetValue(name, out call)) return call;
            MethodInfo m = FindNoArg(type, name);
            // A message that returns IEnumerator goes through Invoke with startCoroutine set, so
            // it is started as a coroutine, as Unity does for Start. For Update, FixedUpdate and
            // LateUpdate, Unity refuses a coroutine, while here a new one is started on each call.
            if (m == null) call = null;
            else if (m.ReturnType == typeof(void) && !m.DeclaringType.IsValueType)
                call = (Action<object>)wrap.MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
            else call = o => Invoke(o, m, null, true);
            byName[name] = call;
            return call;
        }

        // The frame messages of a component's type, looked up once per component.
        internal static Action<object>[] FrameMessages(Component c)
        {
            Action<object>[] table = c.m_FrameMessages;
            if (table != null) return table;
            Type t = c.GetType();
            if (!frameTables.TryGetValue(t, out table))
            {
                table = new Action<object>[FrameMessageNames.Length];
                for (int i = 0; i < table.Length; i++) table[i] = Caller(t, FrameMessageNames[i]);
                frameTables[t] = table;
            }
            c.m_FrameMessages = table;
            return table;
        }

        internal static readonly string[] FrameMessageNames = { "Start", "FixedUpdate", "Update", "LateUpdate" };
        internal const int StartMessage = 0, FixedUpdateMessage = 1, UpdateMessage = 2, LateUpdateMessage = 3;
        static readonly Dictionary<Type, Action<object>[]> frameTables = new Dictionary<Type, Action<object>[]>();

        internal static void CallFrame(Component c, int message)
        {
            Action<object> call = FrameMessages(c)[message];
            if (call == null) return;
            try { call(c); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        // Calls a parameterless message (Awake, Update...) if the component has it; an exception is logged.
        internal static void Call(Component c, string name)
        {
            Action<object> call = Caller(c.GetType(), name);
            if (call == null) return;
            try { call(c); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void Invoke(object target, MethodInfo m, object[] args, bool startCoroutine)
        {
            try
            {
                object r = m.Invoke(m.IsStatic ? null : target, args);
                IEnumerator e = r as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (startCoroutine && e != null && mb != null) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        // SendMessage to every component of an active object; true if any had the method.
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                MethodInfo m = Find(c.GetType(), name, arg, arg != null);
                if (m == null && arg == null) m = Find(c.GetType(), name, null, true);
                if (m == null) continue;
                found = true;
                Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { arg }, true);
            }
            return found;
        }
    }

    internal static class Coroutines
    {
        internal const int PhaseUpdate = 0, PhaseEndOfFrame = 1, PhaseFixed = 2;

        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_Destroyed || owner.gameObject == null || owner.gameObject.m_IsAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            running.Add(co);
            owner.m_CoroutineCount++;
            Step(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Wait = null;
            co.m_Owner.m_CoroutineCount--;
        }

        // Runs the coroutine until its next yield.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    // a coroutine waiting for this one goes on in the same frame
                    foreach (Coroutine waiter in running.ToArray())
                    {
                        if (!waiter.m_Done && waiter.m_Wait == co) Step(waiter);
                    }
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.s_FrameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, int phase)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return phase == PhaseEndOfFrame;
            if (phase != PhaseUpdate) return false;
            if (w is WaitForSeconds) return Time.s_FrameCount > co.m_WaitFrame && Time.s_Time >= co.m_WaitUntil - 1e-5;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            Coroutine c = w as Coroutine;
            if (c != null) return c.m_Done;
            return Time.s_FrameCount > co.m_WaitFrame;
        }

        internal static void Resume(int phase)
        {
            if (running.Count == 0) return;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, phase)) Step(co);
            }
            running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == owner) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if ((object)co.m_Owner == (object)owner) Finish(co);
            }
        }
    }

    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear() { entries.Clear(); }

        internal static void Add(MonoBehaviour owner, string name, float time, float repeat)
        {
            Entry e = new Entry();
            e.owner = owner;
            e.name = name;
            e.due = Time.s_Time + Math.Max(0f, time);
            e.repeat = repeat;
            entries.Add(e);
        }

        internal static void Run()
        {
            if (entries.Count == 0) return;
            foreach (Entry e in entries.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.s_Time < e.due - 1e-5) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.name, null, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Messages.Invoke(e.owner, m, null, false);
            }
            entries.RemoveAll(x => x.cancelled);
        }
    }
}
