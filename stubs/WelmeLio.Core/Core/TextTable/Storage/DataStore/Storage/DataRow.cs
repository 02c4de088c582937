// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System;
using System.IO;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Storage
{
    /// <summary>
    /// A row of a data store: one object cell per column place. A new row takes a new ID from its
    /// store; a copy keeps the ID of the row it copies, so the two tables' rows can be matched.
    /// </summary>
    public class DataRow<TColumn> : IDataRow where TColumn : IColumnEx
    {
        private Object[] _cells;

        public DataRow(IDataStore dataStore)
        {
            ID = dataStore.CreateRowID();
            _cells = new Object[dataStore.Columns.Count];
        }

        /// <summary>A copy of the row: its ID, and its cell texts when bCreateCells is set.</summary>
        public DataRow(IDataStore dataStore, IRowEx row, Boolean bCreateCells)
        {
            ID = row.ID;
            _cells = new Object[Math.Max(dataStore.Columns.Count, bCreateCells ? row.Count : 0)];
            if (bCreateCells)
            {
                for (Int32 i = 0; i < row.Count; i++)
                {
                    _cells[i] = row[i];
                }
            }
        }

        /// <summary>A row read back: its ID, its cell count, then each cell (a flag, and the text when set).</summary>
        public DataRow(IDataStore dataStore, BinaryReader binaryReader)
        {
            ID = binaryReader.ReadUInt64();
            _cells = new Object[binaryReader.ReadInt32()];
            for (Int32 i = 0; i < _cells.Length; i++)
            {
                _cells[i] = binaryReader.ReadBoolean() ? binaryReader.ReadString() : null;
            }
        }

        public UInt64 ID { get; }

        public Int32 Count => _cells.Length;

        /// <summary>The cell at the place; null past the end, and a set past the end grows the row.</summary>
        public Object this[Int32 index]
        {
            get { return index >= 0 && index < _cells.Length ? _cells[index] : null; }
            set
            {
                if (index >= _cells.Length)
                {
                    Array.Resize(ref _cells, index + 1);
                }
                _cells[index] = value;
            }
        }

        /// <summary>The cell of a column given by its place (Ordinal).</summary>
        public Object this[IColumnEx column]
        {
            get { return this[column.Ordinal]; }
            set { this[column.Ordinal] = value; }
        }

        String ITextRow.this[Int32 index] => this[index]?.ToString();

        String ITextRow.this[IColumnEx column] => this[column]?.ToString();
    }
}
