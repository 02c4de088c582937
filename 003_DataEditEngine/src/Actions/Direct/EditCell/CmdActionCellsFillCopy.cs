/*
 * Fills the selected block by calling the view's range-fill method for one direction, defaulting
 * to Down. The selection bounds go to the view unchanged. All writes are recorded in one capture,
 * returned as an ActionCaptureGridChange for undo.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Diagnostics.Tracing;
using DataEdit.Engine.Actions.Constant.Activity;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsFillCopy : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);

            // The capture opens before the switch. A direction that matches no case still yields a
            // capture, with no writes from this method.
            view.Source.BeginCapture();
            switch (param)
            {
                case MovementCell.Down:
                    view.RangeFillDown(selection.Bounds);
                    break;
                case MovementCell.Up:
                    view.RangeFillUp(selection.Bounds);
                    break;
                case MovementCell.Right:
                    view.RangeFillRight(selection.Bounds);
                    break;
                case MovementCell.Left:
                    view.RangeFillLeft(selection.Bounds);
                    break;
            }

            return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
        }

        /// <summary>
        /// Besides edit permission, the selection must be neither empty nor a single cell.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            if (context.Presenter.Selection.IsEmpty() || 
                context.Presenter.Selection.IsSingle()) { return false; }
            return true;
        }
    }
}
