// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    public partial class Table
    {
        /// <summary>
        /// Appends the rows of a loaded block (adding columns when a row has more cells than the
        /// table has columns) and empties the block.
        /// </summary>
        public void ApplyCellChunk(CellChunk chunk)
        {
            object[] store = (object[])chunk;
            if (store == null) { return; }
            List<Row> rows = new List<Row>();
            int position = 0;
            while (position < store.Length && store[position] is int cellCount)
            {
                store[position] = null;
                position++;
                ColumnsExpandCount(cellCount);
                Row row = CreateRow();
                for (int cell = 0; cell < cellCount && position < store.Length; cell++)
                {
                    row.SetSlot(Columns[cell].Slot, store[position] as string);
                    store[position] = null;
                    position++;
                }
                rows.Add(row);
            }
            if (rows.Count > 0)
            {
                Rows.AppendBlock(rows);
            }
        }
    }
}
