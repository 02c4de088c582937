/*
 * Code-behind for the CSV format editor view; it exposes DataContext as the typed CSV view model
 * and reports that model's rule to IJobEditor callers.
 */
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    /// <summary>
    /// Interaction logic for JobEditor_FormatCSV.xaml
    /// </summary>
    public partial class JobEditor_FormatCSV : UserControl, IJobEditor
    {
        public JobEditor_FormatCSV()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Casts DataContext: a context of another type throws, and a null one gives null.
        /// </summary>
        public JobEditorModel_FormatCSV ViewModel
        {
            get { return ((JobEditorModel_FormatCSV)DataContext); }
        }

        #region IEditor

        Engine.Job.Rules.JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        #endregion

        #region Events

        /// <summary>
        /// Unhooks itself so it handles only the first Unloaded event.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }
}
