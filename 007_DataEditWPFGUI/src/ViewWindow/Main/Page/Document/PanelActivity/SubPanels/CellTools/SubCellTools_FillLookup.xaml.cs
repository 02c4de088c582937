/*
 * Code-behind for the fill-lookup panel: after loading its components, it applies the colour
 * scheme from a DataEditAppVisualService, if one is located, to the embedded grid. ViewModel
 * returns the DataContext cast to SubCellTools_FillLookupModel, or null.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.TextEditor.Helper;
using DataApp.Shared.WPFGUI.Services;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools;

public partial class SubCellTools_FillLookup : UserControl
{
  public SubCellTools_FillLookup()
  {
    InitializeComponent();

    if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService visuals)
    {
      gridView.ColorScheme = visuals.Scheme;
    }
  }
  public SubCellTools_FillLookupModel ViewModel => DataContext as SubCellTools_FillLookupModel;
}
