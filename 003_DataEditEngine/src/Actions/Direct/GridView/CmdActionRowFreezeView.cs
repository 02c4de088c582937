/*
 * Freezes or unfreezes grid rows through the presenter, mirroring the column freeze but without an
 * override. A true parameter freezes at the top row of a single-row selection, or clears the
 * freeze when that row is already frozen; false clears it outright. CanExecute enables freezing
 * only for a one-row selection and unfreezing only while a row is frozen.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionRowFreezeView : CmdActionBase
    {
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            int iNewFreeze;
            if (objParams.GetParameter(false))
            {
                iNewFreeze = context.Presenter.Selection.Bounds.TopRow;
                // With row 5 frozen and row 5 selected, running again unfreezes instead of
                // freezing the same row.
                if (context.Presenter.FrozenRow == iNewFreeze)
                {
                    context.Presenter.RowsFreeze(null);
                }
                else
                {
                    context.Presenter.RowsFreeze(iNewFreeze);
                }
            }
            else
            {
                context.Presenter.RowsFreeze(null);
            }
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll_Processing(context))
            {
                return false;
            }

            if (objParams.GetParameter(false))
            {
                return context.Presenter.Selection.Bounds.Height == 1;
            }
            else
            {
                return (context.Presenter.FrozenRow != null);
            }
        }
    }
}
