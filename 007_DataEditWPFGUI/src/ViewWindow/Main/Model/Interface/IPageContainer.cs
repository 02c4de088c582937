using System.ComponentModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.FileCollection;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// Interface for a page container model server.
    /// </summary>
    public interface IPageContainer : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        ///  toggle to indicate is single or tabbed mode.
        /// </summary>
        InvertableBool IsSingleDocument { get; }

        /// <summary>
        /// Retrieve the title to use for the instance (if shared).
        /// </summary>
        string InstanceTitle { get; }

        /// <summary>
        /// Collection of pages available.
        /// </summary>
        CenterPageCollection Pages { get; }

        /// <summary>
        /// The current document Page selected or the top level view model (for multi-document).
        /// </summary>
        IPage PageCurrent { get; set; }

        /// <summary>
        /// The document view model, as the current page or the results of the current document model.
        /// </summary>
        IPageData DocumentCurrent { get; }

        /// <summary>
        /// The super panel to display.
        /// </summary>
        SuperPanelType SuperPanelType { get; set; }

        /// <summary>
        /// Retrieve the newly created current super panel model.
        /// </summary>
        ISuperPanel SuperPanelCurrent { get; }

        /// <summary>
        /// The sub panel to display.
        /// </summary>
        SubPanelType SubPanelType { get; set; }

        /// <summary>
        /// Retrieve the newly created current sub panel model.
        /// </summary>
        ISubPanel SubPanelCurrent { get; }

        /// <summary>
        /// Retrieve a value indicating the presence of an external editor (in single document mode).
        /// </summary>
        bool HaveExternalEditor { get; }

        /// <summary>
        /// Retrieve the list of profiles available to the clipboard.
        /// </summary>
        BoundCollection<DataProfile> ClipboardViewProfiles { get; }

        /// <summary>
        /// Collection of recent locations.
        /// </summary>
        MRUFileCollection DocumentMRULocations { get; }

        /// <summary>
        /// Collection of recent files used.
        /// </summary>
        MRUFileCollection DocumentMRUFiles { get; }


        /// <summary>
        /// Call to refresh the Page lists in response to a change.
        /// </summary>
        void Windows_Changed();

        /// <summary>
        /// Browse for a data cleaner file.
        /// </summary>
        /// <returns>The selected filename if the user accepted the dialog or null if not selected.</returns>
        string DataCleaner_FileBrowse();

        /// <summary>
        /// Run the specified cleaning rules against the content.
        /// </summary>
        /// <param name="dataCleaner">The cleaning rules to apply.</param>
        /// <param name="editScope">indicating how to select rows to clean the data</param>
        /// <returns>A value indicating if the process was started.</returns>
        bool DataCleaner_Run(DataApp.Shared.Engine.DataClean.DataCleanRules dataCleaner, DataEdit.Engine.Actions.Constant.Activity.EditScopeMulti editScope);

        /// <summary>
        /// Open the Data Cleaner Editor.
        /// </summary>
        /// <param name="cleanerHandle">The cleaner handle to use.</param>
        /// <returns>A value indicating if the command was successfully called.</returns>
        bool DataCleaner_EditorOpen(OpenCleanerHandle cleanerHandle);

        /// <summary>
        /// Retrieve a value indicating if the visible instance exists.
        /// </summary>
        bool DataCleaner_EditorVisible();

        /// <summary>
        /// Close the cleaner editor.
        /// </summary>
        /// <param name="silentClose">Indicates if the cleaner should be forceably closed without notification of any hanging messages.</param>
        /// <returns>A value indicating if the command was successfully called.</returns>
        bool DataCleaner_EditorClose(bool silentClose);

        /// <summary>
        /// Check the editor instance.
        /// </summary>
        DataApp.Shared.Engine.DataClean.DataCleanRules DataCleaner_CheckEditor();

        /// <summary>
        /// Called after the document has been saved.
        /// </summary>
        /// <param name="documentModel"></param>
        void Document_AfterSave(IPageData documentModel);

        /// <summary>
        /// Called to open or close the PagePerRow screen.
        /// </summary>
        /// <param name="openPagePerRow">State flag to indicate if the screen should be open.</param>
        void PagePerRow_Show(bool openPagePerRow);

        /// <summary>
        /// Show the options screens.
        /// </summary>
        void Options_Show();

        /// <summary>
        /// Reset the pending close state and close state on each page.
        /// </summary>
        /// <returns>if the close has been cancelled.</returns>
        bool ResetClosePending();
        
        /// <summary>
        /// Update the application title based on the current settings.
        /// </summary>
        void UpdateApplicationTitle();

        /// <summary>
        /// Check the state of each page and update as necessary.
        /// </summary>
        void CheckPageState();

        /// <summary>
        /// Update the status display to include only the processing elements.
        /// </summary>
        void UpdateProgress();

        /// <summary>
        /// Update the status display to include the full range of elements.
        /// </summary>
        void UpdateStatus();

        /// <summary>
        /// Update the status display to show notification at the status level if enabled, or not notifications exist if not enabled.
        /// </summary>
        void UpdateLiteMessage();
    }
}
