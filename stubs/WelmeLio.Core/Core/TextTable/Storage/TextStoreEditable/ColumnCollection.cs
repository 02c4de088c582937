// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>
    /// The ordered columns of a table. A collection made on its own (a source's schema) belongs to
    /// no table until a table is made from it; changes to a table's columns are recorded in the
    /// table's open capture. A change is raised after it is made, its column at Index in the sender
    /// (-1 for All); a removal's sender is a copy of the columns as they stood before it.
    /// </summary>
    public class ColumnCollection : IColumnCollection
    {
        private readonly List<Column> _columns = new List<Column>();
        private uint _nextID = 1;
        private int _editDepth;
        private readonly bool _references;
        private bool _holdEvents;
        private readonly Dictionary<uint, Column> _byID = new Dictionary<uint, Column>();
        private int _byIDChangeCount = -1;

        public ColumnCollection()
        {
        }

        /// <summary>
        /// A list of other collections' columns (a view's or a snapshot's): the columns are held,
        /// not taken over.
        /// </summary>
        public ColumnCollection(IEnumerable<Column> columns)
        {
            _references = true;
            _columns.AddRange(columns);
        }

        internal ColumnCollection(Table owner)
        {
            Owner = owner;
        }

        public event ColumnChangeEventHandler ColumnChange;

        #region Properties

        internal Table Owner { get; set; }

        public int Count => _columns.Count;

        public Column this[int index] => _columns[index];

        public Column this[string name]
        {
            get
            {
                return _columns.FirstOrDefault(column => string.Equals(column.Name, name, StringComparison.Ordinal)) ??
                       _columns.FirstOrDefault(column => string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>While set, no change events are raised; clearing it raises one for all.</summary>
        public bool HoldEvents
        {
            get => _holdEvents;
            set
            {
                if (_holdEvents == value) { return; }
                _holdEvents = value;
                if (!value) { RaiseChange(ColumnChangeType.All, -1); }
            }
        }

        /// <summary>Grows by one on every change to the columns.</summary>
        public int ChangeCount { get; private set; }

        #endregion

        #region Look up

        public int IndexOf(Column column)
        {
            return _columns.IndexOf(column);
        }

        public bool IsIndexInRange(int index)
        {
            return index >= 0 && index < _columns.Count;
        }

        public Column FindID(uint id)
        {
            if (_byIDChangeCount != ChangeCount || _byID.Count != _columns.Count)
            {
                _byID.Clear();
                foreach (Column column in _columns)
                {
                    _byID[column.ID] = column;
                }
                _byIDChangeCount = ChangeCount;
            }
            return _byID.TryGetValue(id, out Column found) ? found : null;
        }

        public int FindIDIndex(uint id)
        {
            Column column = FindID(id);
            return column == null ? -1 : _columns.IndexOf(column);
        }

        public int FindByName(string name)
        {
            return _columns.FindIndex(column => string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Column[] ToArray()
        {
            return _columns.ToArray();
        }

        public IEnumerator<Column> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Edit

        /// <summary>Starts a batch of column changes (nested calls allowed).</summary>
        public void BeginEdit()
        {
            _editDepth++;
        }

        /// <summary>Ends a batch of column changes.</summary>
        public void EndEdit()
        {
            if (_editDepth > 0) { _editDepth--; }
        }

        public Column Add(string name, TextType? columnType = null)
        {
            return Insert(_columns.Count, new Column(name, columnType ?? TextType.None));
        }

        /// <summary>Adds a column named <paramref name="name"/> with the type and length of the template.</summary>
        public Column AddCopy(string name, Column template)
        {
            return Insert(_columns.Count, MakeCopy(name, template));
        }

        /// <summary>Inserts a column like the stage column (its ID when free, name and type) at the index.</summary>
        public Column InsertCopy(int index, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn source)
        {
            return Insert(index, new Column(source.Name, source.DataType) { ID = source.ID });
        }

        /// <summary>Adds a column whose name is made unique among the columns.</summary>
        public Column AddNextName(string name)
        {
            return Insert(_columns.Count, new Column(MakeUniqueName(name), TextType.None));
        }

        /// <summary>Inserts a column at the index whose name is made unique among the columns.</summary>
        public Column InsertNextName(int index, string name)
        {
            return Insert(index, new Column(MakeUniqueName(name), TextType.None));
        }

        /// <summary>Inserts a new column with the name and type at the index.</summary>
        public Column Insert(int index, string name, TextType columnType)
        {
            return Insert(index, new Column(name, columnType));
        }

        public Column Insert(int index, Column column)
        {
            if (_references)
            {
                index = Math.Max(0, Math.Min(index, _columns.Count));
                _columns.Insert(index, column);
                ChangeCount++;
                RaiseChange(ColumnChangeType.Insert, index);
                return column;
            }
            if (column.Collection != null && column.Collection != this)
            {
                column = MakeCopy(column.Name, column);
            }
            if (column.ID == 0 || FindID(column.ID) != null)
            {
                column.ID = _nextID;
            }
            _nextID = Math.Max(_nextID, column.ID + 1);
            index = Math.Max(0, Math.Min(index, _columns.Count));
            column.Collection = this;
            if (Owner != null && column.Slot < 0)
            {
                column.Slot = Owner.AllocateSlot();
            }
            _columns.Insert(index, column);
            ChangeCount++;
            Owner?.OnColumnInserted(index, column);
            RaiseChange(ColumnChangeType.Insert, index);
            return column;
        }

        public bool Remove(Column column)
        {
            int index = _columns.IndexOf(column);
            if (index < 0) { return false; }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            Column column = _columns[index];
            ColumnCollection before = new ColumnCollection(_columns);
            _columns.RemoveAt(index);
            ChangeCount++;
            Owner?.OnColumnRemoved(index, column);
            RaiseChange(ColumnChangeType.Remove, index, before);
        }

        /// <summary>Moves a column of the collection to another index; false when it doesn't move.</summary>
        public bool Move(Column column, int index)
        {
            int from = _columns.IndexOf(column);
            if (from < 0) { return false; }
            index = Math.Max(0, Math.Min(index, _columns.Count - 1));
            if (from == index) { return false; }
            _columns.RemoveAt(from);
            _columns.Insert(index, column);
            ChangeCount++;
            Owner?.OnColumnMoved(from, index, column);
            RaiseChange(ColumnChangeType.Move, index);
            return true;
        }

        /// <summary>
        /// Makes the columns copies (ID, name, type, length) of another collection's columns.
        /// </summary>
        public void SetFrom(IEnumerable<Column> columns)
        {
            Column[] source = columns.ToArray();
            BeginEdit();
            try
            {
                while (_columns.Count > 0)
                {
                    RemoveAt(_columns.Count - 1);
                }
                foreach (Column column in source)
                {
                    Column copy = MakeCopy(column.Name, column);
                    copy.ID = column.ID;
                    Insert(_columns.Count, copy);
                }
            }
            finally
            {
                EndEdit();
            }
        }

        /// <summary>Holds exactly these columns (a view's list being brought up to date).</summary>
        internal void Reset(IEnumerable<Column> columns)
        {
            _columns.Clear();
            _columns.AddRange(columns);
            ChangeCount++;
            RaiseChange(ColumnChangeType.All, -1);
        }

        internal void OnColumnPropertyChanged(Column column, string property, object oldValue)
        {
            ChangeCount++;
            Owner?.OnColumnPropertyChanged(column, property, oldValue);
            RaiseChange(ColumnChangeType.Change, _columns.IndexOf(column));
        }

        /// <summary>Tells the listeners of a change; sender stands for the columns when not this list.</summary>
        internal void RaiseChange(ColumnChangeType change, int index, ColumnCollection sender = null)
        {
            if (_holdEvents) { return; }
            ColumnChange?.Invoke(sender ?? this, new ColumnChangeEventArgs(change, index));
        }

        private static Column MakeCopy(string name, Column template)
        {
            return new Column(name, template.ColumnType) { Length = template.Length };
        }

        private string MakeUniqueName(string name)
        {
            name = name ?? string.Empty;
            if (name.Length == 0 || FindByName(name) < 0) { return name; }
            int number = 1;
            string candidate;
            do
            {
                candidate = name + "_" + number.ToString();
                number++;
            }
            while (FindByName(candidate) >= 0);
            return candidate;
        }

        #endregion
    }
}
