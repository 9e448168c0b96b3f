/*
 * Frame animation of a UI Image (shower): shows the sprites one after another, one every
 * frameTime seconds (real time when ignoreTimeScale, so it also plays while the game is paused).
 * StartPlay plays from the first frame, looping when loop is set; PlayOnce plays the frames once,
 * then calls back (back on the first frame when asked). Disabling the component stops the frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiAnimation : MonoBehaviour
{
    public Image shower;
    public List<Sprite> sprites = new List<Sprite>();
    public float frameTime = 0.1f;
    public bool playOnStart = true;
    public bool loop = true;
    public bool setNativeSize = false;
    public bool ignoreTimeScale = true;

    private bool playing;
    private bool playOnce;
    private bool backToFirstFrame;
    private Action onceCallback;
    private float timer;
    private int frameIndex;

    void Reset()
    {
        shower = GetComponent<Image>();
    }

    void Awake()
    {
        if (shower == null)
        {
            shower = GetComponent<Image>();
        }
    }

    void Start()
    {
        if (playOnStart && !playing)
        {
            StartPlay();
        }
    }

    [ContextMenu("StartPlay")]
    public void StartPlay()
    {
        Play(false, null, false);
    }

    public void PlayOnce(Action callback, bool backToFirstFrame)
    {
        if (sprites.Count == 0)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        Play(true, callback, backToFirstFrame);
    }

    private void Play(bool once, Action callback, bool backToFirst)
    {
        playing = true;
        playOnce = once;
        onceCallback = callback;
        backToFirstFrame = backToFirst;
        timer = 0;
        ShowFrame(0);
    }

    void Update()
    {
        if (!playing || sprites.Count == 0)
        {
            return;
        }
        timer += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        while (playing && timer >= frameTime)
        {
            timer -= Mathf.Max(frameTime, 0.0001f);
            int next = frameIndex + 1;
            if (next >= sprites.Count)
            {
                if (playOnce)
                {
                    FinishOnce();
                    return;
                }
                if (!loop)
                {
                    playing = false;
                    return;
                }
                next = 0;
            }
            ShowFrame(next);
        }
    }

    private void FinishOnce()
    {
        playing = false;
        if (backToFirstFrame)
        {
            ShowFrame(0);
        }
        Action callback = onceCallback;
        onceCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void ShowFrame(int index)
    {
        frameIndex = index;
        if (shower == null || index < 0 || index >= sprites.Count)
        {
            return;
        }
        shower.sprite = sprites[index];
        if (setNativeSize)
        {
            shower.SetNativeSize();
        }
    }
}
