namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataStream.Engine.Job.Rules;
    using DataStream.WPFGUI.WindowView.Main.Interface;
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JobEditor_LoggerFile.xaml
    /// </summary>
    public partial class JobEditor_LoggerFile : UserControl, IJobEditor
    {
         /// <summary>
         /// Its own Unloaded handler is removed on the first unload.
         /// </summary>
         public JobEditor_LoggerFile()
        {
            this.InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Gets the view model associated with the control
        /// </summary>
        public JobEditorModel_LoggerFile ViewModel
        {
            // Throws an InvalidCastException when DataContext is some other type, and gives null
            // when it is null.
            get { return (JobEditorModel_LoggerFile)DataContext; }
        }

        /// <summary>
        /// Gets the job rule item that is being edited
        /// </summary>
        JobRule_Base IJobEditor.Rule
        {
            // A null DataContext makes this throw a NullReferenceException.
            get { return ViewModel.Rule; }
        }
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler only detaches itself; nothing else is released.
            this.Unloaded -= Control_Unloaded;
        }
    }
}
