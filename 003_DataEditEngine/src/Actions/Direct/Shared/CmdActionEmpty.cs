/*
 * A command that does nothing. CanExecute always returns false, and Execute calls it, ignores the
 * result and returns null, so no capture is produced.
 */
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.Shared
{
    public class CmdActionEmpty : CmdActionBase
    {
        public CmdActionEmpty()
        {
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            CanExecute(context, objParams);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return false;
        }
    }
}
