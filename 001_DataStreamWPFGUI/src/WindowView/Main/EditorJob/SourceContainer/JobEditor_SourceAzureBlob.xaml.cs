/*
 * Code-behind for the Azure Blob source editor. ViewModel casts the DataContext to
 * JobEditorModel_SourceAzureBlob, and the IJobEditor rule is read through it, so a DataContext of
 * another type makes both throw. The Unloaded handler only detaches itself.
 */
using DataStream.Engine.Job.Rules;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_SourceAzureBlob.xaml
    /// </summary>
    public partial class JobEditor_SourceAzureBlob : UserControl, WindowView.Main.Interface.IJobEditor
    {
        public JobEditor_SourceAzureBlob()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_SourceAzureBlob ViewModel { get { return (JobEditorModel_SourceAzureBlob)DataContext; } }
        JobRule_Base Interface.IJobEditor.Rule { get { return ViewModel.Rule; } }

        private void Control_Unloaded(object sender, System.Windows.RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }
}
