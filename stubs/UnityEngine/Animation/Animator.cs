// Stand-in for Unity's Animator (UnityEngine): parameters, the played state with its normalized time, transitions, IK goals, and the OnAnimatorIK call each frame; no bones move.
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

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal int m_Tag;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;
        internal bool m_Loop;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        [Obsolete("Use fullPathHash or shortNameHash")]
        public int nameHash { get { return m_FullPath; } }
        public int tagHash { get { return m_Tag; } }
        /// <summary>Whole part: completed loops; fraction: progress in the current loop.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_Loop; } }

        /// <summary>True for the state's name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_Name;
        }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == m_Tag;
        }
    }

    public class Animator : Behaviour
    {
        private const string BaseLayer = "Base Layer";

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        public bool applyRootMotion;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;

        private class PlayedState
        {
            public string name;
            public int hash;
            public float time;
            public float length = 1f;
            public bool loop = true;
        }

        // Runtime state, as Unity's: parameter values, the state playing, the transition under way, the IK goals set this frame.
        [NonSerialized] private Dictionary<int, float> m_Floats;
        [NonSerialized] private Dictionary<int, int> m_Ints;
        [NonSerialized] private Dictionary<int, bool> m_Bools;
        [NonSerialized] private PlayedState m_Current;
        [NonSerialized] private PlayedState m_Next;
        [NonSerialized] private float m_TransitionLeft;
        [NonSerialized] private Vector3[] m_IKPosition;
        [NonSerialized] private Quaternion[] m_IKRotation;
        [NonSerialized] private float[] m_IKPositionWeight;
        [NonSerialized] private float[] m_IKRotationWeight;
        [NonSerialized] private Vector3[] m_IKHintPosition;
        [NonSerialized] private float[] m_IKHintWeight;
        [NonSerialized] private Vector3 m_LookAtPosition;
        [NonSerialized] private float m_LookAtWeight;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_Current = null;
                m_Next = null;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        /// <summary>No avatar is set up here, so the animator is generic (not humanoid).</summary>
        public bool isHuman { get { return false; } }
        public bool isInitialized { get { return m_Controller != null && isActiveAndEnabled; } }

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

        // ---- parameters ----

        private Dictionary<int, float> Floats { get { return m_Floats ?? (m_Floats = new Dictionary<int, float>()); } }
        private Dictionary<int, int> Ints { get { return m_Ints ?? (m_Ints = new Dictionary<int, int>()); } }
        private Dictionary<int, bool> Bools { get { return m_Bools ?? (m_Bools = new Dictionary<int, bool>()); } }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { Floats[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }

        /// <summary>Moves the value part of the way toward the target: the closer, the longer dampTime is against deltaTime.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                SetFloat(id, value);
                return;
            }
            float current = GetFloat(id);
            Floats[id] = current + (value - current) * (1f - (float)Math.Exp(-deltaTime / dampTime));
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return Floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return Ints.TryGetValue(id, out v) ? v : 0; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return Bools.TryGetValue(id, out v) && v; }

        /// <summary>A trigger is a bool that stays set until reset (no transition here consumes it).</summary>
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        // ---- states ----

        private PlayedState MakeState(string stateName, int hash)
        {
            PlayedState s = new PlayedState();
            s.name = stateName;
            s.hash = hash;
            AnimationClip clip = m_Controller != null ? m_Controller.FindClip(stateName, hash) : null;
            if (clip != null)
            {
                s.length = clip.length > 0f ? clip.length : 1f;
                s.loop = clip.isLooping;
            }
            return s;
        }

        private static string ShortName(string stateName)
        {
            int dot = stateName.LastIndexOf('.');
            return dot >= 0 ? stateName.Substring(dot + 1) : stateName;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            PlayState(MakeState(ShortName(stateName), StringToHash(ShortName(stateName))), normalizedTime);
        }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            PlayState(MakeState(null, stateNameHash), normalizedTime);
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
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }

        /// <summary>Blends into the state over a share of the current state's length.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            float seconds = normalizedTransitionDuration * (m_Current != null ? m_Current.length : 1f);
            StartTransition(MakeState(ShortName(stateName), StringToHash(ShortName(stateName))), seconds, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            float seconds = normalizedTransitionDuration * (m_Current != null ? m_Current.length : 1f);
            StartTransition(MakeState(null, stateHashName), seconds, float.NegativeInfinity);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { CrossFadeInFixedTime(stateName, fixedTransitionDuration, -1, 0f); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) { CrossFadeInFixedTime(stateName, fixedTransitionDuration, layer, 0f); }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer, float fixedTimeOffset)
        {
            PlayedState s = MakeState(ShortName(stateName), StringToHash(ShortName(stateName)));
            StartTransition(s, fixedTransitionDuration, fixedTimeOffset / s.length);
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
            info.m_FullPath = s.name != null ? StringToHash(BaseLayer + "." + s.name) : s.hash;
            info.m_NormalizedTime = s.time;
            info.m_Length = s.length;
            info.m_Speed = 1f;
            info.m_Loop = s.loop;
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

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { EnsureIK(); m_IKPosition[(int)goal] = goalPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { EnsureIK(); return m_IKPosition[(int)goal]; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { EnsureIK(); m_IKRotation[(int)goal] = goalRotation; }
        public Quaternion GetIKRotation(AvatarIKGoal goal) { EnsureIK(); return m_IKRotation[(int)goal]; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { EnsureIK(); m_IKPositionWeight[(int)goal] = Mathf.Clamp01(value); }
        public float GetIKPositionWeight(AvatarIKGoal goal) { EnsureIK(); return m_IKPositionWeight[(int)goal]; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { EnsureIK(); m_IKRotationWeight[(int)goal] = Mathf.Clamp01(value); }
        public float GetIKRotationWeight(AvatarIKGoal goal) { EnsureIK(); return m_IKRotationWeight[(int)goal]; }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { EnsureIK(); m_IKHintPosition[(int)hint] = hintPosition; }
        public Vector3 GetIKHintPosition(AvatarIKHint hint) { EnsureIK(); return m_IKHintPosition[(int)hint]; }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { EnsureIK(); m_IKHintWeight[(int)hint] = Mathf.Clamp01(value); }
        public float GetIKHintPositionWeight(AvatarIKHint hint) { EnsureIK(); return m_IKHintWeight[(int)hint]; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { m_LookAtPosition = lookAtPosition; }
        public void SetLookAtWeight(float weight) { m_LookAtWeight = Mathf.Clamp01(weight); }
        internal Vector3 lookAtPosition { get { return m_LookAtPosition; } }
        internal float lookAtWeight { get { return m_LookAtWeight; } }

        // ---- frame ----

        // Each frame while enabled: advance the states, then the IK pass calls OnAnimatorIK(int layerIndex) on the
        // object's enabled scripts (a parameterless OnAnimatorIK() when there is no int form).
        private void Update()
        {
            Step(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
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

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_Clips = new AnimationClip[0];

        internal RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_Clips.Clone(); }
        }

        /// <summary>The stand-in's own way to give a controller its clips (a state plays the clip of its name).</summary>
        internal void SetClips(AnimationClip[] clips)
        {
            m_Clips = clips != null ? (AnimationClip[])clips.Clone() : new AnimationClip[0];
        }

        internal AnimationClip FindClip(string stateName, int hash)
        {
            for (int i = 0; i < m_Clips.Length; i++)
            {
                if (m_Clips[i] != null && (m_Clips[i].name == stateName || Animator.StringToHash(m_Clips[i].name) == hash))
                {
                    return m_Clips[i];
                }
            }
            return null;
        }
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        public float frameRate = 60f;
        public WrapMode wrapMode = WrapMode.Default;
        public bool legacy;
        [SerializeField] private bool m_Loop;

        public AnimationClip()
        {
        }

        /// <summary>Seconds.</summary>
        public float length { get { return m_Length; } }
        public bool isLooping { get { return m_Loop || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        /// <summary>The stand-in's own way to give a clip its length and looping (Unity reads them from the asset).</summary>
        internal void SetLength(float seconds, bool loop)
        {
            m_Length = seconds;
            m_Loop = loop;
        }
    }
}
