namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using WelmeLio.Core.Architecture.ZoneManager;

    /// <summary>
    /// View model for the home panel of the job editor
    /// </summary>
    /// <seealso cref="WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel" />
    /// <seealso cref="WelmeLio.Core.Extensions.ICleanableObject" />
    public class JobEditorModel_Home : BaseComponentViewModel, IEditorPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobEditorModel_Home"/> class.
        /// </summary>
        /// <param name="modelZone">The root zone of the model.</param>
        public JobEditorModel_Home(ZoneBase modelZone) : base(modelZone)
        {
        }

        /// <summary>
        /// Method that is called when the instance becomes redundant in the given context,
        /// therefore removes all references to reduce memory overhead and potential memory leaks
        /// </summary>
        protected override void DisposeObject()
        {
            // There is nothing of its own to release, so only the base cleanup runs.
            base.DisposeObject();
        }
    }
}
