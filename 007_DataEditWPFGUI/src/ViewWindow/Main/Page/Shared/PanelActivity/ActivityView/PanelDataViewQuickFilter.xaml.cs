/*
 * Defines the quick filter panel and its model. The control implements IFocusableElement, so a
 * caller can move keyboard focus straight into its filter expression box. The model sets the panel
 * type and minimum height on the PanelActivityViewModel base. Its refresh is sent to the host
 * view's start-filter command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Command;
using WelmeLio.Core.WPFGUI.Extensions.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;

public partial class PanelDataViewQuickFilter : UserControl, IFocusableElement
{

    public PanelDataViewQuickFilter()
    {
        InitializeComponent();
    }

    public PanelDataViewQuickFilterModel ViewModel
    {
        get { return DataContext as PanelDataViewQuickFilterModel; }
    }

    /// <summary>
    /// The text is selected before focus is given, so the next keystrokes replace the whole current
    /// expression instead of adding to it.
    /// </summary>
    void IFocusableElement.UpdateFocus()
    {
        filterExpression.SelectAll();
        filterExpression.Focus();
    }
}

public class PanelDataViewQuickFilterModel : PanelActivityViewModel<ViewQuickFilterModel>
{
    public PanelDataViewQuickFilterModel(IDocumentView gridView) : base(gridView)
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

    public override DataEdit.WPFGUI.Constant.ActivityPanelType PanelType => DataEdit.WPFGUI.Constant.ActivityPanelType.QuickFilter;

    public override int MinuminHeight => 135;


    #region Implemented section

    public override ICommand CommandUpdateAll => null;

    /// <summary>
    /// This is null when the view is not a ViewQuickFilterModel. HostViewModel then yields null and
    /// the "?." stops the call.
    /// </summary>
    public override ICommand CommandRefresh => HostViewModel?.CommandStartFilter;

    public override void SaveState()
    {

    }

    public override void LoadState()
    {

    }
    #endregion

    protected override void OnActivated()
    {
        base.OnActivated();
    }

    protected override void OnDeActivated()
    {
        base.OnDeActivated();
    }
}
