/*
 * Asks the presenter to auto-size the grid's columns, gated only by the shared read check. Execute
 * re-runs CanExecute, so calling it while unavailable does nothing. It returns null in both paths,
 * so no ActionCapture is produced.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionAutoSizeColumnWidth : CmdActionBase
    {
        public CmdActionAutoSizeColumnWidth()
        {
            StructureChange = true;
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            context.Presenter.AutoSizeColumns(true);
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll_Processing(context))
            {
                return false;
            }

            return true;
        }
    }
}
