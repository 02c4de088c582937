/*
 * Code-behind whose ViewModel casts the DataContext to JobEditorModel_Profile_Multi. Unlike the
 * other editor controls here, it does not implement IJobEditor, so it exposes no Rule. Its
 * Unloaded handler removes itself on the first unload.
 */
using DataStream.Engine.Job.Rules;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_Profile_Multi.xaml
    /// </summary>
    public partial class JobEditor_Profile_Multi : UserControl
    {
        public JobEditor_Profile_Multi()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_Profile_Multi ViewModel { get { return (JobEditorModel_Profile_Multi)DataContext; } }

        private void Control_Unloaded(object sender, System.Windows.RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }
}
