/*
 * Commits a typed value to a block of cells as one grid change. When Cells holds a
 * CellIteratorSource, its source and bounds decide both the cells written and a rectangular
 * selection. Otherwise the presenter's data view and current selection are used.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.ComponentModel;

namespace DataEdit.Engine.Actions.Direct.Auto
{
    [DisplayName("Cell Edit")]
    public class CmdActionEditCellCommit : CmdActionBase
    {
        #region - - - - - - Constructors - - - - - -

        public CmdActionEditCellCommit()
        {
            Cells = null;
        }

        #endregion

        #region - - - - - - Properties - - - - - -

        public ICellIterator Cells { get; set; }

        #endregion

        #region - - - - - - Command Actions - - - - - -

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // The edit text comes from the call parameter, with an empty string as the default.
            string strValue = objParams.GetParameter(string.Empty);
            View viewSource;
            CellSelection selection;
            ICellIterator cellIterator;

            if (Cells is CellIteratorSource iterator)
            {
                viewSource = iterator.Source as View;
                selection = new CellSelection(CellBlock.Shape.Rectangular, iterator.Bounds);
                cellIterator = iterator;
            }
            else
            {
                viewSource = context.Presenter.DocumentView.DataView;
                selection = context.Presenter.Selection;
                cellIterator = new CellIteratorSource(viewSource, selection.Bounds);
            }

            // The write sits between BeginCapture and EndCapture so that the captured table edit
            // can be handed to ActionCaptureGridChange.
            viewSource.Source.BeginCapture();
            viewSource.SetValue(cellIterator, strValue);

            return new ActionCaptureGridChange(this, context, selection, viewSource.Source.EndCapture());
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Requires an open document that has a document view; the selection itself is not
            // checked here.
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
