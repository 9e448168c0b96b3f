using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 紀錄所有要切換的圖的數據
/// </summary>
public class SpriteAnimationData : MonoBehaviour
{
    /// <summary>
    /// 備使用的圖面的數量
    /// </summary>
    public int spriteCount;
    /// <summary>
    /// 已運算的播放時間總時間
    /// </summary>
    public string animationLength = string.Empty;
    private float length;
    /// <summary>
    /// 每秒播放圖片的數量
    /// </summary>
    public int fpsCountPerSecond = 12;
    /// <summary>
    /// 兩張圖中換影格的時間
    /// </summary>
    public float frameInterval;
    /// <summary>
    /// 要使用的圖片清單
    /// </summary>
    public List<Sprite> spriteList = new List<Sprite>();
    /// <summary>
    /// 停止時顯示的圖片
    /// </summary>
    public Sprite stopSprite;
    /// <summary>
    /// 暫停時顯示的圖片
    /// </summary>
    public Sprite pauseSprite;
    /// <summary>
    /// 取用備用清單中的指定圖片
    /// </summary>
    public Sprite this[int index]
    {
        get
        {
            if (spriteList.Count <= index || index < 0)
            {
                return null;
            }
            return spriteList[index];
        }
    }
    /// <summary>
    /// 計算播放完整的總時間
    /// </summary>
    [ContextMenu("CaculateAnimationInfo")]
    public void CaculateAnimationInfo()
    {
        spriteCount = spriteList.Count;
        length = (int)((spriteList.Count * 100f) / fpsCountPerSecond) / 100f;
        animationLength = length + " seconds";
        frameInterval = 1f / fpsCountPerSecond;
    }
}
