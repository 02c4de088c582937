/*
 * Code-behind for the multi-source editor. It exposes the data context as its typed view model
 * and, unlike the single-source editors, does not implement IJobEditor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_Source_Multi.xaml
    /// </summary>
    public partial class JobEditor_Source_Multi : UserControl
    {
        public JobEditor_Source_Multi()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_Source_Multi ViewModel { get { return (JobEditorModel_Source_Multi)DataContext; } }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself, so this runs at most once.
            Unloaded -= Control_Unloaded;
        }
    }
}
