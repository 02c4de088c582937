/*
 * Runs one of the view's RangeFillEmpty calls over the selected block, in the direction given by
 * the parameter, which defaults to Down. The call is bracketed by BeginCapture and EndCapture, so
 * its writes come back as one undoable ActionCaptureGridChange. The selection bounds are passed on
 * unchanged.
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
    public class CmdActionCellsFillEmpty : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }
            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);

            // Opened before the switch, so a direction that matches no case still ends and returns
            // a capture.
            view.Source.BeginCapture();
            switch (param)
            {
                case MovementCell.Down:
                    view.RangeFillEmptyDown(selection.Bounds);
                    break;
                case MovementCell.Up:
                    view.RangeFillEmptyUp(selection.Bounds);
                    break;
                case MovementCell.Right:
                    view.RangeFillEmptyRight(selection.Bounds);
                    break;
                case MovementCell.Left:
                    view.RangeFillEmptyLeft(selection.Bounds);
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
