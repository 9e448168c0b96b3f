// Stand-in for Unity's UnityEvent and UnityEvent<T0> (UnityEngine.Events): Invoke calls the persistent listeners, then the runtime ones.
using System;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unlike Unity, neither event type here offers RemoveAllListeners or the persistent-listener
    /// count, target and method-name lookups.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        internal override Type[] ArgumentTypes { get { return Type.EmptyTypes; } }

        public void AddListener(UnityAction call) { AddCall(call); }

        public void RemoveListener(UnityAction call) { Calls.RemoveAll(d => d.Equals(call)); }

        public void Invoke()
        {
            Delegate[] calls = RuntimeSnapshot();
            InvokePersistent(null);
            foreach (Delegate d in calls)
            {
                if (AllowInvoke(d))
                {
                    ((UnityAction)d)();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override Type[] ArgumentTypes { get { return new[] { typeof(T0) }; } }

        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { Calls.RemoveAll(d => d.Equals(call)); }

        public void Invoke(T0 arg0)
        {
            Delegate[] calls = RuntimeSnapshot();
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate d in calls)
            {
                if (AllowInvoke(d))
                {
                    ((UnityAction<T0>)d)(arg0);
                }
            }
        }
    }
}
