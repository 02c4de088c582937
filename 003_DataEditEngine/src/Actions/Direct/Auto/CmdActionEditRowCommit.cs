/*
 * Writes an array of values into one row of the data view as a single captured grid change.
 * RowNumber must be set before the call, because only the values come from the parameter.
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
    [DisplayName("Row Edit")]
    public class CmdActionEditRowCommit : CmdActionBase
    {
        #region - - - - - - Constructors - - - - - -

        public CmdActionEditRowCommit()
        {
        }

        #endregion

        #region - - - - - - Properties - - - - - -

        public int RowNumber { get; set; }

        public string[] UpdateValues { get; set; }

        #endregion

        #region - - - - - - Command Actions - - - - - -

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View viewSource = context.Presenter.DocumentView.DataView;
            CellSelection selection = context.Presenter.Selection;

            UpdateValues = objParams.GetParameter(UpdateValues);
            // Nothing is captured and null is returned when there are no values or RowNumber lies
            // outside the view's rows.
            if ((UpdateValues != null) && (UpdateValues.Length > 0) && viewSource.Rows.IsIndexInRange(RowNumber))
            {
                viewSource.Source.BeginCapture();

                // Writes up to the shorter of the column count and the value count. With 5 columns
                // and 3 values, cells 0 to 2 change and cells 3 and 4 keep their text; with 7
                // values the last 2 are ignored.
                for (int nIndex = 0; nIndex < viewSource.Columns.Count && nIndex < UpdateValues.Length; nIndex++)
                {
                    viewSource.Rows[RowNumber][nIndex] = UpdateValues[nIndex];
                }

                return new ActionCaptureGridChange(this, context, selection, viewSource.Source.EndCapture());
            }

            return null;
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
