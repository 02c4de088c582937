/*
 * Code-behind for the JSON format editor view. It loads the XAML, reads its view model from
 * DataContext and exposes that model's rule through IJobEditor.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatJSON : UserControl, IJobEditor
    {
        public JobEditor_FormatJSON()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// This is a hard cast: a DataContext of any other type throws InvalidCastException.
        /// </summary>
        public JobEditorModel_FormatJSON ViewModel
            => (JobEditorModel_FormatJSON)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        /// <summary>
        /// The handler only unsubscribes itself.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
