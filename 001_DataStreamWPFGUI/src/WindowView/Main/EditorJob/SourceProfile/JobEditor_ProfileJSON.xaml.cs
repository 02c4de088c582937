/*
 * Code-behind for the JSON profile editor control, which serves IJobEditor.Rule from the
 * JobEditorModel_ProfileJSON in its DataContext. The constructor builds the XAML content and
 * subscribes a handler that removes itself on the first Unloaded event.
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
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.WPFGUI.Component.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_ProfileJSON.xaml
    /// </summary>
    public partial class JobEditor_ProfileJSON : UserControl, IJobEditor
    {
        public JobEditor_ProfileJSON()
        {
            InitializeComponent();
            // Hooked once per instance; because Control_Unloaded removes it, a later unload does
            // not call the handler again.
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_ProfileJSON ViewModel => (JobEditorModel_ProfileJSON)DataContext;

        /// <summary>
        /// Reading this with a null DataContext throws NullReferenceException, since ViewModel is
        /// then null.
        /// </summary>
        JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
