/*
 * View model of one document view on a page. It brings together the activity panels and the
 * current panel, four collections of present effects for the grid header, column headers, row
 * headers and cells, the saved view record and layout, iterators over cell ranges, snapshots, and
 * notification control.
 */
using System;
using System.ComponentModel;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Model;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IDocumentView : INotifyPropertyChanged, IDisposable, IPresenter
    {
        bool ShowView { get; set;}
        IPageDocument DocumentPage { get; }
        IPageContainer DocumentContainer { get; }
        
        int RowNumberOffset { get; set; }

        ActivityPanelModelCollection ActivityPanels { get; }
        IActivityPanel PanelCurrent { get; }
        IActivityPanelNavigable PanelCurrentNavigable { get; }

        
        PresentEffectCollection GridHeaderEffects { get; }
        PresentEffectCollection ColumnHeaderEffects { get; }
        PresentEffectCollection RowHeaderEffects { get; }
        PresentEffectCollection CellEffects { get; }
        
        NameValueBagObject PanelExchange { get; }

        bool ActivityPanelCollapsed { get; set; }
        System.Windows.GridLength ActivityPanelHeight { get; set; }

        int ColumnWidthChangeCount { get; }
        /// <summary>
        /// Initialise takes a shared view record and GetRecord returns one of the same type;
        /// ApplyLayout and GetLayout form the same kind of pair for layout records.
        /// </summary>
        void Initialise(ViewSetRecordShared viewRecord);
        ViewSetRecordShared GetRecord();

        void ApplyLayout(ViewLayoutRecord viewLayout);
        ViewLayoutRecord GetLayout();

        void UpdateStatus();



        /// <summary>
        /// Each iterator kind comes in two forms, and the second form adds a starting Cell inside
        /// the bounds.
        /// </summary>
        ICellIterator CreateCellIterator(CellRect bounds, bool wrap);
        ICellIterator CreateCellColumnIterator(CellRect bounds, bool wrap);
        ICellIterator CreateColumnIterator(CellRect bounds, bool wrap);
        ICellIterator CreateCellIterator(CellRect bounds, Cell position, bool wrap);
        ICellIterator CreateCellColumnIterator(CellRect bounds, Cell position, bool wrap);
        ICellIterator CreateColumnIterator(CellRect bounds, Cell position, bool wrap);
        bool ShowSnapShot();
        bool CloseSnapShot();

        /// <summary>
        /// Each show or close operation has a matching Can query that takes the same argument.
        /// </summary>
        void ShowActivityPanel(ActivityPanelType viewType);

        bool CanShowActivityPanel(ActivityPanelType viewType);

        ActivityPanelType? CloseCurrentActivityPanel();
        

        bool CanCloseCurrentActivityPanel();

        void CloseActivityPanel(ActivityPanelType viewType);

        bool CanCloseActivityPanel(ActivityPanelType viewType);

        void HoldNotify();
        bool ReleaseNotify();
        void DetachModel();
        void OnViewAttached();

        void OnViewDetaching();
    }
}
