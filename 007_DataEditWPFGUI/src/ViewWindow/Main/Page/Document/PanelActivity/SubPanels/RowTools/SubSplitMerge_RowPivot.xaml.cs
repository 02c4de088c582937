namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.RowTools;

/// <summary>
/// Interaction logic for <see cref="SubSplitMerge_RowPivot"/>
/// </summary>
public partial class SubSplitMerge_RowPivot
{
	/// <inheritdoc />
	public SubSplitMerge_RowPivot()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Null when the DataContext is unset or holds a different type; the "as" cast never throws, so
	/// callers must check for null before use.
	/// </summary>
	public SubSplitMerge_RowPivotModel? ViewModel => DataContext as SubSplitMerge_RowPivotModel;
}
