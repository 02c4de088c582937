/*
 * Implements the execute and can-execute handlers for row, cell, view and edit actions on the
 * window's current document. Most pairs share one shape. The handler builds a fresh command object
 * and passes it, with the raw parameter, to DocumentCurrent.ProcessCommandAction. The check calls
 * that command class's static CanExecute with the document's ActionContext. With no current
 * document the handler does nothing and the check receives a null context. A few pairs differ: two
 * delete actions start through StartCommandAction, row duplication reuses the add command,
 * page-per-row toggles a page, and four cell actions open a block panel when called with no
 * parameter.
 */
using DataEdit.Engine.Config;
using DataEdit.Engine.Execute;
using DataEdit.Engine.GridView;
using DataEdit.Engine.GridView.Constants;
using DataEdit.Engine.Resource;
using DataEdit.WPFGUI.Config;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.ViewModels;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using WelmeLio.ApplicationCore.WPF.Controls;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.Safe;
using WelmeLio.Core.Text.Construct;
using WPFGUI.Visuals;

#pragma warning disable CS1591
// ReSharper disable once CheckNamespace
namespace DataEdit.WPFGUI.ViewWindow.Main;

using Engine.Actions.Direct.Edit;
using Engine.Actions.Direct.EditCell;
using Engine.Actions.Direct.EditRow;
using Engine.Actions.Direct.GridView;

public partial class WindowMainModel
{
    //Rows

    #region ActionRowsSortClear

    private void ActionRowsSortClear(object objParam)
    {
        // The ?. makes this a no-op when no document is open. A new command object is created on
        // each invocation, so no command state carries over between runs.
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowSortClearView(), objParam);
    }

    private bool ActionCanRowsSortClear(object objParam)
    {
        // When DocumentCurrent is null, the context is passed as null and
        // CmdActionRowSortClearView.CanExecute alone decides the result for that case.
        return CmdActionRowSortClearView.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }
    #endregion

    #region ActionShowPagePerRow

    private void ActionShowPagePerRow(object objParam)
    {
        // This toggles the page. The new visibility is the inverse of the current one: if the page
        // is visible, PagePerRow_Show(false) runs and hides it, and if it is hidden,
        // PagePerRow_Show(true) shows it.
        PagePerRow_Show(!PagePerRow_Visible());
    }

    private bool ActionCanShowPagePerRow(object objParam)
    {
        // Unlike the command-based checks in this file, this one consults no command class. It
        // requires only an open document that is not processing.
        var document = DocumentCurrent;
        if (document == null)
        {
            return false;
        }

        if (document.IsProcessing)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region ActionRowsAdd

    private void ActionRowsAdd(object objParam)
    {
        // Each call adds through a new CmdActionRowAdd with its default settings.
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowAdd(), objParam);
    }

    private bool ActionCanRowsAdd(object objParam)
    {
        return CmdActionRowAdd.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionRowsDuplicate

    private void ActionRowsDuplicate(object objParam)
    {
        // Duplicating is the add command with Copy set to true, so it goes through the same
        // row-add path rather than a separate command class.
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowAdd(){Copy = true}, objParam);
    }

    private bool ActionCanRowsDuplicate(object objParam)
    {
        // This check is CmdActionRowAdd's own and never sees Copy, so duplicate is enabled exactly
        // when add is.
        return CmdActionRowAdd.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionRowsDelete

    private void ActionRowsDelete(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowsDelete(), objParam);
    }

    private bool ActionCanRowsDelete(object objParam)
    {
        return CmdActionRowsDelete.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionMakeRowHeader

    private void ActionMakeRowHeader(object objParam)
    {
        // MakeRowHeader and MakeHeaderRow below are separate command classes, each with its own
        // static check.
        DocumentCurrent?.ProcessCommandAction(new CmdActionMakeRowHeader(), objParam);
    }

    private bool ActionCanMakeRowHeader(object objParam)
    {
        return CmdActionMakeRowHeader.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionMakeHeaderRow

    private void ActionMakeHeaderRow(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionMakeHeaderRow(), objParam);
    }

    private bool ActionCanMakeHeaderRow(object objParam)
    {
        return CmdActionMakeHeaderRow.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionRowsDeleteEmpty

    private void ActionRowsDeleteEmpty(object objParam)
    {
        // Empty-row deletion goes through StartCommandAction typed on the command class, not
        // ProcessCommandAction. The duplicate-row delete below is the only other action in this
        // file that does this.
        DocumentCurrent?.StartCommandAction<CmdActionRowsDeleteEmpty>(new CmdActionRowsDeleteEmpty(), objParam);
    }

    private bool ActionCanRowsDeleteEmpty(object objParam)
    {
        return CmdActionRowsDeleteEmpty.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionRowsDeleteDuplicate

    private void ActionRowsDeleteDuplicate(object objParam)
    {
        // This uses the same StartCommandAction route as empty-row deletion, typed on
        // CmdActionRowsDeleteDuplicate.
        DocumentCurrent?.StartCommandAction<CmdActionRowsDeleteDuplicate>(new CmdActionRowsDeleteDuplicate(), objParam);
    }

    private bool ActionCanRowsDeleteDuplicate(object objParam)
    {
        return CmdActionRowsDeleteDuplicate.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    #region ActionRowsDeleteAll

    private void ActionRowsDeleteAll(object objParam)
    {
        // Deleting all rows goes through the ordinary ProcessCommandAction path, unlike the two
        // deletes above.
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowsDeleteAll(), objParam);
    }

    private bool ActionCanRowsDeleteAll(object objParam)
    {
        return CmdActionRowsDeleteAll.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }

    #endregion

    //Cells

    #region ActionCellsEdit

    private void ActionCellsEdit(object objParam)
    {
        // The cell commands from here to FillEmpty and the duplicate commands all follow the plain
        // pattern: a new command, the caller's parameter, and a no-op without a document.
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsEdit(), objParam);
    }

    private bool ActionCanCellsEdit(object objParam)
    {
        return CmdActionCellsEdit.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsClear

    private void ActionCellsClear(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsClear(), objParam);
    }

    private bool ActionCanCellsClear(object objParam)
    {
        return CmdActionCellsClear.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsInsert

    private void ActionCellsInsert(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsInsert(), objParam);
    }

    private bool ActionCanCellsInsert(object objParam)
    {
        return CmdActionCellsInsert.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsDelete

    private void ActionCellsDelete(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDelete(), objParam);
    }

    private bool ActionCanCellsDelete(object objParam)
    {
        return CmdActionCellsDelete.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsFillCopy

    private void ActionCellsFillCopy(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsFillCopy(), objParam);
    }

    private bool ActionCanCellsFillCopy(object objParam)
    {
        return CmdActionCellsFillCopy.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsFillEmpty

    private void ActionCellsFillEmpty(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsFillEmpty(), objParam);
    }

    private bool ActionCanCellsFillEmpty(object objParam)
    {
        return CmdActionCellsFillEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsRemoveDuplicate

    private void ActionCellsRemoveDuplicate(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsRemoveDuplicate(), objParam);
    }

    private bool ActionCanCellsRemoveDuplicate(object objParam)
    {
        return CmdActionCellsRemoveDuplicate.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsDuplicateFrom

    private void ActionCellsDuplicateFrom(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDuplicateFrom(), objParam);
    }

    private bool ActionCanCellsDuplicateFrom(object objParam)
    {
        return CmdActionCellsDuplicateFrom.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsDuplicateTo

    private void ActionCellsDuplicateTo(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCellsDuplicateTo(), objParam);
    }

    private bool ActionCanCellsDuplicateTo(object objParam)
    {
        return CmdActionCellsDuplicateTo.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsShift

    private void ActionCellsShift(object objParam)
    {
        // Cell shift has two modes chosen by the parameter. A null parameter opens the shift block
        // panel on the document; any other value runs the command directly.
        var document = DocumentCurrent;
        if (document == null)
        {
            return;
        }

        if (objParam == null)
        {
            // Setting BlockPanel is the whole effect of this branch. Returning right after keeps
            // the null parameter from ever reaching CmdActionCellsShift.
            document.BlockPanel = BlockPanelType.CellShift;
            return;
        }

        // The document is non-null at this point, so the ?. changes nothing. The command runs with
        // the caller's non-null parameter.
        document?.ProcessCommandAction(new CmdActionCellsShift(), objParam);
    }

    private bool ActionCanCellsShift(object objParam)
    {
        var document = DocumentCurrent;
        if (document == null)
        {
            return false;
        }

        // With a null parameter the check is true whenever a document exists, even if
        // CmdActionCellsShift.CanExecute would refuse, because that path only opens a panel. For
        // example, with an open document and no parameter the result is true; with a parameter,
        // the command class decides.
        if (objParam == null)
        {
            return true;
        }
        return CmdActionCellsShift.CanExecute(document?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsRotate

    private void ActionCellsRotate(object objParam)
    {
        // Rotate uses the same two-mode shape as shift, but opens BlockPanelType.CellRotate when
        // there is no parameter.
        var document = DocumentCurrent;
        if (document == null)
        {
            return;
        }

        if (objParam == null)
        {
            document.BlockPanel = BlockPanelType.CellRotate;
            return;
        }

        document?.ProcessCommandAction(new CmdActionCellsRotate(), objParam);
    }

    private bool ActionCanCellsRotate(object objParam)
    {
        var document = DocumentCurrent;
        if (document == null)
        {
            return false;
        }

        // As with shift, a missing parameter makes the check pass for any open document.
        if (objParam == null)
        {
            return true;
        }
        return CmdActionCellsRotate.CanExecute(document?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsMoveOver

    private void ActionCellsMoveOver(object objParam)
    {
        // MoveOver follows the same two-mode shape, with CellMoveOver as its panel.
        var document = DocumentCurrent;
        if (document == null)
        {
            return;
        }

        if (objParam == null)
        {
            document.BlockPanel = BlockPanelType.CellMoveOver;
            return;
        }

        document?.ProcessCommandAction(new CmdActionCellsMoveOver(), objParam);
    }

    private bool ActionCanCellsMoveOver(object objParam)
    {
        var document = DocumentCurrent;
        if (document == null)
        {
            return false;
        }

        if (objParam == null)
        {
            return true;
        }
        return CmdActionCellsMoveOver.CanExecute(document?.ActionContext, objParam);
    }

    #endregion

    #region ActionCellsMoveThrough

    private void ActionCellsMoveThrough(object objParam)
    {
        // MoveThrough is the last of the four two-mode cell actions; its panel is CellMoveThrough.
        var document = DocumentCurrent;
        if (document == null)
        {
            return;
        }

        if (objParam == null)
        {
            document.BlockPanel = BlockPanelType.CellMoveThrough;
            return;
        }

        document?.ProcessCommandAction(new CmdActionCellsMoveThrough(), objParam);
    }

    private bool ActionCanCellsMoveThrough(object objParam)
    {
        var document = DocumentCurrent;
        if (document == null)
        {
            return false;
        }

        if (objParam == null)
        {
            return true;
        }
        // A non-null parameter defers to CmdActionCellsMoveThrough's own check, as in the other
        // three.
        return CmdActionCellsMoveThrough.CanExecute(document?.ActionContext, objParam);
    }

    #endregion

    // Views

    #region ActionAutoSizeColumnWidth

    private void ActionAutoSizeColumnWidth(object objParam)
    {
        // The view actions from here through zoom return to the plain single-mode pattern.
        DocumentCurrent?.ProcessCommandAction(new CmdActionAutoSizeColumnWidth(), objParam);
    }

    private bool ActionCanAutoSizeColumnWidth(object objParam)
    {
        return CmdActionAutoSizeColumnWidth.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }
    #endregion
        
    #region ActionSetLineHeightMode

    private void ActionSetLineHeightMode(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionSetLineHeightMode(), objParam);
    }

    private bool ActionCanSetLineHeightMode(object objParam)
    {
        return CmdActionSetLineHeightMode.CanExecute(DocumentCurrent?.ActionContext,objParam);
    }
    #endregion
        
    #region ActionZoom

    private void ActionZoom(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionZoom(), objParam);
    }

    private bool ActionCanZoom(object objParam)
    {
        return CmdActionZoom.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    // Edit

    #region ActionSelect

    private void ActionSelect(object objParam)
    {
        // Selection is handled as a document command like any edit, built fresh each time.
        DocumentCurrent?.ProcessCommandAction(new CmdActionSelect(), objParam);
    }

    private bool ActionCanSelect(object objParam)
    {
        return CmdActionSelect.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionUndo

    private void ActionUndo(object objParam)
    {
        // Unlike the other commands, undo is constructed with the document's ActionContext, which
        // is read a second time from DocumentCurrent; the parameter is passed separately.
        DocumentCurrent?.ProcessCommandAction(new CmdActionUndo(DocumentCurrent?.ActionContext), objParam);
    }

    private bool ActionCanUndo(object objParam)
    {
        return CmdActionUndo.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion

    #region ActionRedo

    private void ActionRedo(object objParam)
    {
        // Redo mirrors undo: it is constructed with the current document's ActionContext and
        // receives the parameter separately.
        DocumentCurrent?.ProcessCommandAction(new CmdActionRedo(DocumentCurrent?.ActionContext), objParam);
    }

    private bool ActionCanRedo(object objParam)
    {
        // When no document is open, CmdActionRedo.CanExecute gets a null context here, as every
        // command check in this file does.
        return CmdActionRedo.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    #endregion
}
