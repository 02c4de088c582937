/*
 * Keeps a bindable, selectable list of column items in step with a source column collection. Items
 * are matched by column ID and, when requested, sorted by ordinal then name. Assigning a different
 * source clears the old items and loads the new ones. FromID turns a stored column ID into its
 * item and falls back to the first item. UpdatesHold and UpdatesRelease bracket a batch of
 * changes, and release reloads from the source when the delayed-reset flag is set.
 */
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.WPFGUI.Model
{
    public class ColumnItemCollection : BoundItemCollectionSelect<IDataColumn, ColumnItem>
    {
        private IDataColumnCollection? _sourceColumns;
        private bool _holdUpdates;
        private bool _delayedReset;

        public ColumnItemCollection(bool sort) : base(col => new ColumnItem(col), new ColumnEqualityComparer())
        {
            if (sort)
                SortComparer = new ColumnComparer();
        }

        public IDataColumnCollection? SourceColumns
        {
            get { return _sourceColumns; }
            set
            {
                // Assigning the same source again does nothing, so existing items and their
                // selection stay.
                if (!object.Equals(_sourceColumns, value))
                {
                    // The list is cleared only when a previous source was set.
                    if (_sourceColumns != null)
                        Clear();

                    _sourceColumns = value;

                    if (_sourceColumns != null)
                        Load(_sourceColumns);
                }
            }
        }

        public ColumnItem? FromID(uint? columnID)
        {
            ColumnItem? entryMatch = null;

            // A null ID skips the search and goes straight to the first-item fallback.
            if (columnID.HasValue)
                entryMatch = FindEntry(col => col.ID == columnID.GetValueOrDefault());

            //Make sure selected entry is valid, otherwise select first entry
            if (entryMatch == null && Count > 0)
                entryMatch = this[0];

            return entryMatch;
        }

        public bool UpdatesHold()
        {
            // A second hold returns false, so only the caller that got true should release.
            if (_holdUpdates)
                return false;

            _holdUpdates = true;
            _delayedReset = false;
            return true;
        }

        public bool UpdatesRelease()
        {
            // Returns false when no hold is active, so unmatched releases have no effect.
            if (!_holdUpdates)
                return false;

            _holdUpdates = false;

            if (_delayedReset)
            {
                _delayedReset = false;
                Load(_sourceColumns!);
                return true;
            }

            return false;
        }
    }
}
