#region Using Directives

using System.Windows.Controls;

#endregion

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph
  {
  /// <summary>
  ///   Provides the plot data selection view UI.
  /// </summary>
  public partial class SubGraph_Plot : UserControl
    {
    /// <summary>
    ///   Initialises a new instance of the <see cref="SubGraph_Plot" /> class.
    /// </summary>
    public SubGraph_Plot()
      {
      // Loads the XAML layout; ViewModel stays null until DataContext holds a SubGraph_PlotModel.
      InitializeComponent();
      }

    /// <summary>
    ///   Gets the plot data selection view model from the window data context.
    /// </summary>
    public SubGraph_PlotModel ViewModel => DataContext as SubGraph_PlotModel;
    }
  }
