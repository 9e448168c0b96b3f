/*
 * Shapes one wheel slice by setting its fill amount and rotation from the slice angle, and colours
 * its fill images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 輪盤物件
/// LotteryWheelElement.cs
/// </summary>
public class LotteryWheelElement : LotteryBaseElement 
{
    public Transform bgItemParent;              // 背景物件
    public List<Image> bgFills = new List<Image>();


    /// <summary>
    /// 輪盤圖像設定
    /// </summary>
    /// <param name="angle"></param>
    public void SetAngleView( float angle)
    {
        // Each fill covers one slice, e.g. 45 degrees gives 0.125.
        float amount = angle / 360f;
        for (int i = 0; i < bgFills.Count; i++)
        {
            bgFills[i].fillAmount = amount;
        }
        if (bgItemParent != null)
        {
            // The background is turned back by half a slice relative to the element.
            bgItemParent.localEulerAngles = Vector3.back * angle * 0.5f;
        }

    }

    /// <summary>
    /// 輪盤圖像顏色
    /// </summary>
    /// <param name="colors"></param>
    public void SetColorView( List<Color> colors)
    {
        for (int i=0;i< bgFills.Count; i++)
        {
            // colors needs at least one entry for each fill image.
            bgFills[i].color = colors[i];
        }

    }
}
