/*
 * Lays out the active children of targetRoot on concentric rings, giving each one a radius, an
 * angle around the ring axis and a height along that axis. It runs in play mode, and in the editor
 * too when executeInEditModeFlag is set. Update asks CheckNeedSortPosition whether any setting, or
 * the number of active children, differs from the copies kept in the underscore fields. If
 * something differs, SetElementPosition refreshes those copies through CacheSettingValues and
 * places every active child. GetCircleIndexInfo turns a running index into a ring and a slot,
 * GetValue builds each value from a base plus an arithmetic series per ring, and SetItem turns the
 * angle, radius and height into a local position and rotation.
 */
using UnityEngine;

/// <summary>
/// 輸入物件設置，在一個環形區域里均勻設置所有子物件，同時提供角度，可核心角度
/// </summary>

[ExecuteInEditMode]
public class SetPositionCircles: MonoBehaviour
{
    /// <summary>
    /// 根節點，其下啟動的子物件會被排列
    /// </summary>
    public Transform targetRoot;

    /// <summary>
    /// 剩餘啟動物件
    /// </summary>
    public int activeCount;

    /// <summary>
    ///編輯器模式下也檢測
    /// </summary>
    public bool executeInEditModeFlag;
    public enum Axis
    {
        X, Y, Z
    }

    /// <summary>
    /// 正面視埸的旋轉軸
    /// </summary>
    public Axis forwardAxis = Axis.Z;
    /// <summary>
    /// The private underscore copies hold the values used by the last layout;
    /// CheckSettingValuesChange compares each public field with its copy, so editing any of them in
    /// the inspector triggers a new layout on the next Update.
    /// </summary>
    private Axis _forwardAxis = Axis.Z;
    /// <summary>
    /// 環形旋轉的軸心
    /// </summary>
    public Axis circleAxis = Axis.Y;
    private Axis _circleAxis = Axis.Y;


    /// <summary>
    /// Number of slots in ring 0; ring n holds max(1, circleElementInitCount +
    /// circleElementCountOffset * n), so settings of 4 and 2 give rings of 4, 6, 8 elements.
    /// </summary>
    public int circleElementInitCount;
    private int _circleElementInitCount ;
    public int circleElementCountOffset;
    private int _circleElementCountOffset ;
    /// <summary>
    ///  一個圈裡的半徑設置
    /// </summary>
    public Vector3 radiuSetting;
    private Vector3 _radiuSetting;
    /// <summary>
    /// 每個圈之間的半徑設置
    /// </summary>
    public Vector3 radiuSettingBetweenCircle;
    private Vector3 _radiuSettingBetweenCircle;

    /// <summary>
    /// When true, angles are spread evenly round each ring, and only rotationSetting.x and
    /// rotationSettingBetweenCircle.x are used, as a start offset.
    /// </summary>
    public bool averangeRotationInSameCircle = true;
    private bool _averangeRotationInSameCircle = true;
    /// <summary>
    /// 一個圈裡的角度設置
    /// </summary>
    public Vector3 rotationSetting;
    private Vector3 _rotationSetting;
    /// <summary>
    /// 每個圈之間的角度設置
    /// </summary>
    public Vector3 rotationSettingBetweenCircle;
    private Vector3 _rotationSettingBetweenCircle;

    /// <summary>
    /// 一個圈里的高度設置
    /// </summary>
    public Vector3 positionSetting;
    private Vector3 _positionSetting;
    /// <summary>
    /// 每個圈之間的高度設置
    /// </summary>
    public Vector3 positionSettingBetweenCircle;
    private Vector3 _positionSettingBetweenCircle;

    private void Reset()
    {
        // Unity calls Reset when the component is added or reset, so by default the object's own
        // children are arranged.
        targetRoot = transform;
    }
    private void Start()
    {
        
    }

    void Update()
    {
        // ExecuteInEditMode lets Update run in the editor, but there a layout happens only if
        // executeInEditModeFlag is set.
        if (executeInEditModeFlag || Application.isPlaying)
        {
            if (this.CheckNeedSortPosition())
            {
                this.SetElementPosition();
            }
        }
    }
    /// <summary>
    /// 檢測目前數值與設置中的數值是否改變，或刪除
    /// </summary>
    public bool CheckNeedSortPosition()
    {
        if (targetRoot == null)
        {

            return false;
        }
        if (CheckSettingValuesChange()!=false)
        {
            return true;
        }
        
        return false;
    }

    private bool CheckSettingValuesChange()
    {
        // activeCount is compared with a fresh count, so enabling or disabling a child triggers a
        // new layout even if no setting changed.
        if (_forwardAxis != forwardAxis
            || _circleAxis != circleAxis
            || _circleElementInitCount != circleElementInitCount
            || _circleElementCountOffset != circleElementCountOffset
            || _radiuSetting != radiuSetting
            || _radiuSettingBetweenCircle != radiuSettingBetweenCircle
            || _averangeRotationInSameCircle != averangeRotationInSameCircle
            || _rotationSetting != rotationSetting
            || _rotationSettingBetweenCircle != rotationSettingBetweenCircle
            || _positionSetting != positionSetting
            || _positionSettingBetweenCircle != positionSettingBetweenCircle
            || activeCount != GetActiveCount(targetRoot)
            )
        {
            return true;
        }
        return false;
    }
    public void CacheSettingValues()
    {
        _forwardAxis = forwardAxis;
        _circleAxis = circleAxis;
        _circleElementInitCount = circleElementInitCount;
        _circleElementCountOffset = circleElementCountOffset;
        _radiuSetting = radiuSetting;
        _radiuSettingBetweenCircle = radiuSettingBetweenCircle;
        _averangeRotationInSameCircle = averangeRotationInSameCircle;
        _rotationSetting = rotationSetting;
        _rotationSettingBetweenCircle = rotationSettingBetweenCircle;
        _positionSetting = positionSetting;
        _positionSettingBetweenCircle = positionSettingBetweenCircle;
        // activeCount is refreshed here as well, so the count check stays false until a child is
        // toggled again.
        activeCount = GetActiveCount(targetRoot);

    }
    /// <summary>
    /// 排列物件
    /// </summary>
    [ContextMenu("SetElementPosition")]
    public void SetElementPosition()
    {
        if (targetRoot == null)
        {
            return;
        }
        // The value is clamped before CacheSettingValues, so the cached copy matches the clamped
        // field and the change check does not fire every frame.
        if (circleElementInitCount < 1)
        {
            circleElementInitCount = 1;
        }
        CacheSettingValues();
        // index counts only active children, so inactive ones take no slot and keep their current
        // transforms.
        int index = 0;
        for (int i = 0; i < targetRoot.childCount; i++)
        {
            if (targetRoot.GetChild(i).gameObject.activeSelf == false)
            {
                continue;
            }

           
            int indexInCircle = index;
            int circleElementCount = 0;
            // Example: with 4 per ring and an offset of 2, index 7 becomes ring 1, with
            // indexInCircle 3 and circleElementCount 6.
            int circleIndex= GetCircleIndexInfo(ref indexInCircle, circleElementInitCount,circleElementCountOffset , out circleElementCount);
            float rotation = 0;
            if (averangeRotationInSameCircle)
            {
                // Example: with 6 slots, slot 3 gets 360 / 6 * 3 = 180 degrees, and then this
                // ring's start offset is added.
                rotation += 360f / circleElementCount * indexInCircle;
                rotation += GetInitValue(indexInCircle, circleIndex, rotationSetting.x, rotationSettingBetweenCircle.x);
            }
            else
            {
                // In this mode the angle follows the same base-plus-series rule as the radius and
                // the height.
                rotation = GetValue(indexInCircle, circleIndex, rotationSetting, rotationSettingBetweenCircle);
            }
            SetItem(targetRoot.GetChild(i), circleAxis
                , GetValue(indexInCircle, circleIndex, radiuSetting, radiuSettingBetweenCircle)
                , rotation
                , GetValue(indexInCircle, circleIndex, positionSetting, positionSettingBetweenCircle)
                , forwardAxis);
            index++;
        }

    }
    /// <summary>
    ///  設置物件
    /// </summary>
    public void SetItem(Transform item, Axis axis, float radiu, float rotation, float circlePosiiton,Axis forwardAxis)
    {
        // Rotating forward about up gives (sin r, 0, cos r), a unit direction on the ring; its y
        // is then replaced by the height.
        var facingRotation = Quaternion.AngleAxis(rotation, Vector3.up);
        var rotationVector = facingRotation * Vector3.forward;
        rotationVector.y = circlePosiiton;
        var pos = Vector3.zero;
        // Because the transform is reset first, the error branch leaves the item at the origin
        // with no rotation, since pos stays zero.
        item.localPosition = Vector3.zero;
        item.localRotation = Quaternion.identity;
        if (axis== Axis.X)
        {
            // The two ring components are moved into the plane normal to the chosen axis, then
            // normalized and scaled to the radius before the height is written on the axis itself,
            // so the height does not change the radius.
            pos.y = rotationVector.z;
            pos.z = rotationVector.x;
            pos =pos.normalized*radiu;
            pos.x = rotationVector.y;
            item.localRotation = Quaternion.Euler(Vector3.right * (rotation - 90) - Vector3.forward*90);  
        }
        else if (axis == Axis.Y)
        {
            // Example for Axis Y, angle 0, radius 2 and height 1: rotationVector is (0, 1, 1), pos
            // becomes (0, 0, 2) and then (0, 1, 2).
            pos.x = rotationVector.x;
            pos.z = rotationVector.z;
            pos = pos.normalized * radiu;
            pos.y = rotationVector.y;
            item.localRotation = Quaternion.Euler(Vector3.up * rotation);
        }
        else if (axis == Axis.Z)
        {
            pos.y = rotationVector.z;
            pos.x = -rotationVector.x;
            pos = pos.normalized * radiu;
            pos.z = rotationVector.y;
            item.localRotation = Quaternion.Euler(Vector3.right*(90+rotation) - Vector3.up * 90 - Vector3.forward * 90);
            // Rotate works relative to the localRotation just assigned, so it must come after that
            // assignment.
            item.Rotate(Vector3.up * 180,Space.Self);
        }
        else
        {
            Debug.LogError("Unknow Axis "+axis,gameObject);
        }

        // forwardAxis adds one more turn in local space after the ring orientation; Z adds none.
        if (forwardAxis == Axis.X)
        {
            item.Rotate(- Vector3.up*90, Space.Self);
        }
        else if (forwardAxis == Axis.Y)
        {
            item.Rotate(Vector3.right * 90, Space.Self);
        }
        // The position is written last, after all the rotation steps.
        item.localPosition = pos;
    }
    /// <summary>
    /// 取剩餘啟動物件數量
    /// </summary>
    private int GetActiveCount(Transform root)
    {
        int result = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            // activeSelf reads the child's own flag, so a child that is disabled only through a
            // disabled parent still counts.
            if (root.GetChild(i).gameObject.activeSelf==false)
            {
                continue;
            }
            result++;
            
        }
        return result;
        
    }
    /// <summary>
    /// 取物件的圈的資訊
    /// </summary>
    /// <param name="index">目前啟動物件的索引值，回傳時為在圈里的索引值</param>
    /// <param name="circleInitElementCount">每個圈的物件到時設置</param>
    /// <param name="circleElementCount">目前這個圈有多少啟動物件</param>
    /// <returns>第幾個圈</returns>
    private static int GetCircleIndexInfo(ref int index, int circleInitElementCount, int circleElementCountOffset,out int circleElementCount)
    {
        int result = 0;
        circleElementCount = circleInitElementCount;
        // Each pass removes one full ring and moves to the next; Mathf.Max keeps every later ring
        // at one slot or more, so a negative offset cannot produce a ring size of zero or less.
        while (index >= circleElementCount)
        {
            index -= circleElementCount;
            result++;
            circleElementCount = Mathf.Max(1, circleInitElementCount + circleElementCountOffset*result);
        }
        return result;
    }
    /// <summary>
    /// 取值
    /// </summary>
    /// <param name="indexInCircle">在圈里的索引值</param>
    /// <param name="circleIndex">第幾個圈</param>
    /// <param name="valueSettingInCircle">所有數值設置的可能性</param>
    /// <param name="valuseSettingBetweenCircle">所有數值跟換環後再設置的可能性</param>
    private static float GetValue(int indexInCircle,int circleIndex
        , Vector3 valueSettingInCircle, Vector3 valuseSettingBetweenCircle)
    {
        // The x components feed GetInitValue and the y and z components feed GetOffsetValue; the
        // two parts are added.
        return GetInitValue(indexInCircle, circleIndex, valueSettingInCircle.x, valuseSettingBetweenCircle.x)
            + GetOffsetValue(indexInCircle, circleIndex, valueSettingInCircle.y, valueSettingInCircle.z
                    , valuseSettingBetweenCircle.y, valuseSettingBetweenCircle.z);
    }
    /// <summary>
    /// 取物件的等差值
    /// </summary>
    private static float GetOffsetValue(int indexInCircle, int circleIndex,
        float offsetValueInCircle, float offsetIncreaseInCircle,
        float offsetValueBetweenCircle, float offsetIncreasebetweenCircle
        )
    {
           // Sums indexInCircle steps, where the first step is offsetValue and each later step
           // grows by offsetIncrease, both adjusted per ring: n*step + inc*(n-1)*n/2. Example:
           // step 1, increase 0.5, ring 0, slot 3 gives 3 + 0.5*2*3/2 = 4.5; slots 0 and 1 get no
           // increase part.
           return (offsetValueInCircle + offsetValueBetweenCircle * circleIndex) * indexInCircle
            + (indexInCircle - 1 <= 0 ? 0 : (offsetIncreaseInCircle+ offsetIncreasebetweenCircle* circleIndex)* (indexInCircle - 1) * (indexInCircle - 1 + 1) / 2);
    }
    /// <summary>
    /// 取初始值
    /// </summary>
    public static float GetInitValue(int indexInCircle,int circleIndex,float valueInitInCircle,float valueInitOffsetBetweenCircle)
    {
        // The base value grows linearly with the ring index, for example 1 + 0.5 * 2 = 2 for ring
        // 2.
        return  valueInitInCircle+ valueInitOffsetBetweenCircle* circleIndex;
    }

}
