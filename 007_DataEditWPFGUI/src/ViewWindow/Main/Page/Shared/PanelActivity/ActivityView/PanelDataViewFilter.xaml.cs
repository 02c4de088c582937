/*
 * Defines the filter panel and its model. The model adds a panel type and a minimum height to the
 * PanelActivityViewModel base. Its refresh is routed to the host view's start-filter command.
 * Activation, deactivation and state saving add nothing beyond the base behaviour.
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

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;

public partial class PanelDataViewFilter : UserControl
{

    public PanelDataViewFilter()
    {
        InitializeComponent();
    }


    public PanelDataViewFilterModel ViewModel
    {
        get { return DataContext as PanelDataViewFilterModel; }
    }
}

public class PanelDataViewFilterModel : PanelActivityViewModel<ViewFilterModel>
{
    public PanelDataViewFilterModel(IDocumentView gridView) : base(gridView)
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

    public override DataEdit.WPFGUI.Constant.ActivityPanelType PanelType => DataEdit.WPFGUI.Constant.ActivityPanelType.Filter;

    /// <summary>
    /// This is the largest minimum height of the panels in these files. It overrides the base
    /// default of 150.
    /// </summary>
    public override int MinuminHeight => 275;


    #region Implemented section
    public override ICommand CommandUpdateAll => null;

    /// <summary>
    /// The quick filter panel returns this same host command. Refreshing either panel therefore
    /// runs the same filter start on a ViewFilterModel or ViewQuickFilterModel host.
    /// </summary>
    public override ICommand CommandRefresh => HostViewModel?.CommandStartFilter;

    protected override void OnActivated()
    {
        base.OnActivated();
    }

    protected override void OnDeActivated()
    {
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
