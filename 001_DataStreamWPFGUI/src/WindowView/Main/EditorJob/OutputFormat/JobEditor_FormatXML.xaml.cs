/*
 * Code-behind for the XML format editor view. It initialises the XAML, casts DataContext to the
 * XML view model and exposes that model's rule through IJobEditor.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatXML : UserControl, IJobEditor
    {
        public JobEditor_FormatXML()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// This is a hard cast of DataContext: a wrong type throws, and a null context returns
        /// null.
        /// </summary>
        public JobEditorModel_FormatXML ViewModel
            => (JobEditorModel_FormatXML)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
