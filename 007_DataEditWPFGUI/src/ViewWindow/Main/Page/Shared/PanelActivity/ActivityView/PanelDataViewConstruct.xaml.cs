/*
 * Defines the panel that sits beside a construct view, made of a XAML user control and its model.
 * The model is built on PanelActivityViewModel, so the host view, title, message wiring and
 * activation calls come from the shared base classes. It adds only the panel type and a minimum
 * height. Neither the update-all command nor the refresh command is offered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;

public partial class PanelDataViewConstruct : UserControl
{

    public PanelDataViewConstruct()
    {
        InitializeComponent();
    }

    public PanelDataViewConstructModel ViewModel
    {
        get { return DataContext as PanelDataViewConstructModel; }
    }
}

/// <summary>
/// TViewModel is ViewConstructModel, so HostViewModel is non-null only when the wrapped view is a
/// ViewConstructModel.
/// </summary>
public class PanelDataViewConstructModel : PanelActivityViewModel<ViewConstructModel>
{
    public PanelDataViewConstructModel(IDocumentView gridView) : base(gridView)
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

    public override DataEdit.WPFGUI.Constant.ActivityPanelType PanelType => DataEdit.WPFGUI.Constant.ActivityPanelType.Construct;

    /// <summary>
    /// The smallest of the panel minimum heights in these files (others use 135, 250 and 275). It
    /// overrides the base default of 150.
    /// </summary>
    public override int MinuminHeight => 90;

    #region Implemented section

    /// <summary>
    /// Both command overrides return null, so callers reading these properties get no command for
    /// this panel.
    /// </summary>
    public override ICommand CommandUpdateAll => null;

    public override ICommand CommandRefresh => null;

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
