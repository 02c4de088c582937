using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WPFGUI.FileCollection;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataApp.Shared.WPFGUI.Model;

namespace DataEdit.WPFGUI.Contract
{
    /// <summary>
    ///  Resources required through the editor application
    /// </summary>
    public interface IDataEditResourceService : IService
    {
        /// <summary>
        ///  An Asynchronous processor
        /// </summary>
        Background SharedProcessor { get; }

        /// <summary>
        ///  List of associated file extensions and handlers.
        /// </summary>
        FileListCompiler AscociatedFiles { get; }

        /// <summary>
        ///  List of registered data profiles available to the application
        /// </summary>
        DataProfileCollection DataProfiles { get; }

        /// <summary>
        ///  The cleaner commands registered for the application.
        /// </summary>
        CleanerCommandCollection CleanerCommands { get; }

        /// <summary>
        ///  Cache to indicate time when a cleaner was opened
        /// </summary>
        OpenCleanerCache OpenCleanerCache { get; }

        /// <summary>
        /// System for storing a history of the most recently used file locations.
        /// </summary>
        MRUFileCollection MRUFilesLocation { get; }

        /// <summary>
        /// System for storing a history of the most recently used files.
        /// </summary>
        MRUFileCollection MRUFilesDocument { get; }

        /// <summary>
        /// Refresh the settings used by the application.
        /// </summary>
        void RefreshSettings();

        /// <summary>
        /// Show the file extension handler list to the user.
        /// </summary>
        void ShowFileExtensions();

        /// <summary>
        /// Handle request to cleanup undo sessions
        /// </summary>
        /// <param name="documentID">
        /// Optional document identiifier, if no identifier provided all document will be processed for undo session cleanup.
        /// </param>
        void StartUndoCleanUp(string documentID = null);
    }
}
