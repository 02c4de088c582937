#region Using Directives

using System.Windows.Controls;

#endregion

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
  {
  /// <summary>
  ///   Provides the merge columns tool view UI.
  /// </summary>
  public partial class SubColumnTools_Merge : UserControl
    {
    /// <summary>
    ///   Initialises a new instance of the <see cref="SubColumnTools_Merge" /> class.
    /// </summary>
    public SubColumnTools_Merge()
      {
      // Loads the XAML layout; ViewModel stays null until DataContext holds a
      // SubColumnTools_MergeModel.
      InitializeComponent();
      }

    /// <summary>
    ///   Gets the merge columns tool view model from the window data context.
    /// </summary>
    public SubColumnTools_MergeModel ViewModel => DataContext as SubColumnTools_MergeModel;
    }
  }
