// Stand-in for Dark Tonic's PlaylistController and PersistentAudioSettings (DarkTonic.MasterAudio): playlist state and saved mute settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Plays one playlist at a time (by name; nothing is heard). When the scene has no controller, one
    /// named "PlaylistController" is made on first use and kept across scene loads.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        public enum PlaylistStates
        {
            NotInScene,
            Stopped,
            Playing,
            Paused,
            Crossfading,
        }

        /// <summary>
        /// The playlist this controller starts with, and afterwards the last one it was told to start.
        /// </summary>
        public string startPlaylistName = string.Empty;

        [NonSerialized]
        PlaylistStates state = PlaylistStates.Stopped;
        [NonSerialized]
        string playlistName = string.Empty;

        public PlaylistStates PlaylistState
        {
            get { return state; }
        }

        /// <summary>
        /// The current playlist ("" before any was started).
        /// </summary>
        public string PlaylistName
        {
            get { return playlistName; }
        }

        public string ControllerName
        {
            get { return name; }
        }

        /// <summary>
        /// The live controllers (at least one: a default one is made when there is none).
        /// </summary>
        public static List<PlaylistController> Instances
        {
            get
            {
                List<PlaylistController> list = new List<PlaylistController>(FindObjectsOfType<PlaylistController>());
                if (list.Count == 0)
                {
                    GameObject go = new GameObject("PlaylistController");
                    DontDestroyOnLoad(go);
                    list.Add(go.AddComponent<PlaylistController>());
                }
                return list;
            }
        }

        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
        {
            foreach (PlaylistController controller in Instances)
            {
                if (controller.ControllerName == playlistControllerName)
                {
                    return controller;
                }
            }
            if (errorIfNotFound)
            {
                Debug.LogError("MasterAudio: no PlaylistController named " + playlistControllerName);
            }
            return null;
        }

        void Start()
        {
            if (state == PlaylistStates.Stopped && !string.IsNullOrEmpty(startPlaylistName))
            {
                StartPlaylist(startPlaylistName);
            }
        }

        public void StartPlaylist(string playlist)
        {
            if (string.IsNullOrEmpty(playlist))
            {
                return;
            }
            playlistName = playlist;
            startPlaylistName = playlist;
            state = PlaylistStates.Playing;
            Debug.Log("MasterAudio: playlist " + playlist + " playing on " + ControllerName);
        }

        public void PausePlaylist()
        {
            if (state == PlaylistStates.Playing)
            {
                state = PlaylistStates.Paused;
            }
        }

        public void UnpausePlaylist()
        {
            if (state == PlaylistStates.Paused)
            {
                state = PlaylistStates.Playing;
            }
        }

        public void StopPlaylist()
        {
            state = PlaylistStates.Stopped;
        }
    }

    /// <summary>
    /// Mute settings kept in PlayerPrefs; null until first set.
    /// </summary>
    public static class PersistentAudioSettings
    {
        const string MixerMutedKey = "MA_MixerMuted";
        const string MusicMutedKey = "MA_MusicMuted";

        public static bool? MixerMuted
        {
            get { return Read(MixerMutedKey); }
            set
            {
                Write(MixerMutedKey, value);
                MasterAudio.ApplyMixerMute(value == true);
            }
        }

        public static bool? MusicMuted
        {
            get { return Read(MusicMutedKey); }
            set { Write(MusicMutedKey, value); }
        }

        static bool? Read(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            return PlayerPrefs.GetInt(key, 0) != 0;
        }

        static void Write(string key, bool? value)
        {
            if (value.HasValue)
            {
                PlayerPrefs.SetInt(key, value.Value ? 1 : 0);
            }
            else
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }
}
