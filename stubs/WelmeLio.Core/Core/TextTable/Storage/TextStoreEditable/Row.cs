// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>
    /// A row of a table: its cell texts, kept by the columns' storage slots. Setting a cell of a
    /// row that is in its table records the old text in the table's open capture.
    /// </summary>
    public class Row : IRowEx
    {
        private readonly List<string> _values = new List<string>();

        internal Row(Table table, ulong id)
        {
            Table = table;
            ID = id;
        }

        #region Properties

        public ulong ID { get; }

        /// <summary>The table the row was made by.</summary>
        public Table Table { get; }

        /// <summary>Number of cells: the table's column count.</summary>
        public int Count => Table.Columns.Count;

        /// <summary>True while the row is one of its table's rows.</summary>
        internal bool InTable { get; set; }

        public string this[Column column]
        {
            get => GetSlot(ResolveSlot(column));
            set => SetSlot(ResolveSlot(column), value);
        }

        /// <summary>The cell of the table column with the name (empty when there is none).</summary>
        public string this[string columnName]
        {
            get => GetSlot(Table.Columns[columnName]?.Slot ?? -1);
            set => SetSlot(Table.Columns[columnName]?.Slot ?? -1, value);
        }

        /// <summary>The cell of the table column with the column's ID.</summary>
        public string this[IColumnEx column]
        {
            get => column is Column own ? this[own] : GetSlot(Table.Columns.FindID(column.ID)?.Slot ?? -1);
            set
            {
                if (column is Column own) { this[own] = value; }
                else { SetSlot(Table.Columns.FindID(column.ID)?.Slot ?? -1, value); }
            }
        }

        public string this[int index]
        {
            get => GetSlot(Table.Columns[index].Slot);
            set => SetSlot(Table.Columns[index].Slot, value);
        }

        #endregion

        #region Methods

        /// <summary>The cell texts in column order.</summary>
        public IEnumerable<string> EnumerateValues()
        {
            ColumnCollection columns = Table.Columns;
            for (int index = 0; index < columns.Count; index++)
            {
                yield return GetSlot(columns[index].Slot);
            }
        }

        /// <summary>The cell texts in column order.</summary>
        public string[] ToArray()
        {
            ColumnCollection columns = Table.Columns;
            string[] values = new string[columns.Count];
            for (int index = 0; index < values.Length; index++)
            {
                values[index] = GetSlot(columns[index].Slot);
            }
            return values;
        }

        /// <summary>Empties the row's cells of the columns (also of columns taken out of the table).</summary>
        public void RemoveCells(IEnumerable<Column> columns)
        {
            foreach (Column column in columns)
            {
                SetSlot(ResolveSlot(column), string.Empty);
            }
        }

        /// <summary>The cell texts in column order.</summary>
        public string[] GetValues()
        {
            return ToArray();
        }

        public override string ToString()
        {
            return string.Join(",", EnumerateValues());
        }

        /// <summary>
        /// The slot of a column: the column's own when it is of this row's table, else the slot of
        /// the table column with the same ID (or -1).
        /// </summary>
        private int ResolveSlot(Column column)
        {
            if (column == null) { return -1; }
            if (column.Collection != null && column.Collection.Owner == Table) { return column.Slot; }
            Column own = Table.Columns.FindID(column.ID);
            return own == null ? -1 : own.Slot;
        }

        internal string GetSlot(int slot)
        {
            if (slot < 0 || slot >= _values.Count) { return string.Empty; }
            return _values[slot] ?? string.Empty;
        }

        internal void SetSlot(int slot, string value)
        {
            if (slot < 0) { return; }
            value = value ?? string.Empty;
            string old = GetSlot(slot);
            if (old == value) { return; }
            while (_values.Count <= slot)
            {
                _values.Add(string.Empty);
            }
            _values[slot] = value;
            if (InTable)
            {
                Table.OnCellChanged(this, slot, old);
            }
        }

        #endregion
    }
}
