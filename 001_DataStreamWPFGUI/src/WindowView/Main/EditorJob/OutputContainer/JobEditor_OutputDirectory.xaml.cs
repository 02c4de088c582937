/*
 * Code-behind for the directory output editor view; it reads the view model from DataContext and
 * reports that model's rule as the IJobEditor rule.
 */
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_OutputDirectory.xaml
    /// </summary>
    public partial class JobEditor_OutputDirectory : UserControl, IJobEditor
    {
        public JobEditor_OutputDirectory()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_OutputDirectory ViewModel
        {
            get { return ((JobEditorModel_OutputDirectory)DataContext); }
        }

        #region IEditor

        /// <summary>
        /// Reads through ViewModel, so it throws when DataContext is null or is not a
        /// JobEditorModel_OutputDirectory.
        /// </summary>
        Engine.Job.Rules.JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        #endregion

        #region Events

        /// <summary>
        /// The handler removes itself, leaving the control with no Unloaded subscription after its
        /// first unload.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }
}
