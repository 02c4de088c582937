/*
 * Routes the main window's column, row, cell, view and undo/redo commands to the active document.
 * Each Action method builds a new command-action object and hands it, with the WPF command
 * parameter, to DocumentCurrent through ProcessCommandAction or StartCommandAction. Each ActionCan
 * method asks that command type's static CanExecute, passing the document's ActionContext. Both
 * read DocumentCurrent at call time, so execution and enabled state follow whichever document is
 * current. The move, shift, rotate, move-over and move-through commands work in two steps: with no
 * parameter they only open a matching block panel on the document, and with a parameter they run
 * the command. The last region exposes document-level commands as RelayCommand properties that are
 * built on first read and then reused.
 */
using System.Collections.Generic;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.Engine.Actions.Direct.EditColumn;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.Engine.Actions.Direct.Edit;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Model;
using DataEdit.WPFGUI.ActionView.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer
    {
        #region Columns Commands

        /// <summary>
        /// Rebuilds the column schema from what the current data view shows and applies it as one
        /// CmdActionColumnsUpdate; the command parameter is not used.
        /// </summary>
        private void ActionColumnsUpdateSchema(object objParam)
        {
            // Read once here, but the schema source below reads DocumentCurrent again.
            var pageData = DocumentCurrent;
            // When any link from the document to its DataView is missing, the null-conditional
            // chain hands null to ToSchemaEditColumns; a null result makes the method do nothing.
            List<ColumnSchemaEdit>? edits =
                DataEdit.Engine.Actions.Helper.ColumnSchemaHelper.ToSchemaEditColumns(DocumentCurrent?.ViewCurrent?.DocumentView?.DataView);

            // The action runs only when both a document and an edit list exist.
            if (edits != null && pageData != null)
            {
                // The edits travel on the action's NewColumns property, so null is passed as the
                // parameter instead of objParam.
                pageData.ProcessCommandAction(new CmdActionColumnsUpdate { NewColumns = edits }, null);
            }
        }
        /// <summary>
        /// Enabled only when three things hold: a data view exists, its ViewColumns do not report
        /// SourceDifferent as false, and CmdActionColumnsUpdate.CanExecute agrees for the
        /// document's action context.
        /// </summary>
        private bool ActionCanColumnsUpdateSchema(object objParam)
        {
            var pageData = DocumentCurrent;
            var view = DocumentCurrent?.ViewCurrent?.DocumentView?.DataView;
            // With no document or no view there is nothing to rebuild a schema from, so the button
            // stays disabled.
            if (view == null)
                return false;
            // This check stops the command type from being asked at all while the view's columns
            // are flagged as not differing from the source.
            if (view.ViewColumns.SourceDifferent == false)
                return false;
            // The objParam passed here is the binding's parameter. ActionColumnsUpdateSchema
            // ignores it when it runs.
            return CmdActionColumnsUpdate.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// A new CmdActionColumnRename is created for every invocation, and the binding's parameter
        /// goes to it unchanged; with no document the call does nothing.
        /// </summary>
        private void ActionColumnRename(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnRename(), objParam);
        }
        /// <summary>
        /// When no document is open, a null ActionContext reaches CmdActionColumnRename.CanExecute,
        /// which then decides the result.
        /// </summary>
        private bool ActionCanColumnRename(object? objParam)
        {
            return (CmdActionColumnRename.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Works in two steps. With no parameter it only switches the document's BlockPanel to
        /// ColumnMove and returns. With a parameter it runs CmdActionColumnMove on it. For example,
        /// a binding with no CommandParameter opens the panel, while one that supplies a value
        /// performs the move.
        /// </summary>
        private void ActionColumnsMove(object? objParam)
        {
            var pageData = DocumentCurrent;

            // The document check comes first because the panel switch below writes to the document
            // itself.
            if (pageData == null) return;

            // A null parameter selects the panel step instead of the move.
            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.ColumnMove;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionColumnMove(), objParam);
        }
        /// <summary>
        /// Mirrors ActionColumnsMove. Opening the panel needs only a document, so a null parameter
        /// is enabled without asking the command type. A non-null parameter is checked by
        /// CmdActionColumnMove.CanExecute.
        /// </summary>
        private bool ActionCanColumnsMove(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            // Without this early true, a parameterless button would depend on CanExecute accepting
            // null.
            if (objParam == null)
                return true;

            return CmdActionColumnMove.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// Adding columns passes the parameter straight through; what gets added depends on
        /// CmdActionColumnsAdd and on objParam.
        /// </summary>
        private void ActionColumnsAdd(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsAdd(), objParam);
        }
        private bool ActionCanColumnsAdd(object? objParam)
        {
            return (CmdActionColumnsAdd.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Duplicating columns follows the same single-call route as adding them, with its own
        /// action type and check.
        /// </summary>
        private void ActionColumnsDuplicate(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsDuplicate(), objParam);
        }
        private bool ActionCanColumnsDuplicate(object? objParam)
        {
            return (CmdActionColumnsDuplicate.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Column deletion runs in one ProcessCommandAction call with the parameter as given.
        /// </summary>
        private void ActionColumnsDelete(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsDelete(), objParam);
        }
        private bool ActionCanColumnsDelete(object? objParam)
        {
            return (CmdActionColumnsDelete.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Empty-column deletion goes through StartCommandAction, with the action type also given
        /// as a generic argument, instead of ProcessCommandAction. The empty and duplicate removals
        /// for rows below use the same route.
        /// </summary>
        private void ActionColumnsDeleteEmpty(object? objParam)
        {
            DocumentCurrent?.StartCommandAction<CmdActionColumnsDeleteEmpty>(new CmdActionColumnsDeleteEmpty(), objParam);
        }
        /// <summary>
        /// The check for this command still uses the static CanExecute, just as the
        /// ProcessCommandAction commands do.
        /// </summary>
        private bool ActionCanColumnsDeleteEmpty(object? objParam)
        {
            return (CmdActionColumnsDeleteEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        #endregion

        #region Rows Commands

        /// <summary>
        /// Adds a row through CmdActionRowAddConstruct. The caller's parameter decides the target
        /// view.
        /// </summary>
        private void ActionRowAddConstruct(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowAddConstruct(), objParam);
        }
        private bool ActionCanRowAddConstruct(object? objParam)
        {
            return (CmdActionRowAddConstruct.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Ignores objParam and targets the first view in doc.Views that is a ViewConstructModel,
        /// as found by List.Find in list order.
        /// </summary>
        private void ActionRowAddConstructFirst(object? objParam)
        {
            var doc = DocumentCurrent;
            // When no such view exists, or there is no document, firstConstructModel is null, and
            // that null is what the command or its check receives.
            var firstConstructModel = doc?.Views.Find(view => view is ViewConstructModel) as ViewConstructModel;

            // The search above is null-safe, so the document check can come after it; only the
            // processing call needs a real document.
            if (doc == null) return;

            doc.ProcessCommandAction(new CmdActionRowAddConstruct(), firstConstructModel);
        }
        /// <summary>
        /// Must search the same way as ActionRowAddConstructFirst, so that the enabled state
        /// matches the view the action will actually target.
        /// </summary>
        private bool ActionCanRowAddConstructFirst(object? objParam)
        {
            var doc = DocumentCurrent;
            var firstConstructModel = doc?.Views.Find(view => view is ViewConstructModel) as ViewConstructModel;

            return (CmdActionRowAddConstruct.CanExecute(doc?.ActionContext, firstConstructModel));
        }

        /// <summary>
        /// Removes rows through CmdActionRowRemoveView with the binding's parameter.
        /// </summary>
        private void ActionRowRemove(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowRemoveView(), objParam);
        }
        private bool ActionCanRowRemove(object? objParam)
        {
            return (CmdActionRowRemoveView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Like the other empty and duplicate clean-ups, this one is started through
        /// StartCommandAction.
        /// </summary>
        private void ActionRowRemoveEmpty(object? objParam)
        {
            DocumentCurrent?.StartCommandAction<CmdActionRowRemoveEmptyView>(new CmdActionRowRemoveEmptyView(), objParam);
        }
        private bool ActionCanRowRemoveEmpty(object? objParam)
        {
            return (CmdActionRowRemoveEmptyView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Removes duplicate rows through the same StartCommandAction route as empty-row removal.
        /// </summary>
        private void ActionRowRemoveDuplicate(object? objParam)
        {
            DocumentCurrent?.StartCommandAction<CmdActionRowRemoveDuplicateView>(new CmdActionRowRemoveDuplicateView(), objParam);
        }
        private bool ActionCanRowRemoveDuplicate(object? objParam)
        {
            return (CmdActionRowRemoveDuplicateView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Removes all rows in one ProcessCommandAction call; CmdActionRowRemoveAllView.CanExecute
        /// gates it.
        /// </summary>
        private void ActionRowRemoveAll(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowRemoveAllView(), objParam);
        }
        private bool ActionCanRowRemoveAll(object? objParam)
        {
            return (CmdActionRowRemoveAllView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }


        /// <summary>
        /// Freezes rows through CmdActionRowFreezeView, passing the parameter unchanged.
        /// </summary>
        private void ActionRowFreeze(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowFreezeView(), objParam);
        }
         private bool ActionCanRowFreeze(object? objParam)
        {
            return (CmdActionRowFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

       private void ActionRowsUnfreeze(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowFreezeView(), objParam);
        }
         private bool ActionCanRowsUnfreeze(object? objParam)
        {
            return (CmdActionRowFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Works in the same two steps as the column move. No parameter opens the RowMove panel on
        /// the document, and a parameter runs CmdActionRowMoveView.
        /// </summary>
        private void ActionRowsMove(object? objParam)
        {
            var pageData = DocumentCurrent;

            if (pageData == null) return;

            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.RowMove;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionRowMoveView(), objParam);
        }
        /// <summary>
        /// A document alone enables the parameterless panel step, while a concrete move is
        /// validated by CmdActionRowMoveView.CanExecute.
        /// </summary>
        private bool ActionCanRowsMove(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            if (objParam == null)
                return true;

            return CmdActionRowMoveView.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// Sorts rows through CmdActionRowSortView, and CmdActionRowSortClearView below resets the
        /// sort; both take their details from objParam.
        /// </summary>
        private void ActionRowsSort(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowSortView(), objParam);
        }
        private bool ActionCanRowsSort(object? objParam)
        {
            return (CmdActionRowSortView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionRowsSortClear(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowSortClearView(), objParam);
        }
        private bool ActionCanRowsSortClear(object? objParam)
        {
            return (CmdActionRowSortClearView.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }
        /// <summary>
        /// Toggles the per-row page. It reads the current visibility and passes the negation to
        /// PagePerRow_Show: when the page is visible it calls Show(false), and when hidden,
        /// Show(true). objParam is unused.
        /// </summary>
        private void ActionShowPagePerRow(object? objParam)
        {
            PagePerRow_Show(PagePerRow_Visible()==false);
        }
        /// <summary>
        /// Unlike the command-based checks, this one consults no action context; it needs only a
        /// document that is not busy.
        /// </summary>
        private bool ActionCanShowPagePerRow(object? objParam)
        {
            var doc = DocumentCurrent;
            if (doc == null)
                return false;

            // While the document reports IsProcessing, the toggle stays disabled.
            if (doc.IsProcessing)
                return false;
            return true;
        }
        /// <summary>
        /// Appends rows through CmdActionRowAdd with no Copy flag set.
        /// </summary>
        private void ActionRowsAdd(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowAdd(), objParam);
        }
        private bool ActionCanRowsAdd(object? objParam)
        {
            return (CmdActionRowAdd.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }



        /// <summary>
        /// Duplication reuses CmdActionRowAdd with Copy set to true, so adding and duplicating
        /// share one action type.
        /// </summary>
        private void ActionRowsDuplicate(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowAdd() { Copy = true }, objParam);
        }
        /// <summary>
        /// Uses CmdActionRowAdd.CanExecute, so duplicate is enabled exactly when add is; the Copy
        /// flag plays no part in the check.
        /// </summary>
        private bool ActionCanRowsDuplicate(object? objParam)
        {
            return (CmdActionRowAdd.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }



        /// <summary>
        /// Deletes rows through CmdActionRowsDelete, separate from the row-removal actions above.
        /// </summary>
        private void ActionRowsDelete(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowsDelete(), objParam);
        }
        private bool ActionCanRowsDelete(object? objParam)
        {
            return (CmdActionRowsDelete.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Turns a row into the header through CmdActionMakeRowHeader, and ActionMakeHeaderRow
        /// below does the reverse through its own action.
        /// </summary>
        private void ActionMakeRowHeader(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionMakeRowHeader(), objParam);
        }
        private bool ActionCanMakeRowHeader(object? objParam)
        {
            return (CmdActionMakeRowHeader.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionMakeHeaderRow(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionMakeHeaderRow(), objParam);
        }
        private bool ActionCanMakeHeaderRow(object? objParam)
        {
            return (CmdActionMakeHeaderRow.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }


        /// <summary>
        /// Empty-row deletion is started, not processed directly, in the same way as the other
        /// empty and duplicate clean-ups.
        /// </summary>
        private void ActionRowsDeleteEmpty(object? objParam)
        {
            DocumentCurrent?.StartCommandAction<CmdActionRowsDeleteEmpty>(new CmdActionRowsDeleteEmpty(), objParam);
        }
        private bool ActionCanRowsDeleteEmpty(object? objParam)
        {
            return (CmdActionRowsDeleteEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Duplicate-row deletion uses the same StartCommandAction route.
        /// </summary>
        private void ActionRowsDeleteDuplicate(object? objParam)
        {
            DocumentCurrent?.StartCommandAction<CmdActionRowsDeleteDuplicate>(new CmdActionRowsDeleteDuplicate(), objParam);
        }
        private bool ActionCanRowsDeleteDuplicate(object? objParam)
        {
            return (CmdActionRowsDeleteDuplicate.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Deletes all rows in a single ProcessCommandAction call.
        /// </summary>
        private void ActionRowsDeleteAll(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionRowsDeleteAll(), objParam);
        }
        private bool ActionCanRowsDeleteAll(object? objParam)
        {
            return (CmdActionRowsDeleteAll.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }
        #endregion

        #region Cells Commands

        /// <summary>
        /// Edits cells through CmdActionCellsEdit; the cells and values to use come from objParam.
        /// </summary>
        private void ActionCellsEdit(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsEdit(), objParam);
        }
        private bool ActionCanCellsEdit(object? objParam)
        {
            return (CmdActionCellsEdit.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }


        /// <summary>
        /// Clears cells. Insert, delete, fill-copy and fill-empty below follow the same one-call
        /// pattern, each with its own action type and check.
        /// </summary>
        private void ActionCellsClear(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsClear(), objParam);
        }
        private bool ActionCanCellsClear(object? objParam)
        {
            return (CmdActionCellsClear.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionCellsInsert(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsInsert(), objParam);
        }
        private bool ActionCanCellsInsert(object? objParam)
        {
            return (CmdActionCellsInsert.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionCellsDelete(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDelete(), objParam);
        }
        private bool ActionCanCellsDelete(object? objParam)
        {
            return (CmdActionCellsDelete.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionCellsFillCopy(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsFillCopy(), objParam);
        }
        private bool ActionCanCellsFillCopy(object? objParam)
        {
            return (CmdActionCellsFillCopy.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionCellsFillEmpty(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsFillEmpty(), objParam);
        }
        private bool ActionCanCellsFillEmpty(object? objParam)
        {
            return (CmdActionCellsFillEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Removes duplicate cells in one ProcessCommandAction call, unlike the row and column
        /// duplicate clean-ups, which use StartCommandAction.
        /// </summary>
        private void ActionCellsRemoveDuplicate(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsRemoveDuplicate(), objParam);
        }
        private bool ActionCanCellsRemoveDuplicate(object? objParam)
        {
            return (CmdActionCellsRemoveDuplicate.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Duplicate-from and duplicate-to are separate action types, each gated by its own
        /// CanExecute.
        /// </summary>
        private void ActionCellsDuplicateFrom(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDuplicateFrom(), objParam);
        }
        private bool ActionCanCellsDuplicateFrom(object? objParam)
        {
            return (CmdActionCellsDuplicateFrom.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        private void ActionCellsDuplicateTo(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDuplicateTo(), objParam);
        }
        private bool ActionCanCellsDuplicateTo(object? objParam)
        {
            return (CmdActionCellsDuplicateTo.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Works in two steps. No parameter opens the CellShift panel, and a parameter runs
        /// CmdActionCellsShift.
        /// </summary>
        private void ActionCellsShift(object? objParam)
        {
            var pageData = DocumentCurrent;

            if (pageData == null) return;

            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.CellShift;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionCellsShift(), objParam);
        }
        /// <summary>
        /// A document alone enables the panel step; a parameter is validated by
        /// CmdActionCellsShift.CanExecute.
        /// </summary>
        private bool ActionCanCellsShift(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            if (objParam == null)
                return true;

            return CmdActionCellsShift.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// Same two-step pattern: the CellRotate panel first, then CmdActionCellsRotate once a
        /// parameter is supplied.
        /// </summary>
        private void ActionCellsRotate(object? objParam)
        {
            var pageData = DocumentCurrent;

            if (pageData == null) return;

            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.CellRotate;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionCellsRotate(), objParam);
        }
        /// <summary>
        /// A null parameter is enabled whenever a document exists; otherwise the rotate action
        /// decides.
        /// </summary>
        private bool ActionCanCellsRotate(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            if (objParam == null)
                return true;

            return CmdActionCellsRotate.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// Same two-step pattern with the CellMoveOver panel and CmdActionCellsMoveOver.
        /// </summary>
        private void ActionCellsMoveOver(object? objParam)
        {
            var pageData = DocumentCurrent;

            if (pageData == null) return;

            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.CellMoveOver;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionCellsMoveOver(), objParam);
        }
        private bool ActionCanCellsMoveOver(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            if (objParam == null)
                return true;

            return CmdActionCellsMoveOver.CanExecute(pageData?.ActionContext, objParam);
        }

        /// <summary>
        /// Same two-step pattern with the CellMoveThrough panel and CmdActionCellsMoveThrough.
        /// </summary>
        private void ActionCellsMoveThrough(object? objParam)
        {
            var pageData = DocumentCurrent;

            if (pageData == null) return;

            if (objParam == null)
            {
                pageData.BlockPanel = BlockPanelType.CellMoveThrough;
                return;
            }

            pageData?.ProcessCommandAction(new CmdActionCellsMoveThrough(), objParam);
        }
        /// <summary>
        /// A null parameter is enabled whenever a document exists, matching the panel step in
        /// ActionCellsMoveThrough.
        /// </summary>
        private bool ActionCanCellsMoveThrough(object? objParam)
        {
            var pageData = DocumentCurrent;
            if (pageData == null) return false;

            if (objParam == null)
                return true;

            return CmdActionCellsMoveThrough.CanExecute(pageData?.ActionContext, objParam);
        }
        #endregion

        #region View Commands

        /// <summary>
        /// Auto-sizes column widths through the document's action pipeline, like every edit
        /// command.
        /// </summary>
        private void ActionAutoSizeColumnWidth(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionAutoSizeColumnWidth(), objParam);
        }
        private bool ActionCanAutoSizeColumnWidth(object? objParam)
        {
            return (CmdActionAutoSizeColumnWidth.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Sets the line height mode. The action is created without properties, so its setting can
        /// reach it only through objParam.
        /// </summary>
        private void ActionSetLineHeightMode(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionSetLineHeightMode(), objParam);
        }
        private bool ActionCanSetLineHeightMode(object? objParam)
        {
            return (CmdActionSetLineHeightMode.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }


        /// <summary>
        /// Zooms through CmdActionZoom. The action is created without properties, so everything
        /// beyond the document context arrives through objParam.
        /// </summary>
        private void ActionZoom(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionZoom(), objParam);
        }
        private bool ActionCanZoom(object? objParam)
        {
            return (CmdActionZoom.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }
        #endregion

        #region Document Navigation / History Commands

        /// <summary>
        /// Selection is routed through the same action pipeline as edits, with the parameter passed
        /// unchanged.
        /// </summary>
        private void ActionSelect(object? objParam)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionSelect(), objParam);
        }

        private bool ActionCanSelect(object? objParam)
        {
            return (CmdActionSelect.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }

        /// <summary>
        /// Undo, unlike the other actions, receives the ActionContext in its constructor. pageData
        /// is read once, so the context given to the action belongs to the same document that
        /// processes it.
        /// </summary>
        private void ActionUndo(object? objParam)
        {
            var pageData = DocumentCurrent;
            pageData?.ProcessCommandAction(
            new CmdActionUndo(pageData?.ActionContext),
            objParam);         // whatever WPF passed; can be null
        }

        private bool ActionCanUndo(object? objParam)
        {
            return (CmdActionUndo.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }


        /// <summary>
        /// Built the same way as undo: a single read of DocumentCurrent supplies both the
        /// constructor context and the processing document.
        /// </summary>
        private void ActionRedo(object? objParam)
        {
            var pageData = DocumentCurrent;
            pageData?.ProcessCommandAction(new CmdActionRedo(pageData?.ActionContext), objParam);
        }
        /// <summary>
        /// CmdActionRedo.CanExecute receives a null context when no document is open.
        /// </summary>
        private bool ActionCanRedo(object? objParam)
        {
            return (CmdActionRedo.CanExecute(DocumentCurrent?.ActionContext, objParam));
        }
        #endregion


        #region DataView RelayCommand Definitions
        //============================= Location Commands

        public ICommand CommandLocationOpen =>
            _cmdLocationOpen ??
            (_cmdLocationOpen = new RelayCommand(
                p => ActionLocationOpen(p),
                p => CanLocationOpen(p)
            ));

        //============================= Document Commands

        public ICommand CommandDocumentNew =>
            _cmdDocumentNew ??
            (_cmdDocumentNew = new RelayCommand(
                p => ActionDocumentNew(p),
                p => CanDocumentNew(p)
            ));

        /// <summary>
        /// Built on the first read and stored in its field, so repeated reads by bindings return
        /// the same RelayCommand. Execute calls ActionDocumentOpen and the enabled check calls
        /// CanDocumentOpen.
        /// </summary>
        public ICommand CommandDocumentOpen =>
            _cmdDocumentOpen ??
            (_cmdDocumentOpen = new RelayCommand(
                p => ActionDocumentOpen(p),
                p => CanDocumentOpen(p)
            ));

        /// <summary>
        /// Same lazy pattern, wiring ActionDocumentMoveTo to its CanDocumentMoveTo check.
        /// </summary>
        public ICommand CommandDocumentMoveTo =>
            _cmdDocumentMoveTo ??
            (_cmdDocumentMoveTo = new RelayCommand(
                p => ActionDocumentMoveTo(p),
                p => CanDocumentMoveTo(p)
            ));

        /// <summary>
        /// Same lazy pattern for reopening a recent location.
        /// </summary>
        public ICommand CommandDocumentOpenRecentLocation =>
            _cmdDocumentOpenRecentLocation ??
            (_cmdDocumentOpenRecentLocation = new RelayCommand(
                p => ActionDocumentOpenRecentLocation(p),
                p => CanDocumentOpenRecentLocation(p)
            ));

        /// <summary>
        /// Same lazy pattern for reopening a recent file.
        /// </summary>
        public ICommand CommandDocumentOpenRecentFile =>
            _cmdDocumentOpenRecentFile ??
            (_cmdDocumentOpenRecentFile = new RelayCommand(
                p => ActionDocumentOpenRecentFile(p),
                p => CanDocumentOpenRecentFile(p)
            ));

        /// <summary>
        /// Same lazy pattern for creating a document from the clipboard.
        /// </summary>
        public ICommand CommandDocumentFromClipboard =>
            _cmdDocumentFromClipboard ??
            (_cmdDocumentFromClipboard = new RelayCommand(
                p => ActionDocumentFromClipboard(p),
                p => CanDocumentFromClipboard(p)
            ));

        /// <summary>
        /// Same lazy pattern for creating a document from an import.
        /// </summary>
        public ICommand CommandDocumentFromImport =>
            _cmdDocumentFromImport ??
            (_cmdDocumentFromImport = new RelayCommand(
                p => ActionDocumentFromImport(p),
                p => CanDocumentFromImport(p)
            ));

        /// <summary>
        /// Same lazy pattern for creating a document from a view.
        /// </summary>
        public ICommand CommandDocumentFromView =>
            _cmdDocumentFromView ??
            (_cmdDocumentFromView = new RelayCommand(
                p => ActionDocumentFromView(p),
                p => CanDocumentFromView(p)
            ));

        /// <summary>
        /// Same lazy pattern; the append and join import commands below each get their own cached
        /// instance.
        /// </summary>
        public ICommand CommandDocumentImportAppend =>
            _cmdDocumentImportAppend ??
            (_cmdDocumentImportAppend = new RelayCommand(
                p => ActionDocumentImportAppend(p),
                p => CanDocumentImportAppend(p)
            ));

        public ICommand CommandDocumentImportJoin =>
            _cmdDocumentImportJoin ??
            (_cmdDocumentImportJoin = new RelayCommand(
                p => ActionDocumentImportJoin(p),
                p => CanDocumentImportJoin(p)
            ));

        /// <summary>
        /// Same lazy pattern for importing from the clipboard.
        /// </summary>
        public ICommand CommandDocumentImportClipboard =>
            _cmdDocumentImportClipboard ??
            (_cmdDocumentImportClipboard = new RelayCommand(
                p => ActionDocumentImportClipboard(p),
                p => CanDocumentImportClipboard(p)
            ));

        /// <summary>
        /// Same lazy pattern for reload; refresh below has a separate command and check.
        /// </summary>
        public ICommand CommandDocumentReload =>
            _cmdDocumentReload ??
            (_cmdDocumentReload = new RelayCommand(
                p => ActionDocumentReload(p),
                p => CanDocumentReload(p)
            ));

        public ICommand CommandDocumentRefresh =>
            _cmdDocumentRefresh ??
            (_cmdDocumentRefresh = new RelayCommand(
                p => ActionDocumentRefresh(p),
                p => CanDocumentRefresh(p)
            ));

        #endregion
    }
}
