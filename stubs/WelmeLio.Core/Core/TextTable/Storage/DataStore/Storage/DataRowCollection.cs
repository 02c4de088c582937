// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Storage
{
    /// <summary>The rows of a data store, in order.</summary>
    public class DataRowCollection<TRow> : List<TRow> where TRow : IDataRow
    {
        public Boolean IsIndexInRange(Int32 index)
        {
            return index >= 0 && index < Count;
        }

        /// <summary>The place of the row with the ID, or -1.</summary>
        public Int32 FindIDIndex(UInt64 id)
        {
            return FindIndex(row => row.ID == id);
        }
    }
}
