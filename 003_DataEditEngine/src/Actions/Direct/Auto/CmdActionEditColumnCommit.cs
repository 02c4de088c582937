/*
 * Renames the columns covered by the current selection to one value and sets the document's
 * HasHeader setting to true. The column edits are captured between BeginCapture and EndCapture.
 * The header setting change is pushed onto the same capture's property undo list, so both come
 * back as one action.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.ActionUndoStructure.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.ComponentModel;

namespace DataEdit.Engine.Actions.Direct.Auto
{
    [DisplayName("Column Name Edit")]
    public class CmdActionEditColumnCommit : CmdActionBase
    {
        #region - - - - - - Constructors - - - - - -

        public CmdActionEditColumnCommit()
        {
        }

        #endregion

        #region - - - - - - Properties - - - - - -

        public string UpdateValue { get; set; }

        #endregion

        #region - - - - - - Command Actions - - - - - -

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View viewSource = context.Presenter.DocumentView.DataView;
            CellSelection selection = context.Presenter.Selection;
            CellIteratorSource cellIterator = new CellIteratorSource(viewSource, selection.Bounds);

            // UpdateValue is passed as the default to GetParameter, and the returned value is
            // stored back into it.
            UpdateValue = objParams.GetParameter(UpdateValue);

            viewSource.Source.BeginCapture();
            viewSource.ColumnsRename(cellIterator, UpdateValue);

            ActionCaptureGridChange actionCapture = new ActionCaptureGridChange(this, context, selection, viewSource.Source.EndCapture());
            // Pushed after the capture is built, so the HasHeader change sits on the same action
            // as the rename.
            actionCapture.ProperyUndoList.Push(PropertySetHelper.SetAndKeep(context.Document.Configuration, "HasHeader", true));
            return actionCapture;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context?.Presenter?.DocumentView == null)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
