/*
 * Registers AudioSources with SoundSetting so they follow its mute settings. They go into the
 * music list when isMusicList is set; otherwise they go into the sound list, marked to mute during
 * time freezes when muteInTimeFreeze is set. The items list is registered once in Start. With
 * autoDetectSelfChild, Update also registers AudioSources on direct children that appear at run
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundSetting_AudioSource : MonoBehaviour
{
    public bool isMusicList; //音樂類別要透過 music 來處理, 音效控制項則是 sound
    [Header("Special Detech Self Child Item")]
    public bool autoDetectSelfChild; //因為會在執行期間自動建造 PartileSystem, 所以偵測自己底下會被產生出的需要列
    public bool muteInTimeFreeze = true;
    public List<AudioSource> items = new List<AudioSource>();

    [SerializeField]
    private List<Transform> childTransforms = new List<Transform>();

    private void Reset()
    {
        // Runs in the editor when the component is added or reset. It collects AudioSources on
        // this object and all descendants, inactive ones included.
        AudioSource[] allAudio = gameObject.GetComponentsInChildren<AudioSource>(true);
        items.AddRange(allAudio);
    }
    void Start()
    {
        AddToTargetList(items);
    }

    void Update()
    {
        DetectSelfChildAudioSource();
    }

    public void DetectSelfChildAudioSource()
    {
        // Scans only when the child count differs from the number of remembered children, for
        // example 2 remembered and 3 present. Each new child is remembered, and only an
        // AudioSource on the child itself is registered.
        if (autoDetectSelfChild && childTransforms.Count != transform.childCount)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform childTrans = transform.GetChild(i);
                if (!childTransforms.Contains(childTrans))
                {
                    childTransforms.Add(childTrans);
                    AudioSource audio = childTrans.GetComponent<AudioSource>();
                    if (audio != null)
                    {
                        AddToTargetList(audio);
                    }
                }
            }
        }
    }
    private void AddToTargetList(AudioSource audio)
    {
        if (isMusicList)
        {
            SoundSetting.AdditionMusicAudio(audio);
        }
        else
        {
            SoundSetting.AdditionSoundAudio(audio, muteInTimeFreeze);
        }
    }

    private void AddToTargetList(List<AudioSource> audios)
    {
        if (isMusicList)
        {
            SoundSetting.AdditionMusicAudio(audios);
        }
        else
        {
            SoundSetting.AdditionSoundAudio(audios, muteInTimeFreeze);
        }
    }
}
