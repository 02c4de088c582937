/*
 * Code-behind for a XAML user control that exposes its DataContext as a typed view model and
 * detaches its own Unloaded handler the first time the control unloads.
 */
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger
{
    using DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat;
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JobEditor_Logger_Multi.xaml
    /// </summary>
    public partial class JobEditor_Logger_Multi : System.Windows.Controls.UserControl
    {
        public JobEditor_Logger_Multi()
        {
            this.InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        
        public JobEditorModel_Format_Multi ViewModel
        {
            // A null DataContext returns null; a DataContext of any other type throws
            // InvalidCastException.
            get { return (JobEditorModel_Format_Multi)DataContext; }
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler is only attached in the constructor, so after this it never runs again
            // for this instance.
            this.Unloaded -= Control_Unloaded;
        }
    }
}
