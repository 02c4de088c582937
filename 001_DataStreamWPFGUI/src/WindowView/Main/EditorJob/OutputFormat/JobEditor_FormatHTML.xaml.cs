/*
 * Code-behind for the HTML format editor view, giving IJobEditor access to the rule held by its
 * JobEditorModel_FormatHTML data context.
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
    /// Interaction logic for JobEditor_FormatHTML.xaml
    /// </summary>
    public partial class JobEditor_FormatHTML : UserControl, IJobEditor
    {
        public JobEditor_FormatHTML()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_FormatHTML ViewModel
        {
            get { return ((JobEditorModel_FormatHTML)DataContext); }
        }

        #region IEditor

        /// <summary>
        /// Dereferences ViewModel, so a null DataContext makes this throw NullReferenceException.
        /// </summary>
        Engine.Job.Rules.JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        #endregion

        #region Events

        /// <summary>
        /// After the first unload this handler is removed and does not run again.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }
}
