using System;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// One row of a staged table: a cell per column of its table, addressed by position or by
    /// the column itself. A cell never set reads null.
    /// </summary>
    public class StageRow : IRowEx
    {
        private String[] _cells;

        public StageRow(Int64 id, Int32 columnCount)
        {
            ID = id;
            _cells = new String[columnCount];
        }

        public Int64 ID { get; }

        public Int32 Count => _cells.Length;

        public String this[Int32 index]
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

        public String this[DataColumn column]
        {
            get { return this[column.Index]; }
            set { this[column.Index] = value; }
        }

        /// <summary>The cell of a column given by its place (Ordinal).</summary>
        public String this[IColumnEx column]
        {
            get { return this[column.Ordinal]; }
        }

        UInt64 ITextRow.ID => (UInt64)ID;

        public String GetValue(DataColumn column)
        {
            return this[column.Index];
        }

        /// <summary>The cells in column order.</summary>
        public String[] ToArray()
        {
            return (String[])_cells.Clone();
        }
    }
}
