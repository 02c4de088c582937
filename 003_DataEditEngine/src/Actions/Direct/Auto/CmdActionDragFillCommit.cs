/*
 * Copies cell values from the Source rectangle into the Target rectangle and records every edit in
 * one capture. The target is first clamped to the view's rows and columns. For each target cell,
 * DragFillMapper decides whether the cell is filled and which source cell it reads from. Cells
 * that map outside the view are skipped.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Mapper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;
using System.ComponentModel;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.Auto {
    [DisplayName("Drag Fill")]
    public class CmdActionDragFillCommit : CmdActionBase {
        public CmdActionDragFillCommit() { }
        public CellRect Source { get; set; }
        public CellRect Target { get; set; }
        public override ActionCapture Execute(ActionContext context, object objParams) {
            var view = context?.Presenter?.DocumentView?.DataView;
            if (view == null) return null;
            // A source with zero width gives nothing to map columns from, so the drag does
            // nothing.
            if (Source.IsEmpty() || Target.IsEmpty() || Source.Width <= 0) return null;
            int top = Target.TopRow < 0 ? 0 : Target.TopRow;
            int bot = Target.BottomRow;
            int left = Target.LeftColumn < 0 ? 0 : Target.LeftColumn;
            int right = Target.RightColumn;
            // Clamp the target to the last row and column. For example, target rows 5..20 in a
            // 10-row view become 5..9.
            if (bot >= view.Rows.Count) bot = view.Rows.Count - 1;
            if (right >= view.Columns.Count) right = view.Columns.Count - 1;
            // A target lying wholly past the table leaves top > bot, so the method returns before
            // a capture is opened.
            if (top > bot || left > right) return null;
            // Every SetValue must fall between BeginCapture and the EndCapture call below, so all
            // edits land in the one returned capture.
            view.Source.BeginCapture();
            for (int r = top; r <= bot; ++r) {
                for (int c = left; c <= right; ++c) {
                    if (!DragFillMapper.IsFillCell(Source, Target, r, c)) continue;
                    int fromR = DragFillMapper.SourceRow(Source, r);
                    int fromC = DragFillMapper.SourceColumn(Source, c);
                    if (!view.ContainsCell(fromR, fromC) || !view.ContainsCell(r, c)) continue;
                    view.SetValue(r, c, view[fromR, fromC]);
                }
            }
            return new ActionCaptureGridChange(this, context, context.Presenter.Selection, view.Source.EndCapture());
        }
        /// <summary>
        /// Only checks for a document and a view. Execute does its own checks on the view and the
        /// rectangles.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams) {
            if (context?.Document == null) return false;
            if (context?.Presenter?.DocumentView == null) return false;
            return true;
        }
    }
}
