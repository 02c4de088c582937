// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System.IO;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Interface
{
    /// <summary>
    /// Makes the columns and rows of a data store, so a store can hold its own column and row
    /// classes: new ones, copies of another table's (keeping their IDs), or ones read back from
    /// a binary form.
    /// </summary>
    public interface IDataEntityFactory
    {
        IDataColumn CreateColumn(IDataColumnCollection columnsOwner);

        IDataColumn CreateColumn(IDataColumnCollection columnsOwner, IColumnEx column);

        IDataColumn CreateColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader);

        IDataRow CreateRow(IDataStore dataStore);

        IDataRow CreateRow(IDataStore dataStore, IRowEx rowCopy);

        IDataRow CreateRow(IDataStore dataStore, BinaryReader binaryReader);
    }
}
