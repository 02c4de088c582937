/*
 * Holds ColumnViewItem wrappers for the columns of one View, plus the index of the last frozen
 * column. Each item reads ViewSource and FrozenColumn to decide its own frozen state, so any
 * change to the boundary must reset every item's cache.
 */
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model
{
    public class ColumnViewItemCollection : BoundItemCollectionSelect<ColumnView, ColumnViewItem>
    {
        private readonly View _viewSource;

        private int? _frozenColumn = null;
        public ColumnViewItemCollection(View viewSource, Func<ColumnView, ColumnViewItem> funcCreateDest) 
            : base(funcCreateDest)
        {

            _viewSource = viewSource;
        }

        public View ViewSource => _viewSource;

        public int? FrozenColumn
        {
            get => _frozenColumn;

            set
            {
                // Items are refreshed only when SetAndNotify reports that the stored value
                // changed.
                if(SetAndNotify(ref _frozenColumn, value))
                {
                    
                    foreach(var columnView in this)
                    {
                        columnView.RefreshFrozen();
                    }

                }
            }
        }

        public void RefreshFrozenColumns()
        {
            // Writing the field directly skips the setter's change check, so notification and the
            // item refresh happen here every time; with a null boundary every item then reads as
            // unfrozen.
            _frozenColumn = null;
            RaisePropertyChanged(nameof(FrozenColumn));
            foreach(var columnView in this)
            {
                columnView.RefreshFrozen();
            }
        }
    }
}
