/*
 * Code-behind for the SQL table profile editor control. The view model is not created here:
 * ViewModel casts whatever DataContext holds to JobEditorModel_ProfileSQLTable, and
 * IJobEditor.Rule returns that model's Rule. The handler removes its own Unloaded subscription,
 * which the constructor made.
 */
using DataStream.Engine.Job.Rules;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ListSync;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using DataStream.WPFGUI.Component.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    /// <summary>
    /// Interaction logic for JobEditor_ProfileSQLTable.xaml
    /// </summary>
    public partial class JobEditor_ProfileSQLTable : UserControl, IJobEditor
    {
        public JobEditor_ProfileSQLTable()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// An explicit cast: a DataContext of another type raises InvalidCastException when read,
        /// and a null one gives null.
        /// </summary>
        public JobEditorModel_ProfileSQLTable ViewModel => (JobEditorModel_ProfileSQLTable)DataContext;

        JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here means the handler runs for the first unload only; the control does no
            // other cleanup.
            Unloaded -= Control_Unloaded;
        }
    }
}
