using System;
using System.ComponentModel;
using System.Windows;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface for a document view.
    /// </summary>
    public interface IDocumentView : IViewModel, INotifyPropertyChanged, IDisposable, IDataPresenter
    {
        /// <summary>
        /// The state of the visibility for the view.
        /// </summary>
        bool ShowView { get; set; }

        /// <summary>
        /// Retrieve the calling page model.
        /// </summary>
        IPageDocument DocumentPage { get; }

        /// <summary>
        /// Retrieve the document container.
        /// </summary>
        IPageContainer DocumentContainer { get; }

        /// <summary>
        /// The number of rows to move the primary anchor of the view by.
        /// </summary>
        int RowNumberOffset { get; set; }

        /// <summary>
        /// The collection of activity panels.
        /// </summary>
        ActivityPanelModelCollection ActivityPanels { get; }

        /// <summary>
        /// The panel currently displayed.
        /// </summary>
        IActivityPanel PanelCurrent { get; }

        /// <summary>
        /// The currently selected navigable panel.
        /// </summary>
        IActivityPanelNavigable PanelCurrentNavigable { get; }

        /// <summary>
        /// The heading panel effects in use, to indicate view results.
        /// </summary>
        PresentEffectCollection GridHeaderEffects { get; }

        /// <summary>
        /// The column heading panel effects in use, to indicate view results.
        /// </summary>
        PresentEffectCollection ColumnHeaderEffects { get; }

        /// <summary>
        /// The row heading panel effects in use, to indicate view results.
        /// </summary>
        PresentEffectCollection RowHeaderEffects { get; }

        /// <summary>
        /// The cell panel effects in use, to indicate view results.
        /// </summary>
        PresentEffectCollection CellEffects { get; }

        /// <summary>
        /// An object parameter to use as a transfer point for view states.
        /// </summary>
        NameValueBagObject PanelExchange { get; }

        /// <summary>
        /// Check if the activity panel is collapsed.
        /// </summary>
        bool ActivityPanelCollapsed { get; set; }

        /// <summary>
        /// The height to use for the active panel.
        /// </summary>
        GridLength ActivityPanelHeight { get; set; }

        /// <summary>
        /// Change count for the column widths.
        /// </summary>
        int ColumnWidthChangeCount { get; }

        /// <summary>
        /// Initialise the view.
        /// </summary>
        /// <param name="viewRecord">The view set to associate with the view.</param>
        void Initialise(ViewSetRecordShared viewRecord);

        /// <summary>
        /// Retrieve a copy of the record that represents the view set
        /// </summary>
        /// <returns>The generated view set</returns>
        ViewSetRecordShared GetRecord();

        /// <summary>
        /// Apply the layout viewLayout to the view
        /// </summary>
        /// <param name="viewLayout">The layout to apply</param>
        void ApplyLayout(ViewLayoutRecord viewLayout);

        /// <summary>
        /// Extracts the current layout from the content control
        /// </summary>
        /// <returns>The current layout</returns>
        ViewLayoutRecord GetLayout();

        /// <summary>
        /// Update the status panels on the document view.
        /// </summary>
        void UpdateStatus();

        /// <summary>
        /// Create a cell iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateCellIterator(CellRect bounds, bool wrap);

        /// <summary>
        /// Create a cell column iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateCellColumnIterator(CellRect bounds, bool wrap);

        /// <summary>
        /// Create a column iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateColumnIterator(CellRect bounds, bool wrap);

        /// <summary>
        /// Create a cell iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="position">The starting position of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateCellIterator(CellRect bounds, Cell position, bool wrap);

        /// <summary>
        /// Create a cell column iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="position">The starting position of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateCellColumnIterator(CellRect bounds, Cell position, bool wrap);

        /// <summary>
        /// Create a column iterator for the basic content.
        /// </summary>
        /// <param name="bounds">Bounds of the iteration.</param>
        /// <param name="position">The starting position of the iteration.</param>
        /// <param name="wrap">If cells will be wrapped.</param>
        /// <returns>The generated ICellIterator instance.</returns>
        ICellIterator CreateColumnIterator(CellRect bounds, Cell position, bool wrap);

        /// <summary>
        /// Show the snap shot view for the current content.
        /// </summary>
        /// <returns>A value indicating if the snapshot has been activated</returns>
        bool ShowSnapShot();

        /// <summary>
        /// Close the snap shot view for the current content.
        /// </summary>
        /// <returns>A value indicating if the snapshot has been closed</returns>
        bool CloseSnapShot();

        /// <summary>
        /// Show an activity panel.
        /// </summary>
        /// <param name="viewType">The the type of activity panel to show.</param>
        void ShowActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Check if an activity panel type can be shown.
        /// </summary>
        /// <param name="viewType">The type of activity panel to show.</param>
        /// <returns>If the activity panel can be shown.</returns>
        bool CanShowActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Close the current activity panel.
        /// </summary>
        /// <returns>The activity panel type closed or null.</returns>
        ActivityPanelType? CloseCurrentActivityPanel();

        /// <summary>
        /// Check if the current activity panel can be closed
        /// </summary>
        /// <returns>If the activity panel can be closed.</returns>
        bool CanCloseCurrentActivityPanel();

        /// <summary>
        /// Close an activity panel.
        /// </summary>
        /// <param name="viewType">The the type of activity panel to close.</param>
        void CloseActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Check if an activity panel type can be closed.
        /// </summary>
        /// <param name="viewType">The type of activity panel to close.</param>
        /// <returns>If the activity panel can be closed.</returns>
        bool CanCloseActivityPanel(ActivityPanelType viewType);

        /// <summary>
        /// Indicate that notification should be held.
        /// </summary>
        void HoldNotify();

        /// <summary>
        /// Indicate that notification can resume.
        /// </summary>
        /// <returns>A value indicating if notification is available.</returns>
        bool ReleaseNotify();

        /// <summary>
        ///  Detach the document model from the view and free of topology memory
        /// </summary>
        void DetachModel();

        /// <summary>
        /// Accept the view as attached.
        /// </summary>
        void OnViewAttached();

        /// <summary>
        ///  Detach the view from the view.
        /// </summary>
        void OnViewDetaching();
    }
}
