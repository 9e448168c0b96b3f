// Stand-in for Unity's Animator (UnityEngine): the played state with its normalized time, cross-fades, IK goals, and the OnAnimatorIK call each frame; no bones move.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public enum AvatarIKHint
    {
        LeftKnee = 0,
        RightKnee = 1,
        LeftElbow = 2,
        RightElbow = 3
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;

        /// <summary>True for the state's name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_Name;
        }
    }

    public class Animator : Behaviour
    {
        private const string BaseLayer = "Base Layer";

        [SerializeField] private float m_Speed = 1f;

        private class PlayedState
        {
            public string name;
            public int hash;
            public float time;
            /// <summary>
            /// Every state here lasts one second and loops, unlike Unity, where the clip's own
            /// length and loop setting decide how the normalized time runs.
            /// </summary>
            public float length = 1f;
            public bool loop = true;
        }

        // Runtime state, as Unity's: the state playing, the transition under way, the IK goals set this frame.
        [NonSerialized] private PlayedState m_Current;
        [NonSerialized] private PlayedState m_Next;
        [NonSerialized] private float m_TransitionLeft;
        [NonSerialized] private Vector3[] m_IKPosition;
        [NonSerialized] private Quaternion[] m_IKRotation;
        [NonSerialized] private float[] m_IKPositionWeight;
        [NonSerialized] private float[] m_IKRotationWeight;
        [NonSerialized] private Vector3[] m_IKHintPosition;
        [NonSerialized] private float[] m_IKHintWeight;

        /// <summary>CRC-32 of the name, as Unity's hash of state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            byte[] bytes = Encoding.UTF8.GetBytes(name ?? "");
            for (int i = 0; i < bytes.Length; i++)
            {
                crc ^= bytes[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        // ---- states ----

        private PlayedState MakeState(string stateName, int hash)
        {
            PlayedState s = new PlayedState();
            s.name = stateName;
            s.hash = hash;
            return s;
        }

        private static string ShortName(string stateName)
        {
            int dot = stateName.LastIndexOf('.');
            return dot >= 0 ? stateName.Substring(dot + 1) : stateName;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        /// <summary>
        /// The layer argument is ignored in this stub, unlike Unity, where it picks the layer that
        /// plays the state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            PlayState(MakeState(ShortName(stateName), StringToHash(ShortName(stateName))), normalizedTime);
        }

        private void PlayState(PlayedState state, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                // Unity keeps the time when asked to play the state already playing.
                normalizedTime = m_Current != null && m_Current.hash == state.hash ? m_Current.time : 0f;
            }
            state.time = normalizedTime;
            m_Current = state;
            m_Next = null;
            m_TransitionLeft = 0f;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }

        /// <summary>Blends into the state over a share of the current state's length.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            float seconds = normalizedTransitionDuration * (m_Current != null ? m_Current.length : 1f);
            StartTransition(MakeState(ShortName(stateName), StringToHash(ShortName(stateName))), seconds, normalizedTimeOffset);
        }

        private void StartTransition(PlayedState target, float seconds, float normalizedTimeOffset)
        {
            target.time = float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset;
            if (m_Current == null || seconds <= 0f)
            {
                m_Current = target;
                m_Next = null;
                m_TransitionLeft = 0f;
                return;
            }
            m_Next = target;
            m_TransitionLeft = seconds;
        }

        /// <summary>
        /// The layer index is ignored in this stub, as it is in the state-info getters below; Unity
        /// reports on the layer asked for.
        /// </summary>
        public bool IsInTransition(int layerIndex)
        {
            return m_Next != null;
        }

        private AnimatorStateInfo Info(PlayedState s)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (s == null)
            {
                return info;
            }
            info.m_Name = s.hash;
            // The full path is always built under "Base Layer" here, whereas Unity uses the name
            // of the state's own layer.
            info.m_FullPath = s.name != null ? StringToHash(BaseLayer + "." + s.name) : s.hash;
            return info;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Info(m_Current);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return Info(m_Next);
        }

        // Advances the states by deltaTime seconds (times speed).
        private void Step(float deltaTime)
        {
            float step = deltaTime * m_Speed;
            if (m_Current != null)
            {
                m_Current.time = Advance(m_Current, step);
            }
            if (m_Next != null)
            {
                m_Next.time = Advance(m_Next, step);
                m_TransitionLeft -= Math.Abs(step);
                if (m_TransitionLeft <= 0f)
                {
                    m_Current = m_Next;
                    m_Next = null;
                    m_TransitionLeft = 0f;
                }
            }
        }

        private static float Advance(PlayedState s, float step)
        {
            float t = s.time + step / s.length;
            return s.loop ? t : Math.Min(t, 1f);
        }

        // ---- IK ----

        private void EnsureIK()
        {
            if (m_IKPosition == null)
            {
                m_IKPosition = new Vector3[4];
                m_IKRotation = new Quaternion[] { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
                m_IKPositionWeight = new float[4];
                m_IKRotationWeight = new float[4];
                m_IKHintPosition = new Vector3[4];
                m_IKHintWeight = new float[4];
            }
        }

        /// <summary>
        /// Goals here are stored whenever they are set, at any time, and nothing moves toward them;
        /// Unity accepts IK calls only inside the IK pass and logs a warning otherwise.
        /// </summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { EnsureIK(); m_IKPosition[(int)goal] = goalPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { EnsureIK(); return m_IKPosition[(int)goal]; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { EnsureIK(); m_IKRotation[(int)goal] = goalRotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { EnsureIK(); m_IKPositionWeight[(int)goal] = Mathf.Clamp01(value); }
        public float GetIKPositionWeight(AvatarIKGoal goal) { EnsureIK(); return m_IKPositionWeight[(int)goal]; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { EnsureIK(); m_IKRotationWeight[(int)goal] = Mathf.Clamp01(value); }
        public float GetIKRotationWeight(AvatarIKGoal goal) { EnsureIK(); return m_IKRotationWeight[(int)goal]; }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { EnsureIK(); m_IKHintPosition[(int)hint] = hintPosition; }
        public Vector3 GetIKHintPosition(AvatarIKHint hint) { EnsureIK(); return m_IKHintPosition[(int)hint]; }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { EnsureIK(); m_IKHintWeight[(int)hint] = Mathf.Clamp01(value); }
        public float GetIKHintPositionWeight(AvatarIKHint hint) { EnsureIK(); return m_IKHintWeight[(int)hint]; }

        // ---- frame ----

        // Each frame while enabled: advance the states, then the IK pass calls OnAnimatorIK(int layerIndex) on the
        // object's enabled scripts (a parameterless OnAnimatorIK() when there is no int form).
        private void Update()
        {
            // OnAnimatorIK is sent for layer 0 every frame here, while Unity calls it only for
            // layers whose IK Pass is switched on in the controller.
            Step(Time.deltaTime);
            SendAnimatorIK(0);
        }

        private void SendAnimatorIK(int layerIndex)
        {
            MonoBehaviour[] scripts = GetComponents<MonoBehaviour>();
            for (int i = 0; i < scripts.Length; i++)
            {
                MonoBehaviour script = scripts[i];
                if (script == null || !script.enabled)
                {
                    continue;
                }
                MethodInfo withLayer = FindMessage(script.GetType(), typeof(int));
                MethodInfo plain = withLayer == null ? FindMessage(script.GetType(), null) : null;
                try
                {
                    if (withLayer != null)
                    {
                        withLayer.Invoke(script, new object[] { layerIndex });
                    }
                    else if (plain != null)
                    {
                        plain.Invoke(script, null);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        private static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();

        private static MethodInfo FindMessage(Type type, Type parameter)
        {
            MethodInfo[] found;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out found))
                {
                    found = new MethodInfo[2];
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name != "OnAnimatorIK")
                            {
                                continue;
                            }
                            ParameterInfo[] ps = m.GetParameters();
                            if (ps.Length == 0 && found[0] == null)
                            {
                                found[0] = m;
                            }
                            else if (ps.Length == 1 && ps[0].ParameterType == typeof(int) && found[1] == null)
                            {
                                found[1] = m;
                            }
                        }
                    }
                    messageCache[type] = found;
                }
            }
            return parameter == typeof(int) ? found[1] : found[0];
        }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip()
        {
        }
    }
}
