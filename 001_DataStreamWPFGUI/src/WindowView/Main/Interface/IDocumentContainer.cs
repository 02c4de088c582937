using System.Collections.Generic;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.WPFGUI.Model;
using DataStream.WPFGUI.WindowView.Main.Panels;
using WelmeLio.Core.WPFGUI.FileCollection;

namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// The main window as the holder of every open document page; pages and panels locate it in
    /// their zone.
    /// </summary>
    public interface IDocumentContainer
    {
        /// <summary>
        /// Gets the pages that hold job rules, sorted by name.
        /// </summary>
        OpenJobCollection OpenJobs { get; }

        /// <summary>
        /// Gets the pages that hold cleaners, sorted by name.
        /// </summary>
        OpenCleanerCollection OpenCleaners { get; }

        /// <summary>
        /// Gets the page that is shown, or null.
        /// </summary>
        IStreamPage PageCurrent { get; }

        /// <summary>
        /// Gets the side panel that is shown, or null.
        /// </summary>
        ISidePanel SidePanelCurrent { get; }

        MRUFileCollection CleanerMRUFiles { get; }

        MRUFileCollection JobMRUFiles { get; }

        ICommand CommandCleanerNew { get; }

        ICommand CommandCleanerOpen { get; }

        /// <summary>
        /// Opens a handle on each enabled cleaner of the job, the edited copy where it is open.
        /// </summary>
        IEnumerable<OpenCleanerHandle> ResolveJobCleaners(JobRules jobRules);

        /// <summary>
        /// Opens the cleaner of the reference in an editor page.
        /// </summary>
        void CleanerOpen(CleanerReference cleanerReference);

        void JobChanged(EditorJobModel editorJobModel);

        /// <summary>
        /// Shows or clears the Lite mode message for the number of output files found.
        /// </summary>
        void UpdateLiteMessage(int taskCount);
    }
}
