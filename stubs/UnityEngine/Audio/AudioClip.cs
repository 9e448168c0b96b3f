// Stand-in for Unity's AudioClip (UnityEngine): a named sound with its length in samples and seconds; nothing is heard.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels;
        [SerializeField] private int m_Frequency;

        /// <summary>Blank placeholder (what Resources hands out when no file is there): one second, mono, 44100 Hz.</summary>
        internal AudioClip()
        {
            m_Samples = 44100;
            m_Channels = 1;
            m_Frequency = 44100;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("Length, channels and frequency must be positive.");
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }

        /// <summary>Seconds.</summary>
        public float length { get { return (float)m_Samples / m_Frequency; } }
    }
}
