// Stand-in for Dark Tonic's MasterAudio (DarkTonic.MasterAudio): an audio device that records which sounds play; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Outcome of a PlaySound call.
    /// </summary>
    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation;
    }

    /// <summary>
    /// The voice of a sound group: an object with an AudioSource under the group.
    /// </summary>
    public class SoundGroupVariation : MonoBehaviour
    {
        [NonSerialized]
        internal float fadeTimeLeft;
        [NonSerialized]
        internal float fadeDuration;
        [NonSerialized]
        internal float fadeStartVolume;
        [NonSerialized]
        internal float delayLeft;

        public AudioSource VarAudio
        {
            get { return GetComponent<AudioSource>(); }
        }
    }

    /// <summary>
    /// Sounds are played by sound-group name. Every name is a group here: the first play makes the
    /// group object (a child of the MasterAudio object) with one variation carrying an AudioSource
    /// whose clip is a one-second blank.
    /// Each started sound is recorded in SoundsPlayed. The audio objects are made on first use and
    /// kept across scene loads.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio instance;

        /// <summary>
        /// Names of the sounds started since the last reset, in order (the stand-in's record).
        /// </summary>
        public static readonly List<string> SoundsPlayed = new List<string>();

        static MasterAudio()
        {
            Engine.OnReset += () =>
            {
                instance = null;
                SoundsPlayed.Clear();
            };
        }

        public static MasterAudio Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<MasterAudio>();
                }
                if (instance == null)
                {
                    GameObject go = new GameObject("MasterAudio");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MasterAudio>();
                }
                return instance;
            }
        }

        /// <summary>
        /// The one playlist controller (made on first use when the scene has none).
        /// </summary>
        public static PlaylistController OnlyPlaylistController
        {
            get
            {
                List<PlaylistController> controllers = PlaylistController.Instances;
                if (controllers.Count > 1)
                {
                    Debug.LogError("MasterAudio: more than one PlaylistController, using the first");
                }
                return controllers[0];
            }
        }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            return Play(sType, null, volumePercentage, pitch, delaySoundTime);
        }

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            return Play(sType, sourceTrans, volumePercentage, pitch, delaySoundTime);
        }

        static PlaySoundResult Play(string sType, Transform sourceTrans, float volume, float? pitch, float delay)
        {
            PlaySoundResult result = new PlaySoundResult();
            if (string.IsNullOrEmpty(sType))
            {
                return result;
            }
            SoundGroupVariation variation = Instance.GetVariation(sType);
            AudioSource source = variation.VarAudio;
            if (sourceTrans != null)
            {
                variation.transform.position = sourceTrans.position;
            }
            source.volume = volume;
            source.pitch = pitch ?? 1f;
            source.mute = PersistentAudioSettings.MixerMuted == true;
            variation.fadeTimeLeft = 0f;
            result.ActingVariation = variation;
            if (delay > 0f)
            {
                variation.delayLeft = delay;
            }
            else
            {
                variation.delayLeft = 0f;
                StartVariation(variation);
            }
            return result;
        }

        static void StartVariation(SoundGroupVariation variation)
        {
            variation.VarAudio.Play();
            SoundsPlayed.Add(variation.transform.parent.name);
        }

        public static void StopAllOfSound(string sType)
        {
            SoundGroupVariation variation = Instance.FindVariation(sType);
            if (variation != null)
            {
                StopVariation(variation);
            }
        }

        /// <summary>
        /// Lowers the group's volume to zero over fadeTime (real time), then stops it.
        /// </summary>
        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            SoundGroupVariation variation = Instance.FindVariation(sType);
            if (variation == null)
            {
                return;
            }
            if (fadeTime <= 0f)
            {
                StopVariation(variation);
                return;
            }
            variation.fadeDuration = fadeTime;
            variation.fadeTimeLeft = fadeTime;
            variation.fadeStartVolume = variation.VarAudio.volume;
        }

        /// <summary>
        /// Stops every sound and every playlist.
        /// </summary>
        public static void StopEverything()
        {
            foreach (SoundGroupVariation variation in Instance.GetComponentsInChildren<SoundGroupVariation>(true))
            {
                StopVariation(variation);
            }
            StopAllPlaylists();
        }

        static void StopVariation(SoundGroupVariation variation)
        {
            variation.delayLeft = 0f;
            variation.fadeTimeLeft = 0f;
            variation.VarAudio.Stop();
        }

        /// <summary>
        /// Starts a playlist on the one playlist controller.
        /// </summary>
        public static void StartPlaylist(string playlistName)
        {
            OnlyPlaylistController.StartPlaylist(playlistName);
        }

        /// <summary>
        /// Starts a playlist on the named playlist controller.
        /// </summary>
        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName, true);
            if (controller != null)
            {
                controller.StartPlaylist(playlistName);
            }
        }

        public static void PauseAllPlaylists()
        {
            foreach (PlaylistController controller in PlaylistController.Instances)
            {
                controller.PausePlaylist();
            }
        }

        public static void ResumeAllPlaylists()
        {
            foreach (PlaylistController controller in PlaylistController.Instances)
            {
                controller.UnpausePlaylist();
            }
        }

        public static void StopAllPlaylists()
        {
            foreach (PlaylistController controller in PlaylistController.Instances)
            {
                controller.StopPlaylist();
            }
        }

        /// <summary>
        /// Applies the mixer mute setting to every sound group.
        /// </summary>
        internal static void ApplyMixerMute(bool muted)
        {
            if (instance == null)
            {
                return;
            }
            foreach (SoundGroupVariation variation in instance.GetComponentsInChildren<SoundGroupVariation>(true))
            {
                variation.VarAudio.mute = muted;
            }
        }

        SoundGroupVariation FindVariation(string sType)
        {
            if (string.IsNullOrEmpty(sType))
            {
                return null;
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform group = transform.GetChild(i);
                if (group.name == sType && group.childCount > 0)
                {
                    return group.GetChild(0).GetComponent<SoundGroupVariation>();
                }
            }
            return null;
        }

        SoundGroupVariation GetVariation(string sType)
        {
            SoundGroupVariation variation = FindVariation(sType);
            if (variation != null)
            {
                return variation;
            }
            GameObject group = new GameObject(sType);
            group.transform.SetParent(transform, false);
            GameObject voice = new GameObject(sType + "1");
            voice.transform.SetParent(group.transform, false);
            AudioSource source = voice.AddComponent<AudioSource>();
            source.playOnAwake = false;
            // The group's sound is not in the project: a one-second blank clip stands for it.
            source.clip = AudioClip.Create(sType, 44100, 1, 44100, false);
            return voice.AddComponent<SoundGroupVariation>();
        }

        void Update()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (SoundGroupVariation variation in GetComponentsInChildren<SoundGroupVariation>(true))
            {
                if (variation.delayLeft > 0f)
                {
                    variation.delayLeft -= dt;
                    if (variation.delayLeft <= 0f)
                    {
                        variation.delayLeft = 0f;
                        StartVariation(variation);
                    }
                }
                if (variation.fadeTimeLeft > 0f)
                {
                    variation.fadeTimeLeft -= dt;
                    AudioSource source = variation.VarAudio;
                    if (variation.fadeTimeLeft <= 0f)
                    {
                        StopVariation(variation);
                        source.volume = variation.fadeStartVolume;
                    }
                    else
                    {
                        source.volume = variation.fadeStartVolume * variation.fadeTimeLeft / variation.fadeDuration;
                    }
                }
            }
        }
    }
}
