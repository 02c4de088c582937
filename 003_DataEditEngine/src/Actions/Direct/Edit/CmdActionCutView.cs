using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Cut is a copy followed by a delete; the returned undo capture comes from the delete alone.
    /// </summary>
    public class CmdActionCutView : CmdActionCopyView
    {

        #region Execute Command

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            ActionCapture capture = null;

            base.Execute(context, objParams);

            // A failed copy sets the Error level, so nothing is deleted when the clipboard was not
            // written.
            if (this.ResultLevel != MessageLevel.Error)
                capture = (new CmdActionDeleteView()).Execute(context, objParams);

            return capture;
        }

        #endregion Execute Command

        #region CanExecute Command Scope

        /// <summary>Defines the method that determines whether the command can execute in its current state.</summary>
        /// <param name="objParams">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Returns true if this command can be executed; otherwise false.</returns>
        public static new bool CanExecute(ActionContext context, object objParams)
        {
            // Cut needs the delete to be allowed as well as the copy checks, since it both edits
            // and reads the table.
            if (!CmdActionDeleteView.CanExecute(context, objParams))
                return false;

            if (context.Presenter.Selection.IsEmpty())
                return false;

            if (ActionHelper.LocalLicenseService.IsOverRowLimit(context.Presenter.Selection.Bounds.Height))
                return false;

            return true;
        }

        #endregion CanExecute Command Scope

    }
}
