/*
 * Moves one Transform property (anchored position, world or local position, world or local Euler
 * rotation, or local scale) toward a show value or a hide value. Toggle sets inShowing and
 * refreshes at once, and Update calls FreshItem every frame. In play mode FreshItem steps nowValue
 * toward targetValue with MoveTowards at targetSpeed units per unscaled second. Outside play mode,
 * or when withoutTween is set, it snaps straight to the target. nowValue reads and writes
 * whichever property itemType selects, and the static helpers toggle lists or compare an item with
 * its target.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 目标节点
/// TweenItemItem 可切换值的节点
/// </summary>

public class ToggleItem : MonoBehaviour
{
    public enum ItemType
    {
        //使用UI节点
        AnchoredPosition3D,
        //使用世界坐标的物体
        Position,
        //使用世界欧拉角坐标的物体
        EulerAngle,
        //使用本地坐标的物体
        LocalPosition,
        //使用本地欧拉角坐标的物体
        LocalEulerAngle,
        ////使用缩放
        LocalScale,
    }
#pragma warning disable 0414
    //仅仅是为了警告
    private RectTransform _tweenItemRectRoot;
#pragma warning restore 0414
    //正在展示的可切换目标
    public Transform tweenItemRoot;

    //可切换的节点目标值类型
    public ItemType itemType;
    //正在展示时的目标值
    public Vector3 showValue;
    //正在隐藏时的目标值
    public Vector3 hideValue;
    //正在显示时的速度
    public float showSpeed = 500f;
    //正在隐藏时的速度
    public float hideSpeed;
    //是否正在显示
    public bool inShowing;
    //内部缓存值
    Vector3 _cacheValue;
    /// <summary>
    /// The cast gives null when tweenItemRoot is a plain Transform, so AnchoredPosition3D mode
    /// needs a RectTransform root; the cast is retried on each access while the cache is still
    /// null.
    /// </summary>
    public RectTransform tweenItemRectRoot
    {
        get
        {
            if (_tweenItemRectRoot == null
                && tweenItemRoot != null)
            {
                _tweenItemRectRoot = tweenItemRoot as RectTransform;
            }
            return _tweenItemRectRoot;
        }
    }
    /// <summary>
    /// 当前值
    /// </summary>
    public Vector3 targetValue
    {
        get
        {
            // The value is picked only by inShowing, so changing show or hide values while an item
            // moves retargets it at once.
            return inShowing ? showValue : hideValue;
        }
    }
    /// <summary>
    /// 当前变化速度
    /// </summary>
    public float targetSpeed
    {
        get
        {
            // A hideSpeed of 0 or below falls back to showSpeed, so hiding uses the show speed
            // unless a positive hideSpeed is set.
            if (inShowing || hideSpeed <= 0f)
            {
                return showSpeed;
            }
            return hideSpeed;
        }
    }
    /// <summary>
    /// 当前项目应有的值
    /// </summary>
    public Vector3 nowValue
    {
        get
        {
            if (tweenItemRoot == null)
            {
                _cacheValue = Vector3.zero;
                return _cacheValue;
            }
            switch (itemType)
            {
                case ItemType.AnchoredPosition3D:
                    _cacheValue = tweenItemRectRoot.anchoredPosition3D;
                    break;
                case ItemType.Position:
                    _cacheValue = tweenItemRoot.position;
                    break;
                case ItemType.EulerAngle:
                    //之所以加载这个判断。不知道为什么。当物体旋转角度在视野范围外的时候，取值会是0，然后再进视野就好使了
                    if (!Application.isPlaying || _cacheValue == Vector3.zero)
                    {
                        _cacheValue = tweenItemRoot.rotation.eulerAngles;
                    }
                    break;
                case ItemType.LocalPosition:
                    _cacheValue = tweenItemRoot.localPosition;
                    break;
                case ItemType.LocalEulerAngle:
                    //之所以加载这个判断。不知道为什么。当物体旋转角度在视野范围外的时候，取值会是0，然后再进视野就好使了
                    if (!Application.isPlaying || _cacheValue == Vector3.zero)
                    {
                        _cacheValue = tweenItemRoot.localRotation.eulerAngles;
                    }
                    break;
                case ItemType.LocalScale:
                    _cacheValue = tweenItemRoot.localScale;
                    break;
                default:
                    _cacheValue = Vector3.zero;
                    Debug.Log("Unknow Type");
                    break;
            }
            return _cacheValue;
        }
        set
        {
            if (tweenItemRoot == null)
            {
                return;
            }
            // The value is cached before it is applied, so the next Euler read in play mode
            // returns exactly these angles.
            _cacheValue = value;
            switch (itemType)
            {
                case ItemType.AnchoredPosition3D:
                    tweenItemRectRoot.anchoredPosition3D = value;
                    break;
                case ItemType.Position:
                    tweenItemRoot.position = value;
                    break;
                case ItemType.EulerAngle:
                    tweenItemRoot.rotation = Quaternion.Euler(value);
                    break;
                case ItemType.LocalPosition:
                    tweenItemRoot.localPosition = value;
                    break;
                case ItemType.LocalEulerAngle:
                    tweenItemRoot.localRotation = Quaternion.Euler(value);
                    break;
                case ItemType.LocalScale:
                    tweenItemRoot.localScale = value;
                    break;
                default:
                    Debug.Log("Unknow Type", gameObject);
                    break;
            }
        }
    }

    public void Reset()
    {
        // Assumes a RectTransform on this object; the show and hide values both start at its
        // current anchored position.
        tweenItemRoot = GetComponent<RectTransform>();
        showValue = tweenItemRectRoot.anchoredPosition3D;
        hideValue = tweenItemRectRoot.anchoredPosition3D;
    }

    void Start()
    {
    }

    void Update()
    {
        FreshItem();
    }
    /// <summary>
    /// 切换显示
    /// </summary>
    public void ToggleInverse()
    {
        ToggleInverse(false);
    }
    public void ToggleInverse(bool withoutTween)
    {
        Toggle(!inShowing, withoutTween);
    }

    public void Toggle(bool show)
    {
        Toggle(show, false);
    }
    /// <summary>
    /// 通过判断当前Item正在显示还是隐藏，设置值为函数自带的默认值
    /// </summary>
    /// <param name="show"></param>
    public void Toggle(bool show, bool withoutTween)
    {
        inShowing = show;
        FreshItem(withoutTween);
    }

    /// <summary>
    /// 刷新当前值
    /// </summary>
    public void FreshItem(bool withoutTween = false)
    {
        if (!withoutTween && Application.isPlaying)
        {
            // For example, a distance of 1000 at showSpeed 500 and 60 frames per second moves
            // about 8.33 per frame and arrives in about two seconds. Unscaled time keeps it moving
            // while timeScale is 0.
            nowValue = Vector3.MoveTowards(nowValue, targetValue, targetSpeed * Time.unscaledDeltaTime);
        }
        else
        {
            //非播动模式下
            nowValue = targetValue;
        }
    }
    public void GetShowValue()
    {
        // Captures the current property value as the show value, for setting it up in the
        // inspector.
        showValue = nowValue;
    }
    public void SetToShowValue()
    {
        // Jumps to the show value with no tween.
        Toggle(true, true);
    }

    public void GetHideValue()
    {
        hideValue = nowValue;
    }

    public void SetToHideValue()
    {
        Toggle(false, true);
    }

    /// <summary>
    /// Null or empty lists do nothing; the list is copied to an array and null entries are skipped.
    /// </summary>
    public static void Toggle(List<ToggleItem> list, bool show, bool withoutTween = false)
    {
        if (list != null && list.Count > 0)
        {
            Toggle(list.ToArray(), show, withoutTween);
        }
    }
    public static void Toggle(ToggleItem[] list, bool show, bool withoutTween = false)
    {
        for (var i = 0; i < list.Length; i++)
        {
            ToggleItemState(list[i], show, withoutTween);
        }
    }
    public static void ToggleItemState(ToggleItem item, bool show, bool withoutTween = false)
    {
        if (item != null)
        {
            item.Toggle(show, withoutTween);
        }
    }
    public static bool InActioning(ToggleItem item, float epsilonValue = 0.001f)
    {
        if (item == null)
        {
            return false;
        }
        // Returns true when the current value is within epsilonValue (default 0.001) of the
        // target, and false for a null item.
        return (item.nowValue - item.targetValue).magnitude < epsilonValue ? true : false;
    }
}
