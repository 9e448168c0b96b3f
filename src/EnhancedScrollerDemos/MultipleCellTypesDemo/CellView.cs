/*
 * Cell views for the demo share a base CellView that keeps the bound Data. Each subclass overrides
 * SetData, calls the base first, then downcasts with "as" and fills its own UI fields. The footer
 * adds nothing and relies on the base alone. Every subclass expects data of its own type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    /// <summary>
    /// This CellView represents the UI that will be displayed in each
    /// row cell the scroller generates. This CellView contains three elements,
    /// the user name, a user avatar, and the user's high score. 
    /// 
    /// This class inherits from the base class CellView. It will have 
    /// this SetData function overridden and use the RowData class
    /// to get the user data.
    /// </summary>
    public class CellViewRow : CellView
    {
        private RowData _rowData;
        public Text userNameText;
        public Image userAvatarImage;
        public Text userHighScoreText;

        /// <summary>
        /// This function is used to update the view with the new data for this cell.
        /// This function overrides the base class implementation.
        /// </summary>
        /// <param name="data">This is the generic base data that can be typecast into more specific stypes.</param>
        public override void SetData(Data data)
        {
            // Calls the base first so _data stays current for shared code.
            base.SetData(data);

            // "as" gives null for any other type, and the next line would then throw, so this view
            // must only receive RowData.
            _rowData = data as RowData;

            userNameText.text = _rowData.userName;
            // Resources.Load returns null when nothing is at the path, which leaves the image
            // without a sprite.
            userAvatarImage.sprite = Resources.Load<Sprite>(_rowData.userAvatarSpritePath);
            // "n0" adds group separators and no decimals; 1234567 shows as 1,234,567 in a culture
            // that uses commas.
            userHighScoreText.text = string.Format("{0:n0}", _rowData.userHighScore);
        }
    }

    /// <summary>
    /// This CellView represents the UI that will be displayed in each
    /// header cell the scroller generates. This CellView is a grouping 
    /// that contains a header title.
    /// 
    /// This class inherits from the base class CellView. It will have 
    /// this SetData function overridden and use the HeaderData class
    /// to get the caption data.
    /// </summary>
    public class CellViewHeader : CellView
    {
        private HeaderData _headerData;
        public Text categoryText;

        /// <summary>
        /// This function is used to update the view with the new data for this cell.
        /// This function overrides the base class implementation.
        /// </summary>
        /// <param name="data">This is the generic base data that can be typecast into more specific stypes.</param>
        public override void SetData(Data data)
        {
            base.SetData(data);

            // Same rule as the row view: any data other than HeaderData becomes null here and
            // fails on the next line.
            _headerData = data as HeaderData;

            categoryText.text = _headerData.category;
        }
    }

    /// <summary>
    /// This CellView represents the UI that will be displayed in each
    /// footer cell the scroller generates.  This class is here for demonstation purposes
    /// only and is optional.
    /// 
    /// This class inherits from the base class CellView and uses
    /// its SetData function.
    /// </summary>
    public class CellViewFooter : CellView
    {
    }

    /// <summary>
    /// This is the base cell view class that we will inherit from for 
    /// all of our different cell types that our scroller shows. This 
    /// is where we can add any common data or methods that may be used
    /// by more than one of our cell types.
    /// </summary>
    public class CellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
    {
        /// <summary>
        /// Set by every subclass through the base call, so it always holds the most recently bound
        /// item.
        /// </summary>
        protected Data _data;

        /// <summary>
        /// This function is used to update the view with the new data for this cell.
        /// In the base CellView setData function, we just set our internal reference to the
        /// base data object.
        /// </summary>
        /// <param name="data">This is the generic base data that can be typecast into more specific stypes.</param>
        public virtual void SetData(Data data)
        {
            _data = data;
        }
    }
}
