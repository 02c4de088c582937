/*
 * Code-behind for the text-template format editor view. It loads the XAML, exposes DataContext as
 * its view model and passes the model's rule to IJobEditor callers.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatTextTemplate : UserControl, IJobEditor
    {
        public JobEditor_FormatTextTemplate()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_FormatTextTemplate ViewModel
            => (JobEditorModel_FormatTextTemplate)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        /// <summary>
        /// This detaches the handler on the first unload, so later unloads do not call it again.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
