using System;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// Interface for a document page model.
    /// </summary>
    public interface IPageData : IPage
    {
        /// <summary>
        /// Retrieve the container in which the document is loaded.
        /// </summary>
        IPageContainer DocumentContainer { get; }

        /// <summary>
        /// Check if the type is a document page.
        /// </summary>
        bool IsDocumentPage { get; }
        
        /// <summary>
        /// The full file name and path of the loaded file (if this is a copy of an existing document).
        /// </summary>
        string FileName { get; }
        
        /// <summary>
        ///  The document being displayed.
        /// </summary>
        DataDocument DataDocument { get; }
        
        /// <summary>
        /// Task queue.
        /// </summary>
        Background Processor { get; }

        /// <summary>
        /// Retrieve the instance of AnalysisManager to support Search and other analysis related tasks.
        /// </summary>
        IAnalysisManager AnalysisManager { get; }

        /// <summary>
        /// Flag indicating the state of the document wish to the user (Read-Only).
        ///     True=Read Only, False= Read Write.
        /// </summary>
        bool ReadOnlyUser { get; set; }

        /// <summary>
        /// The block panel in use
        /// </summary>
        BlockPanelType BlockPanel { get; set; }

        /// <summary>
        /// The possible ways to view the file.
        /// </summary>
        DocumentViewModelCollection Views { get; }

        /// <summary>
        /// Retrieve the current view index.
        /// </summary>
        int ViewIndex { get; set; }

        /// <summary>
        /// The currently selected view of the document.
        /// </summary>
        IDocumentView ViewCurrent { get; }

        /// <summary>
        /// Retrieve the action context for the document.
        /// </summary>
        ActionContext ActionContext { get; }

        /// <summary>
        /// Retrieve the font information used by the main grid.
        /// </summary>
        FontInfo GridMainFontInfo { get; }

        /// <summary>
        /// Retrieve the font information used by the cell edit control.
        /// </summary>
        FontInfo CellEditFontInfo { get; }

        /// <summary>
        /// Collection of filter views
        /// </summary>
        BoundCollection<IDocumentView> FilterViews { get; }

        /// <summary>
        /// Collection of construct views
        /// </summary>
        BoundCollection<IDocumentView> ConstructViews { get; }

        /// <summary>
        /// Collection of other views.
        /// </summary>
        BoundCollection<IDocumentView> OtherViews { get; }

        /// <summary>
        /// Retrieve the processing state for the document.
        /// </summary>
        bool IsProcessing { get; }

        /// <summary>
        /// Update readonly state.
        /// </summary>
        void UpdateReadOnly();

        /// <summary>
        /// Update the status panels on the document view.
        /// </summary>
        void UpdateStatus();

        /// <summary>
        ///Respond to document navigation.
        /// </summary>
        /// <param name="path">The navigation path.</param>
        void OnNavigation(string path);

        /// <summary>
        /// Create the data view of the document.
        /// </summary>
        /// <param name="viewType">The view type to create</param>
        /// <param name="viewRecord">The view set to associate with the view.</param>
        /// <returns>The active view index</returns>
        int CreateDataView(DataViewType viewType, ViewSetRecordShared viewRecord);

        /// <summary>
        /// Show the data view of the document.
        /// </summary>
        /// <param name="viewType">The view type to create</param>
        /// <param name="viewRecord">The view set to associate with the view.</param>
        /// <returns>The active view index</returns>
        int ShowDataView(DataViewType viewType, ViewSetRecordShared viewRecord = null);

        /// <summary>
        /// Test if the view can show the specified data view.
        /// </summary>
        /// <param name="viewType">The view type to test.</param>
        /// <returns>If the view can be created.</returns>
        bool CanShowDataView(DataViewType viewType);

        /// <summary>
        /// Create a view from a filtered view of the document.
        /// </summary>
        /// <param name="documentSource">The view to filter</param>
        /// <param name="filter">The filter to be applied.</param>
        /// <returns>The view index</returns>
        int ShowFilterView(IDataView documentSource = null, Filter_Root filter = null);

        /// <summary>
        /// Copy the document view.
        /// </summary>
        void CopyDataView();

        /// <summary>
        /// Test if the document view can be copied.
        /// </summary>
        /// <returns>If the document view can be copied.</returns>
        bool CanCopyDataView();

        /// <summary>
        ///  Close a particular document view.
        /// </summary>
        /// <param name="viewIndex">The view index to close.</param>
        void CloseDataView(int viewIndex);

        /// <summary>
        /// View Set: Load
        /// </summary>
        /// <returns>The view index of the new content</returns>
        int ViewSet_Load();

        /// <summary>
        /// View Set: Open
        /// </summary>
        /// <returns>The view index of the new content</returns>
        int ViewSet_Open(string[] fileNames);

        /// <summary>
        /// View Set: Save
        /// </summary>
        /// <returns>A value indicating if content saved.</returns>
        bool ViewSet_Save();

        /// <summary>
        /// View Set: Can Save
        /// </summary>
        /// <returns>A value indicating if current content can be saved.</returns>
        bool ViewSet_CanSave();

        /// <summary>
        /// Show a activity panel
        /// </summary>
        /// <param name="viewType">The activity panel type to show.</param>
        void ShowActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Test if an activity panel can be shown.
        /// </summary>
        /// <param name="viewType">The activity panel type.</param>
        /// <returns>If the activity panel can be shown.</returns>
        bool CanShowActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Close the active activity panel.
        /// </summary>
        void CloseActivityPanel();

        /// <summary>
        /// Check if the active activity panel can be closed.
        /// </summary>
        /// <returns>If the active activity panel can be closed.</returns>
        bool CanCloseActivityPanel();

        /// <summary>
        /// Display the message history popup.
        /// </summary>
        /// <param name="visible">If the popup should be visible.</param>
        void ShowMessageHistoryPopup(bool visible);

        /// <summary>
        /// Display the document summary popup.
        /// </summary>
        /// <param name="visible">If the popup should be visible.</param>
        void ShowDocumentSummaryPopup(bool visible);

        /// <summary>
        /// Display the range summary popup.
        /// </summary>
        /// <param name="visible">If the popup should be visible.</param>
        void ShowRangeSummaryTextPopup(bool visible);

        /// <summary>
        /// Display the range summary popup.
        /// </summary>
        /// <param name="visible">If the popup should be visible.</param>
        void ShowRangeSummaryNumbersPopup(bool visible);

        /// <summary>
        /// Display a notification in the notification area.
        /// </summary>
        /// <param name="typeSource">The source of the message - to help filter duplicate notifications.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="messageLevel">The style to use.</param>
        void ShowNotification(Type typeSource, string message,MessageLevel messageLevel);

        /// <summary>
        /// Display a notification in the notification area.
        /// </summary>
        /// <param name="uniqueTag">An unique tag that can be used to display non-duplicates.</param>
        /// <param name="message">The message to display.</param>
        void ShowNotification(string uniqueTag, string message);

        /// <summary>
        /// Test if the document can be saved.
        /// </summary>
        /// <returns>A value indicating if the document can be saved.</returns>
        bool Document_CanSave();

        /// <summary>
        /// Test if the document can be saved as a new document.
        /// </summary>
        /// <returns>A value indicating if the document can be saved as a new document.</returns>
        bool Document_CanSaveAs();

        /// <summary>
        /// Test if the view can be exported.
        /// </summary>
        /// <returns>A value indicating if the view can be exported.</returns>
        bool Document_CanSaveViewAs();

        /// <summary>
        ///  Retrieve a value indicating if the document has changed.
        /// </summary>
        /// <returns>A value indicating if the document has changed.</returns>
        bool Document_HasChanged();
        
        /// <summary>
        ///  Save the document.
        /// </summary>
        /// <param name="closeOnComplete">A value indicating if the window should close when complete.</param>
        /// <returns>A value indicating if the document has been saved</returns>
        bool Document_Save(bool closeOnComplete = false);

        /// <summary>
        ///  Save the document without progress notification.
        /// </summary>
        /// <returns>A value indicating if the document has been saved</returns>
        bool Document_SaveNow();

        /// <summary>
        ///  Save the document into a new location/name.
        /// </summary>
        /// <returns>A value indicating if the document has been saved</returns>
        bool Document_SaveAs();

        /// <summary>
        /// Save the current view of the document to a new location/name and encoding.
        /// </summary>
        /// <returns>A value indicating if the document has been saved</returns>
        bool Document_SaveViewAs();

        /// <summary>
        /// Save the current export of the document to a new location/name and encoding.
        /// </summary>
        /// <param name="tableSave">The content to be saved.</param>
        /// <returns>A value indicating if the document has been saved</returns>
        bool Document_SaveViewAs(IReportSource tableSave);

        /// <summary>
        ///  Reload the document content.
        /// </summary>
        void Document_Reload();

        /// <summary>
        /// Refresh the document content.
        /// </summary>
        void Document_Refresh();

        /// <summary>
        /// Load the data from an import adapter.
        /// </summary>
        /// <param name="adapter">The adapter to use to load the data with.</param>
        /// <param name="columnMappings">The column mapping assignments to use with the adapter.</param>
        void Document_Import(IAdapter adapter, int?[] columnMappings);

        /// <summary>
        /// Export the selected data to Excel
        /// </summary>
        /// <param name="all">If all the data (including calculate) should be exported, or just current view.</param>
        /// <returns>A value indicating if the content was successfully exported.</returns>
        bool Document_ExportExcel(bool all);

        /// <summary>
        ///  Close the view and all attached views.
        /// </summary>
        void Document_Close();

        /// <summary>
        /// Respond to the creating of the document.
        /// </summary>
        void Document_AfterCreate();

        /// <summary>
        /// Print the document.
        /// </summary>
        void Document_Print();

        /// <summary>
        /// Start the range summary search process.
        /// </summary>
        void StartRangeSummary();

        /// <summary>
        /// Complete and start an IArchitecturalCommandAction with the specified parameters.
        /// </summary>
        /// <typeparam name="TCommand">The CommandAction to create.</typeparam>
        /// <param name="commandAction">The Command Action in which to execute.</param>
        /// <param name="objParams">The set of parameters to be supplied to the command.</param>
        void StartCommandAction<TCommand>(TCommand commandAction, object objParams = null) where TCommand : ICommandActionAsync;

        /// <summary>
        /// Process the action on the attached presenter.
        /// </summary>
        /// <param name="commandAction">The commandAction to process.</param>
        /// <param name="objParams">The parameters to provide based on the commandAction storage type.</param>
        void ProcessCommandAction(ICommandAction commandAction, object objParams);

        /// <summary>
        /// Refresh the Main Window settings from the persisted data.
        /// </summary>
        void RefreshSettings();
    }
}
