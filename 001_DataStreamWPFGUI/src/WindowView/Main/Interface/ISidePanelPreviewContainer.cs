using DataApp.Shared.Engine.Exchange.Model;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// The side panel that lists the source and target files of a job.
    /// </summary>
    public interface ISidePanelPreviewContainer : ISidePanel
    {
        /// <summary>
        /// Gets the job page whose files are listed.
        /// </summary>
        IJobContainer JobContainer { get; }

        /// <summary>
        /// Gets the source and target pair that is selected, which the preview window shows.
        /// </summary>
        FileCleanPreview PreviewDescriptor { get; }
    }
}
