/*
 * Code-behind for the view that edits several output rules at once. It exposes the typed
 * multi-rule view model but, unlike the single-rule editors, does not implement IJobEditor.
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
    /// Interaction logic for JobEditor_Output_Multi.xaml
    /// </summary>
    public partial class JobEditor_Output_Multi : UserControl
    {
        public JobEditor_Output_Multi()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_Output_Multi ViewModel
        {
            get { return ((JobEditorModel_Output_Multi)DataContext); }
        }

        #region Events

        /// <summary>
        /// Removes its own subscription on the first unload, so later unloads call nothing.
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }

        #endregion
    }
}
