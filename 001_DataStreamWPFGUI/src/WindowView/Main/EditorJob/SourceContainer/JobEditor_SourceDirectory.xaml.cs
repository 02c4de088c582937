/*
 * Code-behind for the directory source editor. It exposes its data context as the typed view model
 * and answers the IJobEditor rule query from that view model.
 */
using System.Windows;
using System.Windows.Controls;

using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_SourceDirectory.xaml
    /// </summary>
    public partial class JobEditor_SourceDirectory : UserControl, IJobEditor
    {
        public JobEditor_SourceDirectory()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// The cast throws if the data context holds another type and returns null when none is
        /// set.
        /// </summary>
        public JobEditorModel_SourceDirectory ViewModel { get { return (JobEditorModel_SourceDirectory)DataContext; } }
        JobRule_Base IJobEditor.Rule { get { return ViewModel.Rule; } }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
