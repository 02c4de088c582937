/*
 * Contract for computing fill text: it is set up over a row range on a view, returns a string for
 * each cell, and then finishes.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
    public interface IFillProcessor
    {
        void Initialise(View viewOperate, int intStartRow, int intEndRow);
        string ProcessRow(View viewOperate, int columnIndex, int rowIndex);
        void Finalise(View viewOperate);
    }
}
