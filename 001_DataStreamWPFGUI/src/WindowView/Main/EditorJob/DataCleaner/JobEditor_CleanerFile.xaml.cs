/*
 * Code-behind for the external cleaner file editor. It loads the XAML and exposes DataContext as
 * the typed view model. Its Unloaded handler only detaches itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.DataCleaner
{
  /// <summary>
  /// Interaction logic for JobEditor_CleanerFile.xaml
  /// </summary>
  public partial class JobEditor_CleanerFile : UserControl
  {
    public JobEditor_CleanerFile()
    {
      InitializeComponent();

      Unloaded += Control_Unloaded;
    }

    /// <summary>
    /// Throws on a DataContext of another type, and returns null when no context is set.
    /// </summary>
    public JobEditorModel_CleanerExternal ViewModel => (JobEditorModel_CleanerExternal)DataContext;

    private void Control_Unloaded(object sender, RoutedEventArgs e)
    {
      Unloaded -= Control_Unloaded;
    }
  }
}
