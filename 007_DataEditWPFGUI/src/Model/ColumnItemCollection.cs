/*
 * Keeps a list of ColumnItem objects in step with an IColumnCollection; items are created through
 * a factory and matched by column ID. Assigning SourceColumns loads every column and then follows
 * the source's ColumnChange events, adding, removing or refreshing single items. Between
 * UpdatesHold and UpdatesRelease, incoming events are only noted, and the release rebuilds the
 * whole list once from the source. When sorting is requested, items are ordered by ColumnComparer.
 */
using System;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.Model
{
    public class ColumnItemCollection : BoundItemCollectionSelect<Column, ColumnItem>
    {
        private IColumnCollection _sourceColumns;

        /// <summary>
        /// True while a hold is active; during it, events only set _delayedReset.
        /// </summary>
        private bool _holdUpdates;
        private bool _delayedReset;

        public ColumnItemCollection(bool sort)
            : base(
                col => new ColumnItem(col),
                new ColumnEqualityComparer()
                )
        {
            if (sort)
                SortComparer = new ColumnComparer();
        }

        public IColumnCollection SourceColumns
        {
            get { return _sourceColumns; }
            set
            {
                // The old source is unhooked and cleared before the new one is loaded and hooked,
                // so only one source ever feeds the list.
                if (!Equals(_sourceColumns, value))
                {
                    if (_sourceColumns != null)
                    {
                        _sourceColumns.ColumnChange -= _sourceColumns_ColumnChange;
                        Clear();
                    }
                    _sourceColumns = value;
                    if (_sourceColumns != null)
                    {
                        Load(_sourceColumns);
                        _sourceColumns.ColumnChange += _sourceColumns_ColumnChange;
                    }
                }
            }
        }

        public ColumnItem FromID(uint? columnID)
        {
            ColumnItem res = null;
            if (columnID.HasValue)
                res = FindEntry(col => col.ID == columnID);
            // An unknown or null ID falls back to the first item; the result is null only when the
            // list is empty.
            if (res == null && Count > 0)
                res = this[0];
            return res;
        }

        public bool UpdatesHold()
        {
            // A second hold is refused and returns false, so only the caller that got true should
            // release.
            if (_holdUpdates)
                return false;
            _holdUpdates = true;
            _delayedReset = false;
            return true;
        }

        public bool UpdatesRelease()
        {
            if (!_holdUpdates)
                return false;
            _holdUpdates = false;
            // Any event during the hold leads to one full reload rather than a replay of each
            // change.
            if (_delayedReset)
            {
                _delayedReset = false;
                Load(_sourceColumns);
                return true;
            }
            return false;
        }

        private void _sourceColumns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
        {
            if (_holdUpdates)
            {
                _delayedReset = true;
                return;
            }
            // Other change kinds are not handled here.
            switch (args.Change)
            {
                case ColumnChangeType.ColumnAdd:
                    Add(sender[args.Index]);
                    break;
                case ColumnChangeType.ColumnPropertyChanged:
                    var item = FindEntry(sender[args.Index]);
                    item?.FireChanged();
                    break;
                case ColumnChangeType.ColumnRemove:
                    Remove(sender[args.Index]);
                    break;
                case ColumnChangeType.ColumnTableCleared:
                    Load(sender);
                    break;
            }
        }
    }
}
