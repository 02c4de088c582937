/*
 * Code-behind for the HTTP request source editor. The typed view model is read from the data
 * context and supplies the rule that IJobEditor returns.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_SourceHTTPRequest.xaml
    /// </summary>
    public partial class JobEditor_SourceHTTPRequest : UserControl, IJobEditor
    {
        public JobEditor_SourceHTTPRequest()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_SourceHTTPRequest ViewModel { get { return (JobEditorModel_SourceHTTPRequest)DataContext; } }
        JobRule_Base IJobEditor.Rule { get { return ViewModel.Rule; } }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing its own subscription means this handler runs at most once and does nothing
            // else.
            Unloaded -= Control_Unloaded;
        }
    }
}
