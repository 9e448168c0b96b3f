// Stand-in for EnhancedScroller's EnhancedScrollerCellView and IEnhancedScrollerDelegate (EnhancedUI.EnhancedScroller): a cell of the list and the list's data source.
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// The data source of an EnhancedScroller.
    /// </summary>
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        /// <summary>
        /// Height (vertical scroller) or width (horizontal scroller) of the cell of a data index.
        /// </summary>
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        /// <summary>
        /// The cell view showing a data index, normally from scroller.GetCellView(prefab), filled with the data.
        /// </summary>
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    /// <summary>
    /// Base of the cell views a scroller shows; cells with the same identifier are reused.
    /// </summary>
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>
        /// Cells are reused only for a prefab with the same identifier.
        /// </summary>
        public string cellIdentifier;

        [NonSerialized]
        public int cellIndex;
        [NonSerialized]
        public int dataIndex;

        /// <summary>
        /// Refreshes what the cell shows; cells override it.
        /// </summary>
        public virtual void RefreshCellView()
        {
        }
    }
}
