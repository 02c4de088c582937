/*
 * Code-behind for the data cleaner panel's user control. It loads its XAML and exposes the bound
 * data context as its typed model.
 */
using System.Windows.Controls;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

public partial class PanelActivityDataCleaner : UserControl
{
    public PanelActivityDataCleaner()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Uses an "as" cast, so this is null when DataContext is unset or holds a different type.
    /// </summary>
    public PanelActivityDataCleanerModel ViewModel
    {
        get { return DataContext as PanelActivityDataCleanerModel; }
    }
}
