// Replacement for the framework's table column collection (WelmeLio.Core.TextTable); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.Shared.Storage
{
    /// <summary>
    /// The ordered columns of a table. New columns get the next free ID; shadow copies keep the
    /// IDs of the columns they copy, so rows of either table can be matched by ID.
    /// </summary>
    public class DataColumnCollection<TColumn> : IEnumerable<TColumn>, IDataColumnCollection where TColumn : DataColumn, new()
    {
        private readonly List<TColumn> _columns = new List<TColumn>();
        private UInt32 _nextID = 1;

        public Int32 Count => _columns.Count;

        public TColumn this[Int32 index] => _columns[index];

        IDataColumn IDataColumnCollection.this[Int32 index] => _columns[index];

        /// <summary>Adds a new column with a new ID; init (may be null) sets it up.</summary>
        public TColumn Add(String name, Action<TColumn> init = null)
        {
            TColumn column = new TColumn { Name = name, ID = _nextID };
            init?.Invoke(column);
            return AddColumn(column);
        }

        /// <summary>Adds a column made elsewhere; one with no ID (0) takes the next free ID.</summary>
        public TColumn Add(TColumn column)
        {
            if (column.ID == 0)
            {
                column.ID = _nextID;
            }
            return AddColumn(column);
        }

        /// <summary>Adds a column with the name and type.</summary>
        public TColumn Add(String name, TextType dataType)
        {
            return Add(name, column => column.DataType = dataType);
        }

        /// <summary>Adds a copy of a table column keeping its ID, name and type.</summary>
        public TColumn AddShadowCopy(IColumnEx source)
        {
            TColumn column = new TColumn { ID = source.ID, Name = source.Name };
            column.DataType = source is Column tableColumn ? tableColumn.ColumnType : (source as DataColumn)?.DataType ?? TextType.None;
            return AddColumn(column);
        }

        /// <summary>The column with the name (ignoring case), added when there is none.</summary>
        public TColumn AddIfMissing(String name)
        {
            return FindName(name) ?? Add(name, null);
        }

        public TColumn AddNewCopy(DataColumn source)
        {
            TColumn column = CopyOf(source);
            column.ID = _nextID;
            return AddColumn(column);
        }

        /// <summary>Adds a copy of every column, keeping their IDs.</summary>
        public void AddShadowCopy(IEnumerable<DataColumn> source)
        {
            foreach (DataColumn column in source)
            {
                AddColumn(CopyOf(column));
            }
        }

        /// <summary>The first column the predicate accepts, or null.</summary>
        public TColumn Find(Predicate<TColumn> match)
        {
            return _columns.Find(match);
        }

        public TColumn FindID(UInt32 id)
        {
            return _columns.Find(c => c.ID == id);
        }

        /// <summary>The place of the column with the ID, or -1.</summary>
        public Int32 FindIDIndex(UInt32 id)
        {
            return _columns.FindIndex(c => c.ID == id);
        }

        public Boolean ContainsID(UInt32 id)
        {
            return _columns.Exists(c => c.ID == id);
        }

        public TColumn FindName(String name)
        {
            return _columns.Find(c => String.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Clear()
        {
            _columns.Clear();
        }

        public IEnumerator<TColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private TColumn AddColumn(TColumn column)
        {
            column.Index = _columns.Count;
            _columns.Add(column);
            _nextID = Math.Max(_nextID, column.ID + 1);
            return column;
        }

        private static TColumn CopyOf(DataColumn source)
        {
            if (source.Clone() is TColumn copy)
            {
                return copy;
            }
            return new TColumn { ID = source.ID, Name = source.Name };
        }
    }
}
