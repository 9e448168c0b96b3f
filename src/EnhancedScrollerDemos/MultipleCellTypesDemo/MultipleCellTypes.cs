/*
 * Data model for the multiple cell types demo: an empty base Data with row, header and footer
 * subclasses. Each cell view downcasts the Data to its subclass to read the fields it needs.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// This is the base class for the cell data classes. In other cell data classes,
    /// this one can be removed, but for this demo, the data classes for the
    /// different cell types will inherit this base class.
    /// </summary>
    public class Data
    {
    }

    /// <summary>
    /// This is for the row data that the scroller will displace.
    /// This class inherits from the base Data class.
    /// </summary>
    public class RowData : Data
    {
        public string userName;
        /// <summary>
        /// Passed to Resources.Load, so it is a path inside a Resources folder, without a file
        /// extension.
        /// </summary>
        public string userAvatarSpritePath;
        /// <summary>
        /// CellViewRow formats this with group separators.
        /// </summary>
        public ulong userHighScore;
    }

    /// <summary>
    /// This is for the header data that the scroller will displace.
    /// This class inherits from the base Data class.
    /// </summary>
    public class HeaderData : Data
    {
        /// <summary>
        /// CellViewHeader shows this as its title.
        /// </summary>
        public string category;
    }

    /// <summary>
    /// This is for the footer data that the scroller will displace.
    /// This class inherits from the base Data class.
    /// </summary>
    public class FooterData : Data
    {
    }
}
