// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace WelmeLio.Core.TextTable.Implementation.TableRecord
{
    /// <summary>
    /// A plain staging table of text rows over a growing list of columns.
    /// </summary>
    public class RecordTable
    {
        public RecordTable()
        {
            Columns = new DataColumnCollection<DataColumn>();
            Rows = new RecordRowCollection();
        }

        public DataColumnCollection<DataColumn> Columns { get; }

        public RecordRowCollection Rows { get; }

        /// <summary>An empty row (not yet in the table).</summary>
        public RecordRow CreateRow()
        {
            return new RecordRow();
        }
    }

    /// <summary>
    /// A row of a record table.
    /// </summary>
    public class RecordRow : DataRow
    {
    }

    /// <summary>
    /// The rows of a record table in order.
    /// </summary>
    public class RecordRowCollection : IEnumerable<RecordRow>
    {
        private readonly List<RecordRow> _rows = new List<RecordRow>();

        public int Count => _rows.Count;

        public RecordRow this[int index] => _rows[index];

        public void Add(RecordRow row)
        {
            _rows.Add(row);
        }

        public IEnumerator<RecordRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
