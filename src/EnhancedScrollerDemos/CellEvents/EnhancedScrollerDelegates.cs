/*
 * Declares callback signatures only: cell-button clicks carry an int or a string, the selection
 * demo reports a flag or the chosen cell view, and the scroller reports cell visibility and
 * recycling, scrolling, snapping and tweening, passing the EnhancedScroller instance first
 * wherever it has one.
 */
using UnityEngine;

namespace EnhancedScrollerDemos.CellEvents {
    public delegate void CellButtonIntegerClickedDelegate(int value);
    public delegate void CellButtonTextClickedDelegate(string value);
}

namespace EnhancedScrollerDemos.SelectionDemo {
    public delegate void SelectedChangedDelegate(bool val);
    public delegate void SelectedDelegate(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView);
}

namespace EnhancedUI.EnhancedScroller {
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
