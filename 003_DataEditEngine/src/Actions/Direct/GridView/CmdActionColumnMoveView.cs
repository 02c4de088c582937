/*
 * Moves a set of view columns one step left or right, or all the way to the first or last
 * position, then refocuses the grid. The set is ColumnIndexOverride when given; otherwise it is
 * the selected columns translated into ViewColumns indexes. The set is sorted, a move distance and
 * focus column are chosen from the MovementHorizontal parameter, and each column is shifted by
 * that distance in an order that keeps the set together. When the selection supplied the set, the
 * moved columns are reselected, and CanExecute rejects moves past either edge.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using System;
using System.Linq;
using DataEdit.Engine.Actions.Interface;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnMoveView : CmdActionBase
    {
        public CmdActionColumnMoveView()
        {
            StructureChange = true;
            ColumnIndexOverride = null;
            ActivateArea = ActivationArea.None;
        }

        /// <summary>
        /// These are indexes into ViewColumns; when set, they replace the selection as the set to
        /// move, and Execute sorts this same array in place.
        /// </summary>
        public int[] ColumnIndexOverride { get; set; }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams, ColumnIndexOverride))
            {
                return null;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            MovementHorizontal placeTo = objParams.GetParameter(MovementHorizontal.Right);

            bool rightToLeft;
            int[] arrColumns = ColumnIndexOverride;
            Column colLeftOld = null;
            Column colRightOld = null;

            if (arrColumns == null)
            {
                // Selection bounds index the view's Columns while the moves work on ViewColumns,
                // so the edge columns are looked up by object to get their ViewColumns positions.
                colLeftOld = viewUpdate.Columns[context.Presenter.Selection.Bounds.LeftColumn];
                colRightOld = viewUpdate.Columns[context.Presenter.Selection.Bounds.RightColumn];

                int indLeft = viewUpdate.ViewColumns.IndexOf(colLeftOld);
                int indRight = viewUpdate.ViewColumns.IndexOf(colRightOld);

                // This treats the selection as one block: positions 2 and 4 give the range 2, 3,
                // 4.
                arrColumns = Enumerable.Range(indLeft, indRight - indLeft + 1).ToArray();
            }

            // The switch below reads the first and last entries as the leftmost and rightmost
            // columns, which holds only after sorting.
            Array.Sort(arrColumns);

            int iMove;
            int iFocus;
            switch (placeTo)
            {
                case MovementHorizontal.First:
                    // This is the distance from the leftmost column to position 0: for columns 2
                    // and 3 it is -2, landing them on 0 and 1.
                    iMove = (-1) * arrColumns[0];
                    iFocus = 0;
                    rightToLeft = false;
                    break;

                case MovementHorizontal.Left:
                    iMove = (-1);
                    // One place left; focus goes to the position just left of the set, e.g. 1 for
                    // columns 2 and 3.
                    iFocus = arrColumns[0] - 1;
                    rightToLeft = false;
                    break;

                // Any other value is handled as Right, matching the Right default used when no
                // parameter is given.
                default:
                case MovementHorizontal.Right:
                    iMove = (+1);
                    iFocus = arrColumns[arrColumns.Length - 1] + 1;
                    rightToLeft = true;
                    break;

                case MovementHorizontal.Last:
                    // This is the distance from the rightmost column to the end: with 5 columns
                    // and the set 1 and 2, 5 - (2 + 1) = 2, so they land on 3 and 4.
                    iMove = (+1) * (viewUpdate.Columns.Count - (arrColumns[arrColumns.Length - 1] + 1));
                    iFocus = viewUpdate.Columns.Count - 1;
                    rightToLeft = true;
                    break;
            }

            // Moving right starts at the rightmost column and moving left at the leftmost, so each
            // column moves into room already cleared rather than past another member of the set,
            // which keeps their order.
            if (rightToLeft)
            {
                for (int iLoop = arrColumns.Length - 1; iLoop >= 0; iLoop--)
                {
                    var dRowToMove = arrColumns[iLoop];
                    viewUpdate.ViewColumns[dRowToMove].MoveItem(iMove);
                }
            }
            else
            {
                for (int iLoop = 0; iLoop < arrColumns.Length; iLoop++)
                {
                    var dRowToMove = arrColumns[iLoop];
                    viewUpdate.ViewColumns[dRowToMove].MoveItem(iMove);
                }
            }

            // Re select new position
            if (colLeftOld != null && colRightOld != null)
            {
                // Positions are looked up again after the moves because the old indexes no longer
                // point at these columns.
                int indLeft = viewUpdate.Columns.IndexOf(colLeftOld);
                int indRight = viewUpdate.Columns.IndexOf(colRightOld);
                context.Presenter.SelectColumns(indLeft, indRight - indLeft + 1);
            }

            // Focus lands on the moved set's leading column at its new place: moving columns 2 and
            // 3 right puts the rightmost one at 4, which is iFocus.
            context.Presenter.GotoColumn(iFocus);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams, int[] columnIndexes)
        {
            if (!ActionHelper.CanReadAll(context))
            {
                return false;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            MovementHorizontal placeTo = objParams.GetParameter(MovementHorizontal.Right);

            // An override set is checked on its own: its minimum must not already be 0 for
            // leftward moves, nor its maximum the last column for rightward ones.
            if (columnIndexes != null && columnIndexes.Length > 0)
            {
                switch (placeTo)
                {
                    case MovementHorizontal.First:
                    case MovementHorizontal.Left:
                        return (columnIndexes.Min() > 0);

                    case MovementHorizontal.Last:
                    case MovementHorizontal.Right:
                        return (columnIndexes.Max() < (viewUpdate.Columns.Count - 1));
                }
            }

            // Otherwise the selection supplies the set, so an empty selection cannot be moved.
            if (context.Presenter.Selection.IsEmpty())
            {
                return false;
            }

            switch (placeTo)
            {
                case MovementHorizontal.First:
                case MovementHorizontal.Left:
                    return context.Presenter.Selection.Bounds.LeftColumn > 0;

                case MovementHorizontal.Last:
                case MovementHorizontal.Right:
                    return context.Presenter.Selection.Bounds.RightColumn < (viewUpdate.Columns.Count - 1);
            }

            // This is reached only for a MovementHorizontal value outside the four handled cases.
            return false;
        }
    }
}
