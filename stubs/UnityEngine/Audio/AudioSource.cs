// Stand-in for Unity's AudioSource (UnityEngine): clip, volume/pitch/mute/loop settings and play state timed on the real-time clock; nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        // Play position is m_Position plus the real-time clock since m_Mark (times pitch) while playing.
        [NonSerialized] private State m_State;
        [NonSerialized] private float m_Position;
        [NonSerialized] private float m_Mark;
        // End times (real-time clock) of the PlayOneShot sounds still sounding.
        [NonSerialized] private List<float> m_OneShotEnds = new List<float>();
        [NonSerialized] private AudioClip m_LastOneShot;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        /// <summary>The clip most recently started with PlayOneShot (the stand-in's own record).</summary>
        internal AudioClip lastOneShotClip { get { return m_LastOneShot; } }

        private static float Clock()
        {
            return Time.unscaledTime;
        }

        private float Position()
        {
            return m_State == State.Playing ? m_Position + (Clock() - m_Mark) * Math.Abs(m_Pitch) : m_Position;
        }

        private bool ClipPlaying()
        {
            if (m_State != State.Playing)
            {
                return false;
            }
            if (m_Clip == null)
            {
                m_State = State.Stopped;
                return false;
            }
            if (!loop && Position() >= m_Clip.length)
            {
                m_State = State.Stopped;
                m_Position = 0f;
                return false;
            }
            return true;
        }

        private bool OneShotsPlaying()
        {
            if (m_OneShotEnds == null)
            {
                m_OneShotEnds = new List<float>();
            }
            float now = Clock();
            m_OneShotEnds.RemoveAll(end => end <= now);
            return m_OneShotEnds.Count > 0;
        }

        /// <summary>True while the clip or a one-shot sounds (muted sounds still play).</summary>
        public bool isPlaying
        {
            get { return ClipPlaying() || OneShotsPlaying(); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            StartClip();
        }

        private void StartClip()
        {
            m_Position = 0f;
            m_Mark = Clock();
            m_State = m_Clip != null ? State.Playing : State.Stopped;
        }

        public void Stop()
        {
            m_State = State.Stopped;
            m_Position = 0f;
            if (m_OneShotEnds != null)
            {
                m_OneShotEnds.Clear();
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// The volumeScale argument is ignored in this stub, unlike Unity, where it scales the
        /// one-shot's volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            OneShotsPlaying();
            float speed = Math.Abs(m_Pitch);
            m_OneShotEnds.Add(Clock() + (speed > 0f ? clip.length / speed : float.PositiveInfinity));
            m_LastOneShot = clip;
        }

        // Unity plays a source set to play on awake whenever it becomes enabled, and stops it when disabled.
        private void OnEnable()
        {
            if (playOnAwake && m_Clip != null)
            {
                StartClip();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
