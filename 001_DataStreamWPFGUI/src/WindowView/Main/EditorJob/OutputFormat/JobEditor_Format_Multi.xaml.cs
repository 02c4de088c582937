/*
 * Code-behind for the view that edits several output formats together. It offers the typed
 * multi-rule view model and, lacking IJobEditor, reports no single rule.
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
    /// Interaction logic for JobEditor_Format_Multi.xaml
    /// </summary>
    public partial class JobEditor_Format_Multi : UserControl
    {
        public JobEditor_Format_Multi()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Throws InvalidCastException when DataContext holds another type, and returns null when
        /// it is unset.
        /// </summary>
        public JobEditorModel_Format_Multi ViewModel
        {
            get { return ((JobEditorModel_Format_Multi)DataContext); }
        }

        #region Events

        /// <summary>
        /// Detaches itself, so only the first Unloaded event reaches this handler.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }

        #endregion
    }
}
