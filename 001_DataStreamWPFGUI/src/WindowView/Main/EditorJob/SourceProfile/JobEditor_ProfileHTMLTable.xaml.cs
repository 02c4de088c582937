/*
 * Code-behind for the HTML table profile editor control. It reads its view model by casting
 * DataContext to JobEditorModel_ProfileHTMLTable and exposes that model's Rule through the
 * IJobEditor interface. The Unloaded handler only detaches itself.
 */
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.WPFGUI.Component.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_ProfileHTMLTable.xaml
    /// </summary>
    public partial class JobEditor_ProfileHTMLTable : UserControl, IJobEditor
    {
        public JobEditor_ProfileHTMLTable()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// The cast throws InvalidCastException if DataContext holds another non-null type, and
        /// yields null when DataContext is null.
        /// </summary>
        public JobEditorModel_ProfileHTMLTable ViewModel => (JobEditorModel_ProfileHTMLTable)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
