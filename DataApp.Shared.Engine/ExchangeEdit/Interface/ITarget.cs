using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// Writes a table: Open with the columns, one WriteRow per row, then Close, told whether all
    /// rows were written.
    /// </summary>
    public interface ITarget
    {
        void Open(IColumnCollection columns);

        void WriteRow(IColumnCollection columns, Row row);

        void Close(IColumnCollection columns, bool success);
    }
}
