// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace WelmeLio.Core.TextTable.Implementation.TableObject
{
    /// <summary>
    /// A scratch table whose cells hold any object (null when unset), found by column ID. A row made
    /// from a table row keeps that row's ID so that results can be written back to it.
    /// </summary>
    public class ObjectTable
    {
        public ObjectTable()
        {
            Columns = new ColumnCollection();
            Rows = new ObjectRowCollection();
        }

        public ColumnCollection Columns { get; }

        public ObjectRowCollection Rows { get; }

        /// <summary>An empty row (not yet in the table) carrying the ID of the source row.</summary>
        public ObjectRow CreateRow(Row source)
        {
            return new ObjectRow(this, source.ID);
        }
    }

    /// <summary>
    /// A row of an object table.
    /// </summary>
    public class ObjectRow
    {
        private readonly Dictionary<uint, object> _values = new Dictionary<uint, object>();

        internal ObjectRow(ObjectTable table, ulong id)
        {
            Table = table;
            ID = id;
        }

        public ObjectTable Table { get; }

        public ulong ID { get; }

        /// <summary>The cell of the column with the column's ID; null when unset.</summary>
        public object this[Column column]
        {
            get => _values.TryGetValue(column.ID, out object value) ? value : null;
            set => _values[column.ID] = value;
        }
    }

    /// <summary>
    /// The rows of an object table in order.
    /// </summary>
    public class ObjectRowCollection : IEnumerable<ObjectRow>
    {
        private readonly List<ObjectRow> _rows = new List<ObjectRow>();

        public int Count => _rows.Count;

        public ObjectRow this[int index] => _rows[index];

        /// <summary>Adds the row at the end and returns its index.</summary>
        public int Add(ObjectRow row)
        {
            _rows.Add(row);
            return _rows.Count - 1;
        }

        public IEnumerator<ObjectRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
