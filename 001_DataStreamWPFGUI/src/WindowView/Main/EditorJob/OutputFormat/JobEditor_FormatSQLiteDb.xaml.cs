/*
 * Code-behind for the SQLite format editor view. It initialises the XAML, casts DataContext to its
 * view model and surfaces the edited rule through IJobEditor.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditor_FormatSQLiteDb : UserControl, IJobEditor
    {
        public JobEditor_FormatSQLiteDb()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// This casts on every read, so it always reflects the current DataContext, but it throws
        /// InvalidCastException if that context has another type.
        /// </summary>
        public JobEditorModel_FormatSQLiteDb ViewModel
            => (JobEditorModel_FormatSQLiteDb)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;



        private void Control_Unloaded(object sender, RoutedEventArgs e)
            => Unloaded -= Control_Unloaded;
    }
}
