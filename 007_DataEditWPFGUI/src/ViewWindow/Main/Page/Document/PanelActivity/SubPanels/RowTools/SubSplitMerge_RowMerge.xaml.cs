/*
 * Code-behind for a WPF control that loads its XAML content and exposes its DataContext typed as
 * SubSplitMerge_RowMergeModel.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;

using WelmeLio.ApplicationCore.Actions.Utility;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.RowTools;

/// <summary>
/// Interaction logic for <see cref="SubSplitMerge_RowMerge"/>
/// </summary>
public partial class SubSplitMerge_RowMerge
{
	/// <inheritdoc />
	public SubSplitMerge_RowMerge()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Null when DataContext is unset or holds another type, because the as cast yields null
	/// instead of throwing.
	/// </summary>
	public SubSplitMerge_RowMergeModel? ViewModel => DataContext as SubSplitMerge_RowMergeModel;
}
