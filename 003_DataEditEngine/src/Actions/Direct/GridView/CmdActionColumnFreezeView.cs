/*
 * Freezes or unfreezes grid columns through the presenter, with a boolean parameter choosing the
 * mode. True freezes at a column, or clears the freeze when that column is already the frozen one;
 * false clears any freeze. The column comes from ColumnIndexOverride when set, otherwise from the
 * left edge of the selection. CanExecute applies the same choice, so the enabled state and the
 * action agree.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnFreezeView : CmdActionBase
    {
        public CmdActionColumnFreezeView()
        {
            ColumnIndexOverride = null;
        }

        /// <summary>
        /// When non-null, this fixes the column to freeze instead of reading it from the selection;
        /// CanExecute accepts it only if it is zero or more.
        /// </summary>
        public int? ColumnIndexOverride { get; set; }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams, ColumnIndexOverride))
            {
                return null;
            }

            int iNewFreeze;
            if (objParams.GetParameter(false))
            {
                iNewFreeze = (ColumnIndexOverride ?? context.Presenter.Selection.Bounds.LeftColumn);
                // Toggle: with column 3 frozen and the target again 3, running once more clears
                // the freeze instead of re-freezing it.
                if (context.Presenter.FrozenColumn == iNewFreeze)
                {
                    context.Presenter.ColumnsFreeze(null);
                }
                else
                {
                    context.Presenter.ColumnsFreeze(iNewFreeze);
                }
            }
            else
            {
                context.Presenter.ColumnsFreeze(null);
            }

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return CanExecute(context, objParams, null);
        }

        public static bool CanExecute(ActionContext context, object objParams, int? columnIndexOverride)
        {
            if (!ActionHelper.CanReadAll_Processing(context))
            {
                return false;
            }

            if (objParams.GetParameter(false))
            {
                if ((columnIndexOverride ?? -1) >= 0)
                {
                    return true;
                }
                else
                {
                    // A null or negative override falls back to this test, so the selection must
                    // be exactly one column wide.
                    return context.Presenter.Selection.Bounds.Width == 1;
                }
            }
            else
            {
                // Unfreezing is offered only while a column is currently frozen.
                return (context.Presenter.FrozenColumn != null);
            }
        }
    }
}
