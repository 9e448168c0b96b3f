/*
 * Plays a frame sequence on a UI Image. Update adds scaled or unscaled frame time to timespan, and
 * FreshSprite divides that by the data's frameInterval, wraps the frame into the sprite list and
 * shows that sprite. Play, Pause and Stop switch the playing flag, and Pause and Stop can swap in
 * the data's pause or stop sprite. A loop value other than -1 stops playback after that many full
 * cycles.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 依data來播放所有image中的sprite物件
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// 被改變圖面的Image
    /// </summary>
    public Image targetGraphic;
    /// <summary>
    /// 圖面資料集
    /// </summary>
    public SpriteAnimationData spriteDatas;
    /// <summary>
    /// 目前播放中
    /// </summary>
    [SerializeField]
    public bool playing { get; private set; }
    /// <summary>
    /// 自動播放
    /// </summary>
    public bool autoPlay = true;
    /// <summary>
    /// 目前播放圖面
    /// </summary>
    public int spriteIndex = -1;
    /// <summary>
    /// 剩餘循環次數,當回圈時間到時
    /// </summary>
    public int loop = -1;
    /// <summary>
    /// 不考慮時間拉伸
    /// </summary>
    public bool ignoreTimeScale = true;
    /// <summary>
    /// 時間流逝的速度
    /// </summary>
    [Range(-2f, 2f)]
    public float speed = 1f;

    /// <summary>
    /// Unity calls this when the component is added, and Start calls it when no Image is set.
    /// </summary>
    public void Reset()
    {
        targetGraphic = gameObject.GetComponent<Image>();
    }
    private void Start()
    {
        if (targetGraphic == null)
        {
            Reset();
        }
        if (autoPlay)
        {
            Play();
        }
        else
        {
            Stop();
        }
    }
    /// <summary>
    /// Elapsed playback time; Pause keeps it, Stop sets it to zero, and a negative speed makes it
    /// fall.
    /// </summary>
    float timespan;
    private void Update()
    {
        if (playing && spriteDatas != null)
        {
            timespan+= (ignoreTimeScale? Time.unscaledDeltaTime:Time.deltaTime)*speed;
            FreshSprite();
            // Full cycles are frames / spriteCount using integer division, and Abs lets negative
            // time count too. Example: 12 fps, 6 sprites and loop 2 reach frame 12 at 1 s, which
            // gives 2 cycles, so Stop runs.
            if (loop != -1 && Mathf.Abs((int)(timespan / spriteDatas.frameInterval) / spriteDatas.spriteCount) >= loop)
            {
                Stop();
            }
        }
    }
    /// <summary>
    /// 依timespan顯示圖片
    /// </summary>
    [ContextMenu("Play")]
    public void FreshSprite()
    {
        spriteIndex = ClampSpriteIndex((int)(timespan / spriteDatas.frameInterval));
        targetGraphic.sprite = spriteDatas[spriteIndex];
    }
    /// <summary>
    /// 只取有圖片範圍內的資料
    /// </summary>
    private int ClampSpriteIndex(int index)
    {
        // Negative frames from a negative speed wrap backward; for example, -1 with 6 sprites
        // becomes 5.
        while (index < 0) {
            index += spriteDatas.spriteCount;
        }
        index %= spriteDatas.spriteCount;
        return index;
    }
    /// <summary>
    /// 播放
    /// </summary>
    [ContextMenu("Play")]
    public void Play()
    {
        Play(this.loop);
    }
    /// <summary>
    /// 播放loopTime的次數
    /// </summary>
    public void Play(int loopTime)
    {
        loop = loopTime;
        playing = true;
        if (spriteDatas != null)
        {
            // A count of zero means the data has not been calculated yet; CaculateAnimationInfo
            // also sets frameInterval.
            if (spriteDatas.spriteCount == 0)
            {
                spriteDatas.CaculateAnimationInfo();
            }
            // If the Image still shows the stop sprite after a fresh Stop, or shows the pause
            // sprite, the current frame is displayed at once.
            if ((timespan == 0 && spriteDatas.stopSprite != null && targetGraphic.sprite == spriteDatas.stopSprite)
                || (spriteDatas.pauseSprite != null && targetGraphic.sprite == spriteDatas.pauseSprite))
            {
                FreshSprite();
            }
        }
    }
    /// <summary>
    /// 暫停目前圖片與停止自動更換
    /// </summary>
    [ContextMenu("Pause")]
    public void Pause()
    {
        playing = false;
        if (spriteDatas != null && spriteDatas.pauseSprite != null)
        {
            targetGraphic.sprite = spriteDatas.pauseSprite;
        }
    }
    /// <summary>
    /// 停止並更換停止圖片
    /// </summary>
    [ContextMenu("Stop")]
    public void Stop()
    {
        timespan = 0;
        spriteIndex = 0;
        playing = false;
        if (spriteDatas != null && spriteDatas.stopSprite != null)
        {
            targetGraphic.sprite = spriteDatas.stopSprite;
        }
    }
  
}
