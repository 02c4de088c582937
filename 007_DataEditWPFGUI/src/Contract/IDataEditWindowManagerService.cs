using WelmeLio.ApplicationCore.Boot.Local;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using DataEdit.Engine.Document;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DataEdit.WPFGUI.Contract
{
    /// <summary>
    /// Manager to the document view windows
    /// </summary>
    public interface IDataEditWindowManagerService : IService
    {
        /// <summary>
        /// Retrieve the mode in which document tab windows are handled.
        /// </summary>
        WindowMode DocumentMode { get; }

        /// <summary>
        /// Retrieve the list of open document view windows
        /// </summary>
        ReadOnlyCollection<IPageContainer> OpenWindows { get; }

        /// <summary>
        /// Retrieve the open windows change count.
        /// </summary>
        int OpenWindowChangeCount { get; }

        /// <summary>
        /// Ensure the Main Editor Window is created.
        /// </summary>
        WindowMainBaseModel EnsureMainWindow();

        /// <summary>
        /// Create a new document
        /// </summary>
        /// <returns>The count of new documents successfully created</returns>
        int NewDocument();

        /// <summary>
        /// Create a new document and show the import dialog with the provided parameters.
        /// </summary>
        /// <param name="adapter">The adapter to use for the import processes.</param>
        /// <param name="columnMappings">The column mapping assignment to use for the import processes.</param>
        /// <returns>The count of new documents successfully created</returns>
        int NewDocument(IAdapter adapter, int?[] columnMappings);

        /// <summary>
        /// Open one or more document(s).
        /// </summary>
        /// <param name="entries">List of files in which to load.</param>
        /// <param name="cmdLineRemote">Command Line parameters to use.</param>
        /// <returns>The count of the document successfully loaded.</returns>
        int OpenDocuments(IEnumerable<string> entries, CommandLineParsed cmdLineRemote);

        /// <summary>
        /// Create a new document using the provided instance
        /// </summary>
        /// <param name="dataDocument">The instance to initiialise from.</param>
        /// <returns>The count of new documents successfully created</returns>
        int NewDocument(DataDocument dataDocument);

        /// <summary>
        /// Open a data document.
        /// </summary>
        /// <param name="documentPath">The document in which to load.</param>
        /// <returns>The count of the document successfully loaded.</returns>
        int OpenDocument(string documentPath);

        /// <summary>
        /// Show an open document by file name.
        /// </summary>
        /// <param name="fileName">The file name in which to locate.</param>
        /// <returns>If the display message was sent to the document.</returns>
        bool ShowDocumentWindow(string fileName);

        /// <summary>
        /// Show an open document.
        /// </summary>
        /// <typeparam name="TPage">The type of Page to search</typeparam>
        /// <param name="page">The Page to locate.</param>
        /// <returns>If the display message was sent to the document.</returns>
        bool ShowDocumentWindow<TPage>(TPage page) where TPage : class, IPage;

        /// <summary>
        /// Iterate documents within the system.
        /// </summary>
        /// <typeparam name="TPage">The type of Page to provide.</typeparam>
        /// <returns>The contained documents.</returns>
        IEnumerable<TPage> IterateDocuments<TPage>() where TPage : IPage;

        /// <summary>
        /// Refresh the various lists of open document references.
        /// </summary>
        void RefreshWindowLists();

        /// <summary>
        /// Check the open windows to ensure they are still accessible.
        /// </summary>
        void CheckOpenWindows();

        /// <summary>
        /// Close all the open windows.
        /// </summary>
        void CloseAllWindows();
    }
}
