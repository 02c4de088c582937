/*
 * Defines the duplicate-rows panel and its model. Refreshing runs the host view's find-duplicates
 * command. When the panel is deactivated, the model copies the host's selected column IDs into the
 * view's PanelExchange under "COL_SELECTION". Sub-panels read them back through
 * BasePanelActivitySubModel.ApplySharedColumnSelection, so a column choice made here carries over
 * to other panels on the same view.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.Command;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;

public partial class PanelDataViewDuplicateRows : UserControl
{

    public PanelDataViewDuplicateRows()
    {
        InitializeComponent();
    }
    public PanelDataViewDuplicateRowsModel ViewModel
    {
        get { return DataContext as PanelDataViewDuplicateRowsModel; }
    }

}

public class PanelDataViewDuplicateRowsModel : PanelActivityViewModel<ViewDuplicateRowsModel>
{


    public PanelDataViewDuplicateRowsModel(IDocumentView gridView) : base(gridView)
    {

        if (EnvironmentHelper.InDesignMode())
        {
            return;
        }
    }

    protected override void DisposeObject()
    {
        EnvironmentHelper.InDesignMode();
        base.DisposeObject();
    }

    public override DataEdit.WPFGUI.Constant.ActivityPanelType PanelType => DataEdit.WPFGUI.Constant.ActivityPanelType.DuplicateRows;

    public override int MinuminHeight => 250;


    #region Implemented section
    public override ICommand CommandUpdateAll => null;

    /// <summary>
    /// Null when the view is not a ViewDuplicateRowsModel or exposes no such command.
    /// </summary>
    public override ICommand CommandRefresh => HostViewModel?.CommandFindDuplicateRows;

    protected override void OnActivated()
    {
        base.OnActivated();
    }

    /// <summary>
    /// Runs from the IsActive setter while _isActive is still true, before the base handler. The
    /// column state is captured while the panel still counts as active.
    /// </summary>
    protected override void OnDeActivated()
    {
        if (GridView != null)
        {
            // Stays null when there is no column selector or selection list. The null is still
            // written below, which replaces any earlier saved selection.
            System.Collections.Generic.HashSet<uint> currentSelection = null;

            // Each selected column contributes its Model.ID. The HashSet collapses repeats, so IDs
            // 3, 7, 7 are stored as {3, 7}.
            if (HostViewModel?.ColumnsSelect?.ViewColumnsSelected != null)
            {
                currentSelection = new System.Collections.Generic.HashSet<uint>(
                    HostViewModel.ColumnsSelect.ViewColumnsSelected.Select(item => item.Model.ID)
                );
            }

            // The key must match the one read in ApplySharedColumnSelection, or the selection will
            // not be shared.
            GridView.PanelExchange.SetValue("COL_SELECTION", currentSelection);
        }

        base.OnDeActivated();
    }

    public override void SaveState()
    {

    }

    public override void LoadState()
    {

    }
    #endregion
}
