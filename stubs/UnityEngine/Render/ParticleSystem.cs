// Stand-in for Unity's ParticleSystem (UnityEngine): play/pause/stop state and simulation time from the game clock (duration, loop, lifetime, delay); no particles are drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public float constant
            {
                get { return constantMax; }
                set { constantMin = value; constantMax = value; }
            }

            public float Evaluate(float time, float lerpFactor)
            {
                return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                colorMin = color;
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                mode = ParticleSystemGradientMode.TwoColors;
                colorMin = min;
                colorMax = max;
            }

            public Color color
            {
                get { return colorMax; }
                set { colorMin = value; colorMax = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        /// <summary>The main settings, a view on the system as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration { get { return system.m_Duration; } set { system.m_Duration = Math.Max(0.05f, value); } }
            public bool loop { get { return system.m_Looping; } set { system.m_Looping = value; } }
            public bool playOnAwake { get { return system.m_PlayOnAwake; } set { system.m_PlayOnAwake = value; } }
            public MinMaxCurve startDelay { get { return system.m_StartDelay; } set { system.m_StartDelay = value; } }
            public MinMaxCurve startLifetime { get { return system.m_StartLifetime; } set { system.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return system.m_StartSpeed; } set { system.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return system.m_StartSize; } set { system.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return system.m_StartColor; } set { system.m_StartColor = value; } }
            public float simulationSpeed { get { return system.m_SimulationSpeed; } set { system.m_SimulationSpeed = value; } }
            public bool useUnscaledTime { get { return system.m_UseUnscaledTime; } set { system.m_UseUnscaledTime = value; } }
            public int maxParticles { get { return system.m_MaxParticles; } set { system.m_MaxParticles = value; } }
        }

        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartDelay = 0f;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] private MinMaxCurve m_StartSize = 1f;
        [SerializeField] private MinMaxGradient m_StartColor = Color.white;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private bool m_UseUnscaledTime;
        [SerializeField] private int m_MaxParticles = 1000;

        // Simulation time is m_Time plus the clock since m_Mark while playing.
        [NonSerialized] private State m_State;
        [NonSerialized] private float m_Time;
        [NonSerialized] private float m_Mark;
        // Clock when emission was stopped, while the emitted particles live out their lifetime; -1 when none are left.
        [NonSerialized] private float m_StoppedAt = -1f;
        [NonSerialized] private int m_PlayCount;

        public MainModule main { get { return new MainModule(this); } }

        [Obsolete("Use main.duration")]
        public float duration { get { return m_Duration; } }

        [Obsolete("Use main.loop")]
        public bool loop { get { return m_Looping; } set { m_Looping = value; } }

        [Obsolete("Use main.playOnAwake")]
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        /// <summary>How many times Play started the system from the beginning (the stand-in's own count).</summary>
        internal int playCount { get { return m_PlayCount; } }

        private float Clock()
        {
            return m_UseUnscaledTime ? Time.unscaledTime : Time.time;
        }

        private float Elapsed()
        {
            return m_State == State.Playing ? m_Time + (Clock() - m_Mark) * m_SimulationSpeed : m_Time;
        }

        // Time after which nothing is emitted and every particle has died (infinite when looping).
        private float EndTime()
        {
            return m_Looping ? float.PositiveInfinity : m_StartDelay.constantMax + m_Duration + m_StartLifetime.constantMax;
        }

        public bool isPlaying
        {
            get
            {
                if (m_State == State.Playing && Elapsed() >= EndTime())
                {
                    m_State = State.Stopped;
                    m_Time = 0f;
                }
                return m_State == State.Playing;
            }
        }

        public bool isEmitting
        {
            get { return isPlaying && (m_Looping || Elapsed() < m_StartDelay.constantMax + m_Duration); }
        }

        public bool isPaused { get { return m_State == State.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        /// <summary>Playback position within the current cycle.</summary>
        public float time
        {
            get
            {
                float t = Math.Max(0f, Elapsed() - m_StartDelay.constantMax);
                if (m_Looping && m_Duration > 0f)
                {
                    return t % m_Duration;
                }
                return Math.Min(t, m_Duration);
            }
            set
            {
                m_Time = m_StartDelay.constantMax + Math.Max(0f, value);
                m_Mark = Clock();
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (m_State == State.Paused)
            {
                m_Mark = Clock();
                m_State = State.Playing;
            }
            else if (!isPlaying || !isEmitting)
            {
                m_Time = 0f;
                m_Mark = Clock();
                m_State = State.Playing;
                m_StoppedAt = -1f;
                m_PlayCount++;
            }
            if (withChildren)
            {
                ForChildren(ps => ps.Play(false));
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            if (m_State != State.Stopped)
            {
                bool emitted = Elapsed() >= m_StartDelay.constantMax;
                m_State = State.Stopped;
                m_Time = 0f;
                m_StoppedAt = emitted && stopBehavior == ParticleSystemStopBehavior.StopEmitting ? Clock() : -1f;
            }
            else if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                m_StoppedAt = -1f;
            }
            if (withChildren)
            {
                ForChildren(ps => ps.Stop(false, stopBehavior));
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            if (isPlaying)
            {
                m_Time = Elapsed();
                m_State = State.Paused;
            }
            if (withChildren)
            {
                ForChildren(ps => ps.Pause(false));
            }
        }

        /// <summary>Removes the particles already emitted.</summary>
        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            m_StoppedAt = -1f;
            if (withChildren)
            {
                ForChildren(ps => ps.Clear(false));
            }
        }

        /// <summary>Advances the simulation by t seconds and leaves the system paused, as Unity does.</summary>
        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren)
        {
            Simulate(t, withChildren, true);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            float start = restart ? 0f : Elapsed();
            m_Time = Math.Min(start + t, EndTime());
            m_State = State.Paused;
            if (withChildren)
            {
                ForChildren(ps => ps.Simulate(t, false, restart));
            }
        }

        /// <summary>Playing, or stopped while emitted particles still live.</summary>
        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            bool alive = isPlaying || isPaused
                || (m_StoppedAt >= 0f && (Clock() - m_StoppedAt) * m_SimulationSpeed < m_StartLifetime.constantMax);
            if (!alive && withChildren)
            {
                ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>(true);
                for (int i = 0; i < all.Length && !alive; i++)
                {
                    alive = all[i] != this && all[i].IsAlive(false);
                }
            }
            return alive;
        }

        private void ForChildren(Action<ParticleSystem> action)
        {
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i] != this)
                {
                    action(all[i]);
                }
            }
        }

        // Unity starts a system set to play on awake whenever its object becomes active, and stops it when deactivated.
        private void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            m_State = State.Stopped;
            m_Time = 0f;
            m_StoppedAt = -1f;
        }
    }
}
