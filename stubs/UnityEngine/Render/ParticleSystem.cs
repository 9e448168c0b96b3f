// Stand-in for Unity's ParticleSystem (UnityEngine): play/stop state and simulation time from the game clock (duration, loop, delay); no particles are drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only play state: simulation time is m_Time plus the scaled or unscaled clock since
    /// m_Mark, times the simulation speed. With looping off, the first read of isPlaying after
    /// delay plus duration plus lifetime (0 + 5 + 5 = 10 s at the defaults) stops the system, and
    /// emitting ends at delay plus duration. Play restarts the clock only when stopped or no longer
    /// emitting, and disabling stops it.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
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
        }

        private enum State
        {
            Stopped,
            Playing
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartDelay = 0f;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private bool m_UseUnscaledTime;

        // Simulation time is m_Time plus the clock since m_Mark while playing.
        [NonSerialized] private State m_State;
        [NonSerialized] private float m_Time;
        [NonSerialized] private float m_Mark;

        public MainModule main { get { return new MainModule(this); } }

        [Obsolete("Use main.duration")]
        public float duration { get { return m_Duration; } }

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

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!isPlaying || !isEmitting)
            {
                m_Time = 0f;
                m_Mark = Clock();
                m_State = State.Playing;
            }
            if (withChildren)
            {
                ForChildren(ps => ps.Play(false));
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            if (m_State != State.Stopped)
            {
                m_State = State.Stopped;
                m_Time = 0f;
            }
            if (withChildren)
            {
                ForChildren(ps => ps.Stop(false));
            }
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
        }
    }
}
