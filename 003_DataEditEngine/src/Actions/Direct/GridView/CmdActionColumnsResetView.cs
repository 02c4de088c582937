/*
 * Restores the view's columns from their source with SyncAll(true), then clears any column freeze.
 * CanExecute enables the action only when there is something to restore: ViewColumns reports
 * SourceDifferent, or a column is frozen. With neither, it returns false.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnsResetView : CmdActionBase
    {
        public CmdActionColumnsResetView()
        {
            StructureChange = true;
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            // Both steps run whichever condition enabled the action, so a frozen view with
            // unchanged columns is still synced and a changed one is also unfrozen.
            context.Presenter.DocumentView.DataView.ViewColumns.SyncAll(true);
            context.Presenter.ColumnsFreeze(null);
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll_Processing(context))
            {
                return false;
            }

            if (context.Presenter.DocumentView.DataView.ViewColumns.SourceDifferent)
            {
                return true;
            }

            if (context.Presenter.FrozenColumn != null)
            {
                return true;
            }

            return false;
        }
    }
}
