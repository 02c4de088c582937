/*
 * Reads the requested ActivationArea from the action parameter into ActivateArea, using None when
 * the parameter gives none, and returns no capture; CanExecute allows the action only for an area
 * other than None.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using System;
namespace DataEdit.WPFGUI.ActionView.Navigation
{
    public class CmdActionFocusArea : CmdActionBase
    {
        public override ActionCapture Execute(ActionContext context, Object objParams)
        {
            ActivateArea = objParams.GetParameter(ActivationArea.None);

            return null;
        }

        #region Action Execution - Helper

        public static bool CanExecute(ActionContext context, Object objParams) =>
            objParams.GetParameter(ActivationArea.None) != ActivationArea.None;

        #endregion
    }
}
