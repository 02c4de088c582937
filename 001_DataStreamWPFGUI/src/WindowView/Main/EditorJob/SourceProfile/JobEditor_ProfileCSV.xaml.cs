/*
 * Code-behind for the CSV profile editor. ViewModel casts the DataContext to
 * JobEditorModel_ProfileCSV, and the IJobEditor rule is read through that cast, so a DataContext
 * of another type makes both throw. The Unloaded handler only detaches itself.
 */
using DataStream.Engine.Job.Rules;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_ProfileCSV.xaml
    /// </summary>
    public partial class JobEditor_ProfileCSV : UserControl, WindowView.Main.Interface.IJobEditor
    {
        public JobEditor_ProfileCSV()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_ProfileCSV ViewModel { get { return (JobEditorModel_ProfileCSV)DataContext; } }
        JobRule_Base Interface.IJobEditor.Rule { get { return ViewModel.Rule; } }

        private void Control_Unloaded(object sender, System.Windows.RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }
}
