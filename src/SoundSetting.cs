/*
 * Keeps the global sound and music mute flags in PersistentAudioSettings and mirrors them onto
 * optional UI toggles. It also applies them to extra AudioSources that other code registers into
 * three static lists: plain sounds, sounds also muted during a time freeze, and music. The
 * MixerMuted and MusicMuted setters write the flag and mute the matching lists, and toggles and
 * CheckMasterAudion change state only through them. Each instance's Update watches TimeManager's
 * freeze state, and a hidden persistent instance is created so the check keeps running. Static
 * wrappers forward sound and playlist calls to MasterAudio, and those taking a name ignore null or
 * empty names.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class SoundSetting : MonoBehaviour
{
    public Toggle music;

    public Toggle sound;
    private bool hasInit;

    /// <summary>
    /// Hidden instance made by CheckTimeFreezeCheckerManager and kept across scene loads, so the
    /// per-frame freeze check runs even where no settings UI exists.
    /// </summary>
    private static SoundSetting TimeFreezeChecker;
    public MasterAudio masterAudio;
    private bool isSettingOpen;
    public bool addChangeEventListener = true;

    //調教序列, 讓時停的時候會自動靜音一些 SFX 的音效
    //音效在 SoundSetting_AudioSource 造好後會初始化並被加到 list 中
    //音效在被加到 list 時, 會初始自己的靜音狀態
    //檢查時停狀態, 是每 frame 執行一次.
    /*  Inspect */
    private List<AudioSource> viewAdditionSoundList = new List<AudioSource>();

    private List<AudioSource> viewAdditionSoundMuteInTimeFreezeList = new List<AudioSource>();

    private List<AudioSource> viewAdditionMusicList = new List<AudioSource>();

    /*  Real */
    private static List<SoundSetting> soundSettingList = new List<SoundSetting>();

    private static List<AudioSource> additionSoundList = new List<AudioSource>();

    private static List<AudioSource> additionSoundMuteInTimeFreezeList = new List<AudioSource>();

    private static List<AudioSource> additionMusicList = new List<AudioSource>();

    /// <summary>
    /// Freeze state last applied to the freeze list. Update compares it with IsTimeFreeze, so the
    /// list is muted or unmuted once per transition rather than every frame.
    /// </summary>
    private static bool preNotMuteTimeFreeze = false;

    private void Start()
    {
        soundSettingList.Add(this);
        Init();
    }

    public void Init()
    {
        // Init is public and also called from Start; this guard keeps the toggle listeners from
        // being added twice.
        if(hasInit)
        {
            return;
        }

        CheckTimeFreezeCheckerManager();
        hasInit = true;

        if (sound != null && addChangeEventListener)
        {
            sound.onValueChanged.AddListener(OnSound);
        }

        if (music != null && addChangeEventListener)
        {
            music.onValueChanged.AddListener(OnMusic);
        }

        FreshState();
        FreshStaticList();
    }

    public void ForceAllFreshState()
    {
        for (int i = 0; i < soundSettingList.Count; i++)
        {
            // Destroyed instances compare equal to null in Unity. They are removed, and i is
            // stepped back so the shifted next entry is still visited.
            if(soundSettingList[i] == null)
            {
                soundSettingList.RemoveAt(i);
                i--;
                continue;
            }
            soundSettingList[i].FreshState();
        }
    }

    private void FreshState()
    {
        if (sound != null)
        {
            // If isOn changes here, the toggle's listener fires and writes the same mute value
            // back, so no loop results.
            sound.isOn = !MixerMuted;
        }

        if (music != null)
        {
            music.isOn = !MusicMuted;
        }
    }

    [ContextMenu("FreshStaticList")]
    public void FreshStaticList()
    {
        viewAdditionSoundList = additionSoundList;
        viewAdditionSoundMuteInTimeFreezeList = additionSoundMuteInTimeFreezeList;
        viewAdditionMusicList = additionMusicList;
    }

    public static bool IsTimeFreeze
    {
        get { return TimeManager.IsTimeFreeze; }
    }

    /// <summary>
    /// Check to see if there's already an instance of Time Freeze Checker Manager
    /// If not, then make one
    /// </summary>
    public static void CheckTimeFreezeCheckerManager()
    {
        if (TimeFreezeChecker == null)
        {
            TimeFreezeChecker = new GameObject("SoundsTimeFreezeChecker").AddComponent<SoundSetting>();
            DontDestroyOnLoad(TimeFreezeChecker.gameObject);
        }
    }



    private void Update()
    {
        // While the mixer is muted, freeze transitions are ignored. After unmuting, the stale
        // preNotMuteTimeFreeze makes the next frame apply the current freeze state. With several
        // instances, the first one to run in a frame updates the shared flag, and the rest see no
        // change.
        if (preNotMuteTimeFreeze != IsTimeFreeze && !MixerMuted)
        {
            CheckTimeScaleAdditionMixerMuted();
        }

        CheckMasterAudion();
    }

    private void OnLevelWasLoaded()
    {
        CheckMasterAudion();
    }

    [ContextMenu("CheckMasterAudion")]
    private void CheckMasterAudion()
    {
        // Once a MasterAudio instance is found, this returns at once. The first time it is found,
        // both stored flags are assigned back through their setters, so playlists and registered
        // sources match them.
        if (masterAudio != null)
        {
            return;
        }
        masterAudio = MasterAudio.Instance;
        MusicMuted = MusicMuted;
        MixerMuted = MixerMuted;
    }

    public void OnSound(bool ison)
    {
        MixerMuted = !ison;
    }

    public void OnSoundToggle()
    {
        // Flips the stored flag, then resyncs the toggles of every instance. OnSound, by contrast,
        // is the toggle's own listener.
        MixerMuted = !MixerMuted;
        ForceAllFreshState();
    }

    public void OnMusic(bool ison)
    {
        MusicMuted = !ison;
    }

    public void OnMusicToggle()
    {
        MusicMuted = !MusicMuted;
        ForceAllFreshState();
    }

    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            OnOpenSetting();
        }
        else
        {
            OnCloseSetting();
        }
    }
    private void OnOpenSetting()
    {
        isSettingOpen = true;
        UITween.ShowTween("Setting", true);
    }


    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting", true);
    }

    public static void CheckTimeScaleAdditionMixerMuted()
    {
        if (!MixerMuted)
        {
            // Only reached while the mixer is unmuted, so unmuting the freeze list here cannot
            // override a user mute.
            preNotMuteTimeFreeze = IsTimeFreeze;
            if (IsTimeFreeze)
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, true);
            }
            else
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, false);
            }
        }
    }

    public static void PlaySound(string sType, float volume = 1, float pitch = 1, float delay = 0)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            MasterAudio.PlaySound(sType, volume, pitch, delay);
        }
    }

    public static void PlaySound(string sType, Vector3 sposition, Transform parent, float volume = 1, float pitch = 1, float delay = 0)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            MasterAudio.PlaySound3DAtTransform(sType, parent, volume, pitch, delay);
        }
    }

    /// <summary>
    /// Returns the AudioSource of the variation MasterAudio played, or null when the name is empty
    /// or no variation played.
    /// </summary>
    public static AudioSource PlaySoundWithReturn(string sType, float pitch = 1)
    {
        AudioSource audioSource;
        if (!string.IsNullOrEmpty(sType))
        {
            PlaySoundResult result = MasterAudio.PlaySound(sType, 1, pitch);
            if (result != null && result.ActingVariation != null)
            {
                audioSource = result.ActingVariation.GetComponent<AudioSource>();
            }
            else
            {
                audioSource = null;
            }
        }
        else
        {
            audioSource = null;
        }
        return audioSource;
    }



    public static void StopSound(string sType)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            MasterAudio.StopAllOfSound(sType);
        }
    }

    public static void FadeOutAllOfSound(string sType, float fadeTime)
    {
        if (string.IsNullOrEmpty(sType)) { return; }
        MasterAudio.FadeOutAllOfSound(sType, fadeTime);
    }


    /// <summary>
    /// With a positive delay, the start is scheduled through DOVirtual.DelayedCall, by default
    /// ignoring time scale, and this method returns before the music starts.
    /// </summary>
    public static void PlayMusic(string playlistName, float delayTime = 0.5f, bool ignoreTimeScale = true)
    {
        if(string.IsNullOrEmpty(playlistName)) { return; }
        if(delayTime <= 0)
        {
            StartPlaylist(playlistName);
        }
        else
        {
            DOVirtual.DelayedCall(delayTime, () => {
                StartPlaylist(playlistName);
            }, ignoreTimeScale);
        }
    }

    private static void StartPlaylist(string playlistName)
    {
        // Starts the playlist when the controller is not playing, and also when it is playing a
        // different playlist. The same playlist already playing is left untouched.
        if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
        {
            MasterAudio.StartPlaylist(playlistName);
        }
        if (MasterAudio.OnlyPlaylistController.PlaylistName != playlistName)
        {
            MasterAudio.StartPlaylist(playlistName);
        }
    }

    public static void PauseMusic()
    {
        MasterAudio.PauseAllPlaylists();
    }

    public static void ResumeMusic()
    {
        MasterAudio.ResumeAllPlaylists();
    }

    public static void StopMusic()
    {
        MasterAudio.StopAllPlaylists();
    }

    public static bool MixerMuted
    {
        get { return PersistentAudioSettings.MixerMuted == true; }
        set { 
            // Freeze-list sources follow the mute here, except when unmuting during a time freeze.
            // For example, when time is frozen and value is false, they stay muted until Update
            // sees the freeze end.
            PersistentAudioSettings.MixerMuted = value;
            ToggleMute(additionSoundList, value);
            if (value || !IsTimeFreeze)
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, value);
            }
        }
    }
    public static void AdditionSoundAudio(AudioSource audio, bool muteInTimeFreeze)
    {
        CheckTimeFreezeCheckerManager();
        if (muteInTimeFreeze)
        {
            // A freeze-list source starts muted if the mixer is muted or time is frozen now. The
            // checker created above is what unmutes it later.
            AddToList(ref additionSoundMuteInTimeFreezeList, audio, MixerMuted || IsTimeFreeze);
        }
        else
        {
            AddToList(ref additionSoundList, audio, MixerMuted);
        }
    }

    public static void AdditionSoundAudio(List<AudioSource> audios, bool muteInTimeFreeze)
    {
        CheckTimeFreezeCheckerManager();
        if (muteInTimeFreeze)
        {
            AddToList(ref additionSoundMuteInTimeFreezeList, audios, MixerMuted || IsTimeFreeze);
        }
        else
        {
            AddToList(ref additionSoundList, audios, MixerMuted);
        }
    }

    public static bool MusicMuted
    {
        get { return PersistentAudioSettings.MusicMuted == true; }
        set {
            PersistentAudioSettings.MusicMuted = value;
            // Reads the flag back from the persistent settings just written, then pauses or
            // resumes all playlists to match.
            ToggleMute(additionMusicList, MusicMuted);
            if (value)
            {
                MasterAudio.PauseAllPlaylists();
            }
            else
            {
                MasterAudio.ResumeAllPlaylists();
            }
            
        }
    }

    public static void AdditionMusicAudio(AudioSource audio)
    {
        AddToList(ref additionMusicList, audio, MusicMuted);
    }

    public static void AdditionMusicAudio(List<AudioSource> audios)
    {
        AddToList(ref additionMusicList, audios, MusicMuted);
    }

    private static void ToggleMute(List<AudioSource> list, bool mute)
    {
        if (list.Count == 0) { return; }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].mute != mute)
            {
                list[i].mute = mute;
            }
        }
    }

    private static void AddToList(ref List<AudioSource> list, AudioSource item, bool mute)
    {
        RemoveNullElement(ref list);
        // A source already in the list is ignored and keeps its current mute; only newly added
        // sources get the initial mute.
        if (item != null && !list.Contains(item))
        {
            list.Add(item);
            item.mute = mute;
        }
    }


    private static void AddToList(ref List<AudioSource> list, List<AudioSource> items, bool mute)
    {
        RemoveNullElement(ref list);
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && !list.Contains(items[i]))
            {
                list.Add(items[i]);
            }
        }
        // Unlike the single-item overload, this applies the mute to every given source, including
        // ones already registered.
        ToggleMute(items, mute);
    }

    private static void RemoveNullElement(ref List<AudioSource> list)
    {
        if(list.Count == 0) { return; }
        for (int i = 0; i < list.Count; i++)
        {
            if(list[i] == null)
            {
                list.RemoveAt(i);
                i--;
            }
        }
    }
}
