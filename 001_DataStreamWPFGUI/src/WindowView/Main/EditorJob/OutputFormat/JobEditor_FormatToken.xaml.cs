/*
 * Code-behind for the token format editor view. It loads the XAML, reads the view model from
 * DataContext and exposes its rule only through the IJobEditor interface.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatToken : UserControl, IJobEditor
    {
        public JobEditor_FormatToken()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_FormatToken ViewModel
            => (JobEditorModel_FormatToken)DataContext;

        /// <summary>
        /// This is reachable only via an IJobEditor reference, and it throws NullReferenceException
        /// when DataContext is null.
        /// </summary>
        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
