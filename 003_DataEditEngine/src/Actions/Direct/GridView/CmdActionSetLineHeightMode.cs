/*
 * Switches the presenter's row height mode to the LineSizeMode given as the parameter. Only the
 * shared read check gates it, so it is available whenever that check passes.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionSetLineHeightMode : CmdActionBase
    {
        public CmdActionSetLineHeightMode()
        {
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            // A missing parameter falls back to RowSpacingAdd rather than leaving the mode
            // unchanged.
            LineSizeMode lineSizeMode = objParams.GetParameter(LineSizeMode.RowSpacingAdd);
            context.Presenter.SetRowHeightMode(lineSizeMode);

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
