/*
 * Code-behind for the Azure Blob output editor view. It exposes its data context as the typed view
 * model and reports that model's rule through IJobEditor.
 */
using DataStream.WPFGUI.WindowView.Main.Interface;
using Fluent;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_OutputAzureBlob.xaml
    /// </summary>
    public partial class JobEditor_OutputAzureBlob : UserControl, IJobEditor
    {
        public JobEditor_OutputAzureBlob()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// A hard cast: a data context of another type throws InvalidCastException, and a null
        /// context yields null.
        /// </summary>
        public JobEditorModel_OutputAzureBlob ViewModel
        {
            get { return ((JobEditorModel_OutputAzureBlob)DataContext); }
        }

        #region IEditor

        /// <summary>
        /// Throws when DataContext is null, since ViewModel is then null.
        /// </summary>
        Engine.Job.Rules.JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        #endregion

        #region Events

        /// <summary>
        /// Unsubscribes itself, so this handler runs on the first unload only.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }
}
