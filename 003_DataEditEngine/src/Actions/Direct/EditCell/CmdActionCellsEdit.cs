/*
 * Toggles the in-place cell editor: it hides the editor when visible and otherwise opens it. No
 * data is changed here, so Execute always returns null and nothing is captured for undo.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsEdit : CmdActionBase
    {
        public CmdActionCellsEdit() :
            base()
        {
            // Overrides the base class's activation area with None.
            ActivateArea = Constant.Execution.ActivationArea.None;
        }

        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }
            // A boolean passed only to ShowCellEditor, false when no parameter is given; it has no
            // effect when the editor is being hidden.
            var param = objParams.GetParameter(false);
            if (context.Presenter.IsEditorVisible)
            {
                context.Presenter.HideCellEditor(true);
            }
            else
            {
                context.Presenter.ShowCellEditor(param);
            }
            return null;
        }

        /// <summary>
        /// Requires full edit permission and a non-empty selection, the same test as the other cell
        /// commands here.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            if (!context.Presenter.Selection.IsEmpty()) { return true; }
            return false;
        }
    }
}
