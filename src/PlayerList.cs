/*
 * The scrolling list of characters on the player-select panel. It is the data source of an
 * EnhancedScroller: one PlayerListElement cell (copied from cellViewPrefab and reused by the
 * scroller) per entry of Main's player data. FreshView reloads the cells, JumpTo scrolls so that a
 * character's cell sits at jumpScrollerOffset of the view (the middle by default), at once or
 * tweened, and ToggleSelect lights the selected look on one cell. When the player lets go of the
 * list, the character whose cell settles in the middle is handed to PlayerSelect.PlayerListDragEnd:
 * with the scroller's snapping on, the cell it snaps to; otherwise the list eases to the cell that
 * is in the middle once the list stops.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerList : MonoBehaviour, IEnhancedScrollerDelegate, ScrollerControlBaseDelegate
{
    public EnhancedScroller scroller;
    public PlayerListElement cellViewPrefab;
    public PlayerSelect playerSelect;

    /// <summary>
    /// Width (horizontal scroller) or height (vertical scroller) of one cell.
    /// </summary>
    public float cellSize = 200f;
    /// <summary>
    /// Where a jumped-to cell ends up: jumpCellOffset of the cell (0.5 = its middle) is placed at
    /// jumpScrollerOffset of the view (0.5 = the middle of the view).
    /// </summary>
    public float jumpScrollerOffset = 0.5f;
    public float jumpCellOffset = 0.5f;

    [NonSerialized]
    private List<GDEPlayerData> datas;
    [NonSerialized]
    private int selectIndex = -1;
    [NonSerialized]
    private bool inited;

    void Awake()
    {
        Init();
    }

    void OnDestroy()
    {
        if (inited && scroller != null)
        {
            scroller.scrollerSnapped -= OnScrollerSnapped;
            scroller.scrollerScrollingChanged -= OnScrollerScrollingChanged;
        }
    }

    private void Init()
    {
        if (inited)
        {
            return;
        }
        if (scroller == null)
        {
            scroller = GetComponent<EnhancedScroller>();
        }
        if (playerSelect == null)
        {
            playerSelect = GetComponentInParent<PlayerSelect>();
        }
        if (scroller == null)
        {
            Debug.LogError("PlayerList has no EnhancedScroller", gameObject);
            return;
        }
        inited = true;
        scroller.Delegate = this;
        scroller.scrollerSnapped += OnScrollerSnapped;
        scroller.scrollerScrollingChanged += OnScrollerScrollingChanged;
    }

    #region ScrollerControlBaseDelegate
    /// <summary>
    /// Takes Main's player data again and redraws the list, keeping the scroll position. The
    /// cells are rebuilt when the count changed or reloadData is set; otherwise the shown cells
    /// are only filled again.
    /// </summary>
    public void FreshView(bool reloadData = false)
    {
        Init();
        if (!inited)
        {
            return;
        }
        datas = Main.Sington().playerDatas;
        if (reloadData || scroller.NumberOfCells != datas.Count)
        {
            scroller.ReloadData(scroller.NormalizedScrollPosition);
        }
        else
        {
            FreshCells();
        }
    }

    public void JumpTo(int item_i)
    {
        JumpTo(item_i, EnhancedScroller.TweenType.immediate, 0f);
    }
    #endregion

    public void JumpTo(int item_i, EnhancedScroller.TweenType tweenType, float tweenTime)
    {
        Init();
        if (!inited)
        {
            return;
        }
        if (datas == null)
        {
            FreshView();
        }
        if (item_i < 0 || item_i >= datas.Count)
        {
            return;
        }
        scroller.JumpToDataIndex(item_i, jumpScrollerOffset, jumpCellOffset, true, tweenType, tweenTime);
    }

    /// <summary>
    /// Shows the selected look on the cell of index only (-1 clears it everywhere).
    /// </summary>
    public void ToggleSelect(int index)
    {
        selectIndex = index;
        if (!inited)
        {
            return;
        }
        for (int i = scroller.StartDataIndex; i >= 0 && i <= scroller.EndDataIndex; i++)
        {
            PlayerListElement cell = scroller.GetCellViewAtDataIndex(i) as PlayerListElement;
            if (cell != null)
            {
                cell.SetSelected(i == selectIndex);
            }
        }
    }

    private void FreshCells()
    {
        for (int i = scroller.StartDataIndex; i >= 0 && i <= scroller.EndDataIndex; i++)
        {
            PlayerListElement cell = scroller.GetCellViewAtDataIndex(i) as PlayerListElement;
            if (cell != null && i < datas.Count)
            {
                cell.SetData(i, datas[i], i == selectIndex);
            }
        }
    }

    #region IEnhancedScrollerDelegate
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return datas == null ? 0 : datas.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        PlayerListElement cell = scroller.GetCellView(cellViewPrefab) as PlayerListElement;
        if (cell == null)
        {
            Debug.LogError("PlayerList cellViewPrefab has no PlayerListElement", gameObject);
            return null;
        }
        cell.name = "Player_" + dataIndex;
        cell.SetData(dataIndex, datas[dataIndex], dataIndex == selectIndex);
        return cell;
    }
    #endregion

    #region Drag End
    private void OnScrollerSnapped(EnhancedScroller scroller, int cellIndex, int dataIndex)
    {
        DragEnd(dataIndex);
    }

    private void OnScrollerScrollingChanged(EnhancedScroller scroller, bool scrolling)
    {
        // With snapping on, the scroller settles the list itself and reports it through
        // OnScrollerSnapped.
        if (scrolling || scroller.snapping)
        {
            return;
        }
        int index = scroller.GetCellViewIndexAtPosition(scroller.ScrollPosition + scroller.ScrollRectSize * jumpScrollerOffset);
        if (index < 0)
        {
            return;
        }
        JumpTo(index, scroller.snapTweenType, scroller.snapTweenTime);
        DragEnd(index);
    }

    private void DragEnd(int index)
    {
        if (datas == null || index < 0 || index >= datas.Count)
        {
            return;
        }
        if (playerSelect != null)
        {
            playerSelect.PlayerListDragEnd(index);
        }
    }
    #endregion
}
