/*
 * Code-behind for the SQL table format editor view. It loads the XAML, takes its view model from
 * DataContext and hands the rule out through IJobEditor.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatSQLTable : UserControl, IJobEditor
    {
        public JobEditor_FormatSQLTable()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_FormatSQLTable ViewModel
            => (JobEditorModel_FormatSQLTable)DataContext;

        /// <summary>
        /// This is an explicit interface member; with a null DataContext, ViewModel is null and
        /// this access throws NullReferenceException.
        /// </summary>
        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
