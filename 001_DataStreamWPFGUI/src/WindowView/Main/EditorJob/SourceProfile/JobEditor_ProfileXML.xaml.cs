/*
 * Code-behind for the XML profile editor control. It casts DataContext to
 * JobEditorModel_ProfileXML for ViewModel and exposes that model's Rule to IJobEditor callers. It
 * removes its Unloaded handler once the control first unloads.
 */
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ListSync;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using WelmeLio.Core;
using DataStream.WPFGUI.Component.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_ProfileXML.xaml
    /// </summary>
    public partial class JobEditor_ProfileXML : UserControl, IJobEditor
    {
        public JobEditor_ProfileXML()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_ProfileXML ViewModel => (JobEditorModel_ProfileXML)DataContext;

        /// <summary>
        /// Implemented explicitly, so callers holding the control as JobEditor_ProfileXML see
        /// ViewModel but not Rule.
        /// </summary>
        JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
