// Replacement for the framework's object-cell table store (WelmeLio.Core.TextTable.Storage.DataStore); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace WelmeLio.Core.TextTable.Storage.DataStore.Storage
{
    /// <summary>
    /// A table in memory whose cells hold objects. Its columns and rows are made by the factory it
    /// is given; CreateRow makes a row without adding it.
    /// </summary>
    public class DataStore<TColumn, TRow> : IDataStore where TColumn : DataColumn, new() where TRow : class, IDataRow
    {
        private readonly IDataEntityFactory _factory;
        private readonly DataColumnCollection<TColumn> _columns = new DataColumnCollection<TColumn>();
        private readonly DataRowCollection<TRow> _rows = new DataRowCollection<TRow>();
        private UInt64 _nextRowID = 1;

        public DataStore(IDataEntityFactory factory)
        {
            _factory = factory;
        }

        /// <summary>A table with that many new columns.</summary>
        public DataStore(Int32 intColumnCount, IDataEntityFactory factory)
            : this(factory)
        {
            for (Int32 i = 0; i < intColumnCount; i++)
            {
                _columns.Add((TColumn)_factory.CreateColumn(_columns));
            }
        }

        /// <summary>A table with copies of the columns (keeping their IDs).</summary>
        public DataStore(DataColumnCollection<TColumn> ccCopy, IDataEntityFactory factory)
            : this(factory)
        {
            foreach (TColumn column in ccCopy)
            {
                _columns.Add((TColumn)_factory.CreateColumn(_columns, column));
            }
        }

        public DataColumnCollection<TColumn> Columns => _columns;

        public DataRowCollection<TRow> Rows => _rows;

        IDataColumnCollection IDataStore.Columns => _columns;

        public TRow CreateRow()
        {
            return (TRow)_factory.CreateRow(this);
        }

        /// <summary>A row that copies another table's row (its ID; the factory decides about its cells).</summary>
        public TRow CreateRow(IRowEx rowCopy)
        {
            return (TRow)_factory.CreateRow(this, rowCopy);
        }

        public UInt64 CreateRowID()
        {
            return _nextRowID++;
        }
    }
}
