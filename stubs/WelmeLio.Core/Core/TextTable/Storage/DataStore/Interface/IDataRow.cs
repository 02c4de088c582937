// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Interface
{
    /// <summary>
    /// A row of a data store: its cells hold objects, addressed by a column (its place) or by
    /// place. Read as an ITextRow it gives the cells' texts.
    /// </summary>
    public interface IDataRow : IRowEx
    {
        new Object this[Int32 index] { get; set; }

        new Object this[IColumnEx column] { get; set; }
    }
}
