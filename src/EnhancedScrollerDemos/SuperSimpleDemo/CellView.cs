/*
 * Shows one Data item in a scroller cell by copying its someText into the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedScrollerDemos.SuperSimpleDemo
{
    /// <summary>
    /// This CellView represents the UI that will be displayed in each
    /// cell the scroller generates. This CellView contains a single UnityEngine.UI.Text
    /// element which will display the text of the cell's data.
    /// </summary>
    public class CellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
    {
		/// <summary>
		/// Must be assigned on the cell prefab, or SetData throws.
		/// </summary>
		public Text someTextText;

        /// <summary>
        /// This function is used to update the view with the data
        /// provided by the scroller.
        /// </summary>
        /// <param name="data">This is the data for this cell</param>
		public void SetData(Data data)
		{
			// The text is overwritten on every bind, so a reused cell shows only its latest item.
			someTextText.text = data.someText;
		}

    }
}
