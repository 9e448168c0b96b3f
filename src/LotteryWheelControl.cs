/*
 * Animates the draw as a wheel turning under a fixed selector. ApplyLayout divides the circle into
 * equal slices and turns item i back by i slices. ExcuteAction rotates the root forward to the
 * target's slice plus extra turns and calls Finish when done. GetCurrentPointElementIndex reads
 * the root angle back into an item index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 輪盤抽獎
/// LotteryWheelControl.cs
/// </summary>
public class LotteryWheelControl : LotteryBaseControl
{
    public float selectorRotationOffset;            // 指針位移
    public Transform rotationRoot;					// 轉動root
    public float elementAngleValue = 30f;			// 物件角度

	public int additionRoundCount = 2;				// 額外轉動圈數
	public RotateMode rotateMode = RotateMode.FastBeyond360;		// 轉動模式

	/// <summary>
	/// 轉動執行
	/// </summary>
	protected override void ExcuteAction()
	{
		base.ExcuteAction ();

        // Example: 8 items give 45 degrees per slice, so target 3 with offset 0 gives 135, and 2
        // extra rounds make 855.
        float angleValue = elementAngleValue * targetElementIndex + selectorRotationOffset;

		// FastBeyond360 lets the tween travel the full extra turns instead of taking the shortest
		// way.
		SetEase (rotationRoot.DOLocalRotate(Vector3.forward * ( angleValue  + additionRoundCount * 360), duration, rotateMode)
            // 執行完畢事件
            .OnComplete(Finish)
			// 略過時間縮放
			.SetUpdate(ignoreTimeScale));
	}


    /// <summary>
    /// 載入物件
    /// </summary>
	public override void ApplyLayout()
	{
		base.ApplyLayout ();
        // 設定轉動角度
        elementAngleValue = 360f / items.Count;
		for (int i = 0; i < items.Count; i++) {
			LotteryWheelElement item = items [i] as LotteryWheelElement;
            item.SetAngleView (elementAngleValue);
            // Item i is turned back by i slices, so turning the root forward by i slices brings it
            // under the selector.
            item.transform.localEulerAngles = -Vector3.forward * elementAngleValue * i;

            // 物件顏色
            if (wheelColorDatas.Count > 0)
            {
                // Colour sets cycle over the items, e.g. with 2 sets the items alternate.
                item.SetColorView(wheelColorDatas[i % wheelColorDatas.Count].bgColor);
            }
        }
	}

	/// <summary>
	/// 取得當前點
	/// </summary>
	/// <returns></returns>
	public override int GetCurrentPointElementIndex ()
	{
        float angle = rotationRoot.localEulerAngles.z - selectorRotationOffset;
        // Inverts the spin: a z of 855 reads back as 135, and 135 / 45 gives 3; the double modulo
        // keeps negative results in range.
        int index = Mathf.RoundToInt(angle / elementAngleValue);
        if (items.Count > 0)
        {
            index = ((index % items.Count) + items.Count) % items.Count;
        }
		return index;
	}

    /// <summary>
    /// 輪盤顏色結構 (以圈為單位)
    /// </summary>
    [System.Serializable]
    public class WheelColorData
    {
        public List<Color> bgColor = new List<Color>();

    }
    public List<WheelColorData> wheelColorDatas = new List<WheelColorData>();

}
