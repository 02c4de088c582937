/*
 * Base for undoable edit records. The constructor captures the document, the id of the presenter's
 * current document view, the command's refresh flags and an optional cell selection, and
 * subclasses supply the change checks and the summary message. Undo and Redo replay a property
 * undo list that is only created when first asked for. The subclasses shown here reverse their own
 * edits first and then call the base. ResolveView turns the saved view id back into a data view at
 * replay time, so the record keeps no reference to the view itself.
 */
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.Specialised;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document;
using System;

namespace DataEdit.Engine.Actions.Shared
{
    public abstract class ActionCapture : IActionUndo
    {
        private readonly DataDocument _document;
        private readonly Guid _documentViewID;
        private readonly RefreshFlags _refreshFlags;

        private readonly CellSelection _cellSelection;
        private SimpleUndoList _undoPropertyList;


        public abstract bool HasChanges();
        public abstract bool WasLargeChange();
        public abstract string MakeChangeMessage();


        protected ActionCapture(ICommandAction command, ActionContext context, CellSelection cellSelection)
        {
            // Save global details.
            _document = context.Document;
            // Only the id is kept; ResolveView looks the view up again when the record is
            // replayed.
            _documentViewID = context.Presenter.DocumentView.ID;
            _refreshFlags = command.RefreshFlags;
            _cellSelection = cellSelection;
        }


        public DataDocument Document => _document;
        public Guid DocumentViewID => _documentViewID;
        public CellSelection Selection => _cellSelection;

        public RefreshFlags RefreshFlags => _refreshFlags;
        /// <summary>
        /// Created on first access, so records that never touch properties leave the field null and
        /// Undo and Redo skip it.
        /// </summary>
        public SimpleUndoList ProperyUndoList => (_undoPropertyList ?? (_undoPropertyList = new SimpleUndoList()));


        public virtual void Undo()
        {
            // Null means ProperyUndoList was never read, so there is nothing to replay.
            if (_undoPropertyList != null)
            {
                _undoPropertyList.Undo();
            }
        }

        public virtual void Redo()
        {
            if (_undoPropertyList != null)
            {
                _undoPropertyList.Redo();
            }
        }


        /// <summary>
        /// Checks the main view first, then searches the document's other views by id. It returns
        /// null when no view matches, and callers then skip their own replay.
        /// </summary>
        protected View ResolveView()
        {
            if (_document.MainView.ID == _documentViewID)
            {
                return _document.MainView?.DataView;
            }
            else
            {
                return _document.DocumentViews.FindByID(_documentViewID)?.DataView;
            }
        }
    }
}
