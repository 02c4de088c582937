namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger
{
    using DataStream.Engine.Job.Rules.OutputLogger.Shared;
    using WelmeLio.Core.Architecture.ZoneManager;

    /// <summary>
    /// View model for a job ui to configure several loggers at once
    /// </summary>
    /// <seealso cref="WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel" />
    /// <seealso cref="WelmeLio.Core.Extensions.ICleanableObject" />
    public class JobEditorModel_Logger_Multi : JobEditorModel_BaseMulti<RuleLogger_Base>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobEditorModel_Logger_Multi"/> class.
        /// </summary>
        /// <param name="modelZone">The root zone of the model.</param>
        /// <param name="rulesEdit">The logger instance to edit.</param>
        public JobEditorModel_Logger_Multi(ZoneBase modelZone, RuleLogger_Base[] rulesEdit) : base(modelZone, rulesEdit)
        {
        }

        /// <summary>
        /// Method that is called when the instance becomes redundant in the given context,
        /// therefore removes all references to reduce memory overhead and potential memory leaks
        /// </summary>
        protected override void DisposeObject()
        {
            // Adds no cleanup; the base class clears the rules array.
            base.DisposeObject();
        }
    }

}
