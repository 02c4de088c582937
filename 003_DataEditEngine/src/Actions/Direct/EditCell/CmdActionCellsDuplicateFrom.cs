/*
 * Copies cell values into the selected block from the cells next to it, in the direction given by
 * the parameter, which defaults to Down. Execute hands the unchanged selection bounds to the
 * view's matching range-duplicate call. It wraps the captured edits in an ActionCaptureGridChange
 * so the step can be undone as one. The selection itself is left where it was.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System.Diagnostics.Tracing;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsDuplicateFrom : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);

            // Begun before the duplicate so the returned capture covers all cells it writes. A
            // direction that matches no case writes nothing but still returns a capture.
            view.Source.BeginCapture();
            switch (param)
            {
                case MovementCell.Up:
                    view.RangeDuplicateFromAbove(selection.Bounds);
                    break;
                case MovementCell.Down:
                    view.RangeDuplicateFromBelow(selection.Bounds);
                    break;
                case MovementCell.Right:
                    view.RangeDuplicateFromRight(selection.Bounds);
                    break;
                case MovementCell.Left:
                    view.RangeDuplicateFromLeft(selection.Bounds);
                    break;
            }

            return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
        }

        /// <summary>
        /// Enabled only with full edit permission and at least one selected cell.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }
            return false;
        }
    }
}
