/*
 * One row of the mapped list: an external path paired with an optional column. Edits to either
 * value are reported to the owning ColumnMapItemCollection, which counts them and drops its cached
 * validity result. The collection sets Owner when the row is added and clears it when the row
 * leaves.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model
{
    public class ColumnMapItem : NotificationObject
    {
        /// <summary>
        /// The path is copied, not linked, and the row starts with no column.
        /// </summary>
        public ColumnMapItem(ExternalItem externalItem)
        {
            _externalPath = externalItem.ExternalPath;
            _mapColumn = null;
        }

        public string ExternalPath
        {
            get => _externalPath;
            set
            {
                // Owner is told only when SetAndNotify reports an actual change, so assigning the
                // same path does not raise the change count.
                if (SetAndNotify(ref _externalPath, value, () => ExternalPath))
                {
                    _owner?._IncChangeCount();
                }
            }
        }

        public Column MapColumn
        {
            get => _mapColumn;
            set
            {
                if (SetAndNotify(ref _mapColumn, value, () => MapColumn))
                {
                    _owner?._IncChangeCount();
                }
            }
        }

        public string DisplayName => _mapColumn.DisplayName();

        public ColumnMapItemCollection Owner { get => _owner; internal set => _owner = value; }

        /// <summary>
        /// Called when the mapped column's index changes, so bindings read DisplayName again.
        /// </summary>
        internal void FireChanged()
        {
            RaisePropertyChanged(() => DisplayName);
        }

        private ColumnMapItemCollection  _owner      = null;
        private string                  _externalPath;
        private Column                  _mapColumn;
    }
}
