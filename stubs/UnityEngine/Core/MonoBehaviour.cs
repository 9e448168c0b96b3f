// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines, Invoke timers and print.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's class, this stub lacks InvokeRepeating, CancelInvoke and StopAllCoroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal int m_CoroutineCount;

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
    }
}
