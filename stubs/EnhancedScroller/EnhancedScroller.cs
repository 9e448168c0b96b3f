// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a list in a ScrollRect that asks its delegate for cells and reuses them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Lives beside a ScrollRect. The cells are laid out one after another along the scroll axis
    /// in the ScrollRect's content (made as "Container" under the viewport when the ScrollRect has
    /// none), separated by <see cref="spacing"/> inside <see cref="padding"/>. Only the cells that
    /// overlap the viewport exist as shown cell views; the others are recycled (kept inactive in the
    /// content) and handed out again by GetCellView for a prefab with the same cellIdentifier.
    /// ScrollPosition is the distance from the start of the content to the start of the viewport.
    /// The viewport's size is its RectTransform's rect (the ScrollRect's viewport, else this object).
    /// Tweens and snapping run on unscaled time.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal,
        }

        /// <summary>
        /// Only five kinds here. EnhancedScroller's own enum also lists many other curves, such as
        /// cubic, bounce and elastic ones.
        /// </summary>
        public enum TweenType
        {
            immediate,
            linear,
            easeInQuad,
            easeOutQuad,
            easeInOutQuad,
        }

        public ScrollDirectionEnum scrollDirection = ScrollDirectionEnum.Vertical;
        public float spacing;
        public RectOffset padding = new RectOffset();
        /// <summary>
        /// When on, after a drag the list settles on the cell under snapWatchOffset once the
        /// ScrollRect's speed drops to snapVelocityThreshold, then raises scrollerSnapped.
        /// </summary>
        public bool snapping;
        public float snapVelocityThreshold = 100f;
        public float snapWatchOffset = 0.5f;
        public float snapJumpToOffset = 0.5f;
        public float snapCellCenterOffset = 0.5f;
        public bool snapUseCellSpacing = true;
        public TweenType snapTweenType = TweenType.easeOutQuad;
        public float snapTweenTime = 0.2f;

        public ScrollerSnappedDelegate scrollerSnapped;
        public ScrollerScrollingChangedDelegate scrollerScrollingChanged;

        [NonSerialized]
        IEnhancedScrollerDelegate _delegate;
        [NonSerialized]
        bool _reloadData;
        [NonSerialized]
        ScrollRect _scrollRect;
        [NonSerialized]
        RectTransform _view;
        [NonSerialized]
        RectTransform _container;
        [NonSerialized]
        List<float> _sizes;
        [NonSerialized]
        List<float> _offsets;
        [NonSerialized]
        float _contentSize;
        [NonSerialized]
        List<EnhancedScrollerCellView> _activeCellViews;
        [NonSerialized]
        List<EnhancedScrollerCellView> _recycledCellViews;
        [NonSerialized]
        float _lastScrollPosition = float.NaN;
        [NonSerialized]
        bool _dragging;
        [NonSerialized]
        bool _snapPending;
        [NonSerialized]
        bool _scrolling;
        [NonSerialized]
        bool _tweening;
        [NonSerialized]
        float _tweenFrom;
        [NonSerialized]
        float _tweenTo;
        [NonSerialized]
        float _tweenTime;
        [NonSerialized]
        float _tweenDuration;
        [NonSerialized]
        TweenType _tweenType;
        [NonSerialized]
        Action _tweenComplete;

        /// <summary>
        /// The data source; setting it reloads the data on the next frame.
        /// </summary>
        public IEnhancedScrollerDelegate Delegate
        {
            get { return _delegate; }
            set
            {
                _delegate = value;
                _reloadData = true;
            }
        }

        public ScrollRect ScrollRect
        {
            get
            {
                Init();
                return _scrollRect;
            }
        }

        bool Vertical
        {
            get { return scrollDirection == ScrollDirectionEnum.Vertical; }
        }

        /// <summary>
        /// Size of the viewport along the scroll axis.
        /// </summary>
        public float ScrollRectSize
        {
            get
            {
                Init();
                if (_view == null)
                {
                    return 0f;
                }
                Rect r = _view.rect;
                return Vertical ? r.height : r.width;
            }
        }

        /// <summary>
        /// How far the list can scroll: content size minus viewport size (at least 0).
        /// </summary>
        public float ScrollSize
        {
            get
            {
                Init();
                return Mathf.Max(0f, _contentSize - ScrollRectSize);
            }
        }

        /// <summary>
        /// Read-only in this stub; EnhancedScroller also lets the scroll position be set through
        /// this property.
        /// </summary>
        public float ScrollPosition
        {
            get
            {
                Init();
                if (_container == null || _view == null)
                {
                    return 0f;
                }
                Rect r = _view.rect;
                Vector3 p = _container.localPosition;
                return Vertical ? p.y - r.yMax : r.xMin - p.x;
            }
        }

        public float NormalizedScrollPosition
        {
            get
            {
                float size = ScrollSize;
                return size > 0f ? ScrollPosition / size : 0f;
            }
        }

        public Vector2 Velocity
        {
            get { return ScrollRect != null ? _scrollRect.velocity : Vector2.zero; }
        }

        /// <summary>
        /// The ScrollRect's speed along the scroll axis.
        /// </summary>
        public float LinearVelocity
        {
            get
            {
                Vector2 v = Velocity;
                return Vertical ? v.y : v.x;
            }
        }

        public int NumberOfCells
        {
            get
            {
                Init();
                return _sizes.Count;
            }
        }

        public int StartDataIndex
        {
            get { return ActiveIndex(true); }
        }

        public int EndDataIndex
        {
            get { return ActiveIndex(false); }
        }

        int ActiveIndex(bool first)
        {
            Init();
            int result = -1;
            for (int i = 0; i < _activeCellViews.Count; i++)
            {
                int index = _activeCellViews[i].dataIndex;
                if (result < 0 || (first ? index < result : index > result))
                {
                    result = index;
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the delegate again for the number and sizes of the cells, rebuilds the shown cells and
        /// scrolls to scrollPositionFactor (0 = start, 1 = end).
        /// </summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            Init();
            _reloadData = false;
            StopTween(false);
            for (int i = _activeCellViews.Count - 1; i >= 0; i--)
            {
                Recycle(_activeCellViews[i]);
            }
            _activeCellViews.Clear();
            _sizes.Clear();
            _offsets.Clear();
            int count = _delegate != null ? _delegate.GetNumberOfCells(this) : 0;
            float position = Vertical ? padding.top : padding.left;
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                {
                    position += spacing;
                }
                float size = _delegate.GetCellViewSize(this, i);
                _offsets.Add(position);
                _sizes.Add(size);
                position += size;
            }
            _contentSize = position + (Vertical ? padding.bottom : padding.right);
            if (_container != null)
            {
                Vector2 sizeDelta = _container.sizeDelta;
                if (Vertical)
                {
                    sizeDelta.y = _contentSize;
                }
                else
                {
                    sizeDelta.x = _contentSize;
                }
                _container.sizeDelta = sizeDelta;
            }
            if (_scrollRect != null)
            {
                _scrollRect.StopMovement();
            }
            _lastScrollPosition = float.NaN;
            SetScrollPosition(Mathf.Clamp01(scrollPositionFactor) * ScrollSize);
        }

        /// <summary>
        /// A cell view for the delegate to fill: a recycled one with the prefab's cellIdentifier, or a
        /// new copy of the prefab in the container.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            Init();
            if (cellPrefab == null)
            {
                return null;
            }
            for (int i = 0; i < _recycledCellViews.Count; i++)
            {
                EnhancedScrollerCellView recycled = _recycledCellViews[i];
                if (recycled != null && recycled.cellIdentifier == cellPrefab.cellIdentifier)
                {
                    _recycledCellViews.RemoveAt(i);
                    return recycled;
                }
            }
            _recycledCellViews.RemoveAll(c => c == null);
            GameObject go = Instantiate(cellPrefab.gameObject);
            go.transform.SetParent(_container, false);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            return go.GetComponent<EnhancedScrollerCellView>();
        }

        /// <summary>
        /// The shown cell view of a data index, or null when it is not shown.
        /// </summary>
        public EnhancedScrollerCellView GetCellViewAtDataIndex(int dataIndex)
        {
            Init();
            for (int i = 0; i < _activeCellViews.Count; i++)
            {
                if (_activeCellViews[i] != null && _activeCellViews[i].dataIndex == dataIndex)
                {
                    return _activeCellViews[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Index of the cell at a distance from the start of the content.
        /// </summary>
        public int GetCellViewIndexAtPosition(float position)
        {
            Init();
            if (_offsets.Count == 0)
            {
                return -1;
            }
            int index = 0;
            for (int i = 1; i < _offsets.Count; i++)
            {
                if (_offsets[i] - spacing * 0.5f <= position)
                {
                    index = i;
                }
                else
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Scrolls so that the point at cellOffset of the cell (0 = its start, 1 = its end; with
        /// useSpacing the cell counts half the spacing on each side) sits at scrollerOffset of the
        /// viewport (0 = start, 1 = end), within the scroll range; at once, or tweened over
        /// tweenTime. jumpComplete runs when the list got there.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            Init();
            if (_delegate != null && _reloadData)
            {
                ReloadData(NormalizedScrollPosition);
            }
            if (_offsets.Count == 0)
            {
                if (jumpComplete != null)
                {
                    jumpComplete();
                }
                return;
            }
            dataIndex = Mathf.Clamp(dataIndex, 0, _offsets.Count - 1);
            float spanStart = _offsets[dataIndex] - (useSpacing ? spacing * 0.5f : 0f);
            float spanSize = _sizes[dataIndex] + (useSpacing ? spacing : 0f);
            float target = spanStart + cellOffset * spanSize - scrollerOffset * ScrollRectSize;
            target = Mathf.Clamp(target, 0f, ScrollSize);
            StopTween(false);
            if (_scrollRect != null)
            {
                _scrollRect.StopMovement();
            }
            if (tweenType == TweenType.immediate || tweenTime <= 0f)
            {
                SetScrollPosition(target);
                if (jumpComplete != null)
                {
                    jumpComplete();
                }
                return;
            }
            _tweenFrom = ScrollPosition;
            _tweenTo = target;
            _tweenTime = 0f;
            _tweenDuration = tweenTime;
            _tweenType = tweenType;
            _tweenComplete = jumpComplete;
            SetTweening(true);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
            _snapPending = false;
            StopTween(false);
            UpdateScrolling();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            _snapPending = snapping;
        }

        void Update()
        {
            Init();
            if (_reloadData && _delegate != null)
            {
                ReloadData();
            }
            if (_tweening)
            {
                // The tween owns the position: the ScrollRect's own inertia and spring-back stop.
                _scrollRect.StopMovement();
                _tweenTime += Time.unscaledDeltaTime;
                float t = _tweenDuration > 0f ? Mathf.Clamp01(_tweenTime / _tweenDuration) : 1f;
                SetScrollPosition(Mathf.LerpUnclamped(_tweenFrom, _tweenTo, Ease(_tweenType, t)));
                if (t >= 1f)
                {
                    StopTween(true);
                }
            }
            UpdateScrolling();
            if (_snapPending && !_dragging && !_tweening && Mathf.Abs(LinearVelocity) <= snapVelocityThreshold)
            {
                _snapPending = false;
                Snap();
            }
        }

        void LateUpdate()
        {
            if (_container != null && ScrollPosition != _lastScrollPosition)
            {
                Refresh();
            }
        }

        void UpdateScrolling()
        {
            bool scrolling = _dragging || LinearVelocity != 0f;
            if (scrolling != _scrolling)
            {
                _scrolling = scrolling;
                if (scrollerScrollingChanged != null)
                {
                    scrollerScrollingChanged(this, scrolling);
                }
            }
        }

        void Snap()
        {
            if (_offsets.Count == 0)
            {
                return;
            }
            float watch = ScrollPosition + ScrollRectSize * snapWatchOffset;
            int index = GetCellViewIndexAtPosition(watch);
            JumpToDataIndex(index, snapJumpToOffset, snapCellCenterOffset, snapUseCellSpacing, snapTweenType, snapTweenTime, () =>
            {
                if (scrollerSnapped != null)
                {
                    scrollerSnapped(this, index, index);
                }
            });
        }

        static float Ease(TweenType type, float t)
        {
            switch (type)
            {
                case TweenType.easeInQuad:
                    return t * t;
                case TweenType.easeOutQuad:
                    return t * (2f - t);
                case TweenType.easeInOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case TweenType.immediate:
                    return 1f;
                default:
                    return t;
            }
        }

        void StopTween(bool completed)
        {
            if (!_tweening)
            {
                return;
            }
            Action complete = _tweenComplete;
            _tweenComplete = null;
            if (completed)
            {
                SetScrollPosition(_tweenTo);
            }
            SetTweening(false);
            if (completed && complete != null)
            {
                complete();
            }
        }

        /// <summary>
        /// EnhancedScroller raises its scrollerTweeningChanged callback when this state flips; this
        /// stub only stores the flag.
        /// </summary>
        void SetTweening(bool tweening)
        {
            _tweening = tweening;
        }

        void SetScrollPosition(float position)
        {
            if (PlaceContent(position))
            {
                Refresh();
            }
        }

        bool PlaceContent(float position)
        {
            if (_container == null || _view == null)
            {
                return false;
            }
            position = Mathf.Clamp(position, 0f, ScrollSize);
            Rect r = _view.rect;
            Vector3 p = _container.localPosition;
            if (Vertical)
            {
                p.x = r.center.x;
                p.y = r.yMax + position;
            }
            else
            {
                p.x = r.xMin - position;
                p.y = r.center.y;
            }
            _container.localPosition = p;
            return true;
        }

        /// <summary>
        /// Shows the cells overlapping the viewport and recycles the others.
        /// </summary>
        void Refresh()
        {
            float start = ScrollPosition;
            float end = start + ScrollRectSize;
            int first = -1;
            int last = -2;
            for (int i = 0; i < _offsets.Count; i++)
            {
                if (_offsets[i] + _sizes[i] > start && _offsets[i] < end)
                {
                    if (first < 0)
                    {
                        first = i;
                    }
                    last = i;
                }
            }
            for (int i = _activeCellViews.Count - 1; i >= 0; i--)
            {
                EnhancedScrollerCellView cell = _activeCellViews[i];
                if (cell == null)
                {
                    _activeCellViews.RemoveAt(i);
                }
                else if (cell.dataIndex < first || cell.dataIndex > last)
                {
                    _activeCellViews.RemoveAt(i);
                    Recycle(cell);
                }
            }
            for (int i = first; i >= 0 && i <= last; i++)
            {
                if (GetCellViewAtDataIndex(i) == null)
                {
                    AddCellView(i);
                }
            }
            _lastScrollPosition = start;
        }

        void AddCellView(int dataIndex)
        {
            if (_delegate == null)
            {
                return;
            }
            EnhancedScrollerCellView cell = _delegate.GetCellView(this, dataIndex, dataIndex);
            if (cell == null)
            {
                return;
            }
            _recycledCellViews.Remove(cell);
            if (cell.transform.parent != _container)
            {
                cell.transform.SetParent(_container, false);
            }
            cell.cellIndex = dataIndex;
            cell.dataIndex = dataIndex;
            RectTransform rt = cell.transform as RectTransform;
            if (rt != null)
            {
                if (Vertical)
                {
                    rt.anchorMin = new Vector2(0f, 1f);
                    rt.anchorMax = new Vector2(1f, 1f);
                    rt.pivot = new Vector2(0.5f, 1f);
                    rt.sizeDelta = new Vector2(-(padding.left + padding.right), _sizes[dataIndex]);
                    rt.localPosition = new Vector3((padding.left - padding.right) * 0.5f, -_offsets[dataIndex], 0f);
                }
                else
                {
                    rt.anchorMin = new Vector2(0f, 0f);
                    rt.anchorMax = new Vector2(0f, 1f);
                    rt.pivot = new Vector2(0f, 0.5f);
                    rt.sizeDelta = new Vector2(_sizes[dataIndex], -(padding.top + padding.bottom));
                    rt.localPosition = new Vector3(_offsets[dataIndex], (padding.bottom - padding.top) * 0.5f, 0f);
                }
            }
            int sibling = 0;
            for (int i = 0; i < _activeCellViews.Count; i++)
            {
                if (_activeCellViews[i].dataIndex < dataIndex)
                {
                    sibling++;
                }
            }
            _activeCellViews.Add(cell);
            cell.transform.SetSiblingIndex(sibling);
            if (!cell.gameObject.activeSelf)
            {
                cell.gameObject.SetActive(true);
            }
        }

        void Recycle(EnhancedScrollerCellView cell)
        {
            if (cell == null)
            {
                return;
            }
            cell.gameObject.SetActive(false);
            if (!_recycledCellViews.Contains(cell))
            {
                _recycledCellViews.Add(cell);
            }
        }

        void OnScrollRectValueChanged(Vector2 value)
        {
            if (ScrollPosition != _lastScrollPosition)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Finds the ScrollRect, viewport and content (making the content when missing) and sets the
        /// content up for this scroll direction; runs once, on first use.
        /// </summary>
        void Init()
        {
            if (_scrollRect != null && _container != null)
            {
                return;
            }
            if (_sizes == null)
            {
                _sizes = new List<float>();
                _offsets = new List<float>();
                _activeCellViews = new List<EnhancedScrollerCellView>();
                _recycledCellViews = new List<EnhancedScrollerCellView>();
            }
            if (padding == null)
            {
                padding = new RectOffset();
            }
            _scrollRect = GetComponent<ScrollRect>();
            if (_scrollRect == null)
            {
                _scrollRect = gameObject.AddComponent<ScrollRect>();
            }
            _scrollRect.vertical = Vertical;
            _scrollRect.horizontal = !Vertical;
            _view = _scrollRect.viewport != null ? _scrollRect.viewport : GetComponent<RectTransform>();
            _container = _scrollRect.content;
            if (_container == null)
            {
                GameObject go = new GameObject("Container", typeof(RectTransform));
                go.transform.SetParent(_view != null ? (Transform)_view : transform, false);
                _container = go.GetComponent<RectTransform>();
                _scrollRect.content = _container;
            }
            if (Vertical)
            {
                _container.anchorMin = new Vector2(0f, 1f);
                _container.anchorMax = new Vector2(1f, 1f);
                _container.pivot = new Vector2(0.5f, 1f);
                _container.sizeDelta = new Vector2(0f, _contentSize);
            }
            else
            {
                _container.anchorMin = new Vector2(0f, 0f);
                _container.anchorMax = new Vector2(0f, 1f);
                _container.pivot = new Vector2(0f, 0.5f);
                _container.sizeDelta = new Vector2(_contentSize, 0f);
            }
            _scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
            PlaceContent(0f);
            _lastScrollPosition = ScrollPosition;
        }
    }
}
