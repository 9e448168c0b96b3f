/*
 * Drives a paged control from pointer drags. While dragging, Update turns the pointer's travel
 * along pointerAxis, scaled by moveScale, into a value added to the value captured at drag start,
 * and derives the page by rounding that travel to whole pageOffset steps from the starting page.
 * After release, Update eases the value toward the current page's value, or only clamps it into
 * range when snapping is off, and takes the nearest wrapped copy of the target when looping. The
 * value is kept relative to where the content started: Init reads Getter once into initOffset, and
 * every write passes value plus initOffset to Setter, which subclasses map onto the content.
 * OnDrag only arms a drag, and OnEndDrag may add a one-page step for a short fast flick and fires
 * the page event when the page changed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 页面拖动
/// </summary>
public class PageSelectDragerTypes : PageSelect, IDragHandler, IEndDragHandler
{
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public bool dragable = true;
    public bool draging;

    /// <summary>
    /// Serialized so it shows in the inspector; Update clears it every frame and sets it again only
    /// when a drag or the easing moved the value, which decides whether TriggerMovingEvent fires.
    /// </summary>
    [SerializeField]
    private bool _inMoving;
    public bool inMoving
    {
        get
        {
            return _inMoving;
        }
        private set
        {
            _inMoving = value;
        }
    }

    public bool snapToPagePosition = true;//对齐到页面
    public RectTransform content;//移动对象
    public Axis valueAxis;//内容移动轴
    public Axis pointerAxis;//鼠标控制轴
    public float moveScale = 0.1f;//鼠标移动到内容的速度
    public float moveSpeed = 5;//移动速度
    public bool useLerpMove = true;


    /// <summary>
    /// Distance in value units between neighbouring pages, so page i sits at i * pageOffset and a
    /// negative value lays pages out in the negative direction; it must be nonzero because
    /// GetPageOffset divides by it.
    /// </summary>
    public float pageOffset = 100;
    private int oldPage;
    /// <summary>
    /// Sign multipliers, 1 or -1, so the pointer direction can be flipped separately for the page
    /// index and for the content value.
    /// </summary>
    public int moveOffsetPageDirection = 1;
    public int moveOffsetValueDirection = 1;
    /// <summary>
    /// The range always spans 0 and the last page's value in whichever order they fall; with
    /// maxPage 5 and pageOffset -100 the last page is at -400, so min is -400 and max is 0.
    /// </summary>
    public float minValueRange { get { return Mathf.Min(0, PageValue(maxPage-1)+0); } }
    public float maxValueRange { get { return Mathf.Max(0, PageValue(maxPage-1)-0); } }

    //------------------------------------------------------------------------------------
    /// <summary>
    /// 用于刚开始初始化的值。记录当前内容的位置，方便跳转时执行相对定位。
    /// </summary>
    private bool inited;
    /// <summary>
    /// Content's axis value captured by Init; nowValue and all page values are measured from it.
    /// </summary>
    public float initOffset;
    public float oldValue;
    [SerializeField]
    private float _nowValue;
    private float nowValue
    {
        get
        {
            Init();
            return _nowValue;
        }
        set
        {
            Init();
            if (clampeValueLimit) {
                // The limit is the page range widened by a quarter page on each side, so with
                // pageOffset 100 and 5 pages the value stays in [-25, 425] and can overshoot an
                // end only slightly.
                value = Mathf.Clamp(value, minValueRange - Mathf.Abs(pageOffset / 4), maxValueRange + Mathf.Abs(pageOffset / 4));
            }
            _nowValue = value;
            value += initOffset;
            Setter = value;
        }
    }

    public float NowPageValue()
    {
        return PageValue(nowPage);
    }

    public float PageValue(int pageIndex)
    {
        return pageIndex * pageOffset;
    }

    public int GetPageOffset(float value)
    {
        // Rounds to whole pages: 149 / 100 gives 1 and 151 / 100 gives 2; Mathf.RoundToInt rounds
        // halves to even, so 50 gives 0 and 150 gives 2.
        return Mathf.RoundToInt(value / pageOffset);
    }

    /// <summary>
    /// Recomputed every frame the control is not being dragged; moveOffset holds the scaled pointer
    /// travel of the current drag and is zeroed when it ends.
    /// </summary>
    public float targetValue;
    public float moveOffset;
    /// <summary>
    /// A release counts as a flick when the drag lasted under this many unscaled seconds and
    /// travelled at least quickPageStepMinOffset value units without reaching another page.
    /// </summary>
    public float quickPageStepDuration = 0.25f;
    public float quickPageStepMinOffset = 30;

    /// <summary>
    /// When looping with restricted movement and a direction mode other than Normal, shifts target
    /// by whole loop lengths until it is within half a loop of current, so the content takes the
    /// short way round; with a loop of 500, current 480 and target 0, the limit is 250, 480 exceeds
    /// it, and target becomes 500, a travel of 20 instead of 480.
    /// </summary>
    public virtual float GetNearstTargetValue(float current, float target) {
        if (!loop || moveType == MovementType.Unrestricted || moveDirectioType == MovementDirectionType.TargetValueDirection) {
            return target;
        }
        float loopOffsetValue = GetLoopOffsetValue();
        int oldDir = System.Math.Sign(current - target);
        float checkLimit = loopOffsetValue * 0.5f;
        if (Mathf.Abs(current - target) < checkLimit) {
            return target;
        }

        if (current > target + checkLimit) {
            while (current > target + checkLimit) {
                target += loopOffsetValue;
            }
        } else if (current < target - checkLimit) {
            while (current < target - checkLimit) {
                target -= loopOffsetValue;
            }
        }
        // In this mode, if the shift put target on the other side of current, target moves one
        // further loop in the direction given by the original sign.
        if (moveDirectioType == MovementDirectionType.IncrementalNearstValueDirection) {
            int newDir = System.Math.Sign(current - target);
            if (oldDir != newDir) {
                target += loopOffsetValue * oldDir;
            }
        }

        return target;
    }
    public virtual float GetLoopOffsetValue()
    {
        // One full loop is the page count times the page size, as a positive number; 5 pages of
        // 100 give 500.
        return Mathf.Abs(maxPage * pageOffset);
    }
    //------------------------------------------------------------------------------------
    /// <summary>
    /// 指针临时创建的位置
    /// </summary>
    public RectTransform _pointerTransform;

    public RectTransform pointerTransform
    {
        get
        {
            // Created lazily as a centred child with identity rotation and unit scale, so after
            // placing it at the pointer's world position its localPosition is the pointer in this
            // object's local space.
            if (_pointerTransform == null)
            {
                _pointerTransform = new GameObject("pointerTransform").AddComponent<RectTransform>();
                _pointerTransform.anchorMin = Vector2.one * .5f;
                _pointerTransform.anchorMax = Vector2.one * .5f;
                _pointerTransform.pivot = Vector2.one * .5f;
                _pointerTransform.SetParent(transform);
                _pointerTransform.localPosition = Vector3.zero;
                _pointerTransform.localRotation = Quaternion.identity;
                _pointerTransform.localScale = Vector3.one;
            }
            return _pointerTransform;
        }
    }
    private Canvas _rootCanvas;
    public Canvas rootCanvas
    {
        get
        {
            if (_rootCanvas == null)
            {
                // Found once and cached; GetComponentInParent also checks this object itself.
                _rootCanvas = GetComponentInParent<Canvas>();
            }
            return _rootCanvas;
        }
    }

    private Vector3 oldPointerLocalPosition;
    /// <summary>
    /// RectTransform位置获取方法
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    public Vector3 GetRectTransformPosition(PointerEventData eventData)
    {
        // The screen point comes from the event when there is one, otherwise from the mouse
        // position while any touch is down; with neither, the helper keeps its last position.
        if (eventData != null)
        {
            pointerScreenPosition = eventData.position;
        }
        else if (Input.touchCount != 0)
        {
            pointerScreenPosition = Input.mousePosition;
        }
        else {
            return pointerTransform.position;
        }

        // With a camera, the screen point is projected at this object's depth from that camera so
        // it lands on the canvas plane; without one, screen coordinates are used directly as world
        // coordinates.
        if (rootCanvas.worldCamera != null)
        {
            pointerScreenPosition.z = rootCanvas.worldCamera.WorldToScreenPoint(transform.position).z;
            pointerWorldPosition = rootCanvas.worldCamera.ScreenToWorldPoint(pointerScreenPosition);
        }
        else
        {
            pointerScreenPosition.z = transform.position.z;
            pointerWorldPosition = pointerScreenPosition;
        }
        pointerTransform.position = pointerWorldPosition;
        return pointerTransform.position;
    }
    private Vector3 pointerScreenPosition;
    private Vector3 pointerWorldPosition;

    public float nowPointDownTime;
    /// <summary>
    /// 获取移动值
    /// </summary>
    /// <returns></returns>
    private float GetMoveOffset()
    {
        // Travel since the drag began, in this object's local space, scaled and read on
        // pointerAxis; a 300-unit move in x with moveScale 0.1 gives 30.
        Vector3 offset = (pointerTransform.localPosition - oldPointerLocalPosition) * moveScale;
        return GetValue(offset, pointerAxis);
    }

    protected virtual void Start()
    {
        Init();
    }

    public void Init()
    {
        // Runs only once; the content's current axis value becomes initOffset and the relative
        // value starts at 0, so the first write leaves the content where it was.
        if (inited)
        {
            return;
        }
        _nowValue = Getter;
        initOffset = _nowValue;
        _nowValue = 0;
        inited = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!enabled || !dragable)
        {
            return;
        }
        GetRectTransformPosition(eventData);
        // Arms only once per gesture and only when the event system reports a real drag,
        // snapshotting value, page and pointer position and restarting the flick timer.
        if (!draging && eventData.dragging)
        {
            oldValue = nowValue;
            oldPage = nowPage;
            nowPointDownTime = 0;
            oldPointerLocalPosition = pointerTransform.localPosition;
            draging = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!enabled || !dragable)
        {
            return;
        }
        // A null event is accepted; the pointer helper then keeps its last position.
        if (eventData != null)
        {
            GetRectTransformPosition(eventData);
        }
        draging = false;
        moveOffset = GetMoveOffset();
        // A flick's step sign follows pageOffset * moveOffset * moveOffsetPageDirection:
        // pageOffset 100, moveOffset -40 and direction 1 give a step of -1.
        if (nowPage == oldPage && nowPointDownTime < quickPageStepDuration && Mathf.Abs(moveOffset) >= quickPageStepMinOffset) {
            int step = pageOffset * moveOffset * moveOffsetPageDirection > 0 ? 1 : -1;
            SetAndClampNowPageIndex(nowPage + step);
        }
        // The next drag starts from the page's exact value, not from wherever the content is
        // mid-ease.
        oldValue = NowPageValue();
        moveOffset = 0;
        // The page event fires only when the gesture ended on a different page from where it
        // started.
        if (oldPage != nowPage)
        {
            TriggerPageEndDragEvent();
        }
    }

    private void Update()
    {
        inMoving = false;
        if (draging)
        {
            // Unscaled time, so a zero time scale does not freeze dragging, flick timing or
            // easing.
            nowPointDownTime += Time.unscaledDeltaTime;
            moveOffset = GetMoveOffset();
            // The page follows the travel rounded to pages from the starting page: travel 160 with
            // pageOffset 100 gives RoundToInt(1.6) = 2 pages.
            SetAndClampNowPageIndex(oldPage + moveOffsetPageDirection * GetPageOffset(moveOffset));
            nowValue = oldValue + moveOffsetValueDirection * moveOffset;
            inMoving = true;
        }
        else
        {
            if (snapToPagePosition)
            {
                targetValue = GetNearstTargetValue(nowValue, NowPageValue());
            }
            else
            {
                // Without snapping, the value stays where it was released unless it lies outside
                // the page range, in which case it eases back to the nearer end.
                targetValue = nowValue;
                if (targetValue < minValueRange)
                {
                    targetValue = minValueRange;
                }
                else if (targetValue > maxValueRange)
                {
                    targetValue = maxValueRange;
                }
            }

            if (nowValue != targetValue)
            {
                // Differences of 0.1 or less are snapped straight to the target, so the easing
                // cannot trail on forever.
                if (Mathf.Abs(nowValue - targetValue) > 0.1f)
                {
                    if (useLerpMove)
                    {
                        // The lerp covers a moveSpeed * deltaTime share of the remaining gap, so
                        // its speed is about gap * moveSpeed; once that falls below the segment,
                        // e.g. 100 * 5 * 0.01 = 5 units per second, the remaining gap is covered
                        // at that constant speed.
                        float moveSegementValue = Mathf.Abs(pageOffset * moveSpeed * 0.01f);
                        if (Mathf.Abs(nowValue - targetValue) * moveSpeed < moveSegementValue)
                        {
                            nowValue = Mathf.MoveTowards(nowValue, targetValue, moveSegementValue * Time.unscaledDeltaTime);
                        }
                        else
                        {
                            nowValue = Mathf.Lerp(nowValue, targetValue, moveSpeed * Time.unscaledDeltaTime);
                        }
                    }
                    else
                    {
                        // Without lerp, the value moves at a constant moveSpeed units per second.
                        nowValue = Mathf.MoveTowards(nowValue, targetValue, moveSpeed * Time.unscaledDeltaTime);
                    }
                    inMoving = true;
                }
                else
                {
                    nowValue = targetValue;
                }
            }
        }
        if (inMoving)
        {
            TriggerMovingEvent();
        }
    }

    public override void FixToPagePosition()
    {
        // Jumps to the current page's value at once, with no easing.
        nowValue = NowPageValue();
    }
    //======================
    #region abstract
    /// <summary>
    /// 轴读取器
    /// </summary>
    protected virtual float Getter
    {
        get
        {
            // The base reads 0 and ignores writes, so the control only moves content in a subclass
            // that overrides both.
            return 0;
        }
    }
    /// <summary>
    /// 轴设置器
    /// </summary>
    protected virtual float Setter
    {
        set
        {
        }
    }
    #endregion
    //======================
    #region static utils
    /// <summary>
    /// 获取轴数据
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="axis"></param>
    /// <returns></returns>
    public static float GetValue(Vector3 vector, Axis axis)
    {
        // An unknown enum value logs an error and reads as 0.
        switch (axis)
        {
            case Axis.X:
                return vector.x;
            case Axis.Y:
                return vector.y;
            case Axis.Z:
                return vector.z;
        }
        Debug.LogError("Error Axis :" + axis);
        return 0;
    }
    /// <summary>
    /// 设置轴数据
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="axis"></param>
    /// <param name="value"></param>
    public static void SetValue(ref Vector3 vector, Axis axis, float value)
    {
        // An unknown enum value logs an error and leaves the vector unchanged.
        switch (axis)
        {
            case Axis.X:
                vector.x = value;
                break;
            case Axis.Y:
                vector.y = value;
                break;
            case Axis.Z:
                vector.z = value;
                break;
            default:
                Debug.LogError("Error Axis :" + axis);
                break;
        }
    }
    #endregion

}
