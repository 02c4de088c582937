/*
 * Wraps a Column as a selectable list item that shows a one-based ordinal and the column's display
 * name.
 */
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.Model
{
    public class ColumnItem : ItemSelect<Column>
    {
        public ColumnItem(Column columnView)
            : base(columnView)
        {
        }

        public Column Column
        {
            get { return Model; }
        }

        public int Ordinal
        {
            // The column's Ordinal is zero-based, so column 0 shows as 1.
            get { return Model.Ordinal+1; }
        }

        public string DisplayName
        {
            get { return Model.DisplayName(); }
        }

        /// <summary>
        /// ColumnItemCollection calls this when the column reports a property change, so bound
        /// views re-read DisplayName.
        /// </summary>
        internal void FireChanged()
        {
            RaisePropertyChanged("DisplayName");
        }
    }
}
