/*
 * Code-behind for the embedded cleaner editor. It loads the XAML and exposes DataContext as the
 * typed view model. The Unloaded handler only detaches itself, so it runs at most once.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.DataCleaner
{
  /// <summary>
  /// Interaction logic for JobEditor_CleanerEmbedded.xaml
  /// </summary>
  public partial class JobEditor_CleanerEmbedded : UserControl
  {
    public JobEditor_CleanerEmbedded()
    {
      InitializeComponent();

      Unloaded += Control_Unloaded;
    }

    /// <summary>
    /// The cast throws if DataContext is set to a different type, and returns null when no context
    /// is set.
    /// </summary>
    public JobEditorModel_CleanerEmbedded ViewModel => (JobEditorModel_CleanerEmbedded)DataContext;

    private void Control_Unloaded(object sender, RoutedEventArgs e)
    {
      Unloaded -= Control_Unloaded;
    }
  }
}
