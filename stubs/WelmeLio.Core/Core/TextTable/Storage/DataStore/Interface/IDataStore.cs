// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Interface
{
    /// <summary>
    /// A table whose cells hold any object: the owner its rows are made for.
    /// </summary>
    public interface IDataStore
    {
        IDataColumnCollection Columns { get; }

        /// <summary>The ID of a new row (never handed out before by this store).</summary>
        UInt64 CreateRowID();
    }
}
