/*
 * Data holder for one cell in the simple demo; CellView.SetData copies someText into its Text.
 */
namespace EnhancedScrollerDemos.SuperSimpleDemo
{
	/// <summary>
	/// This data represents a model that is passed to the scroller match the
	/// structure that the CellViews expect. In this simple example, there
	/// is just a single piece of data that is stored - the some text that
	/// will be displayed in the CellView.
	/// </summary>
	public class Data
	{
		public string someText;
	}
}
