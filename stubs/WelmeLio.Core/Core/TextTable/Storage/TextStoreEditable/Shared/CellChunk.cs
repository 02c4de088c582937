// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared
{
    /// <summary>
    /// A block of loaded rows laid out flat: for each row its cell count (an int) followed by that
    /// many cell texts. The block ends at the first empty entry. A table takes the rows with
    /// Table.ApplyCellChunk, which empties the block again for reuse.
    /// </summary>
    public class CellChunk
    {
        private object[] _store = new object[0];

        public CellChunk()
        {
        }

        /// <summary>Makes room for at least size entries, keeping those written.</summary>
        public void CheckSize(int size)
        {
            if (size <= _store.Length) { return; }
            Array.Resize(ref _store, Math.Max(size, _store.Length * 2));
        }

        /// <summary>The entries of the block.</summary>
        public static explicit operator object[](CellChunk chunk)
        {
            return chunk?._store;
        }
    }
}
