/*
 * Wraps a ColumnView for a bound list, exposing its ordinal, name, width and visibility, and
 * raises change notifications for them when the model reports Width or Visible changes. Whether
 * the column is frozen is worked out lazily against the owning ColumnViewItemCollection and cached
 * until RefreshFrozen clears it; the collection calls that on every item when its frozen boundary
 * changes.
 */
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model
{
    public class ColumnViewItem : ItemSelect<ColumnView>
    {
        /// <summary>
        /// Cached frozen state; null means it has not been computed yet.
        /// </summary>
        private bool? _isFrozen;


        public ColumnViewItem(ColumnView columnView)
            : base(columnView)
        {
        }

        public ColumnView Column { get { return Model; } }
        /// <summary>
        /// One-based for display: a column at ordinal 0 shows as 1.
        /// </summary>
        public int Ordinal { get { return Column.Column.Ordinal + 1; } }
        public string DisplayName { get { return Column.Column.Name; } }
        public int Width { get { return (int)Model.Width; } }
        public bool IsVisible { get { return Model.Visible; } }
        public bool IsHidden { get { return !Model.Visible; } }
        public bool IsFrozen
        {
            get
            {
                if(!_isFrozen.HasValue)
                {
                    if(Owner is ColumnViewItemCollection columnViewItemCollection)
                    {
                        var index = columnViewItemCollection.ViewSource.Columns.IndexOf(Model.Column);

                        // With FrozenColumn 2, a visible column at index 2 is frozen and one at
                        // index 3 is not; a null FrozenColumn makes the comparison false, so
                        // nothing is frozen.
                        _isFrozen = index != -1 && Model.Visible && index <= columnViewItemCollection.FrozenColumn;


                    }

                    else
                    {
                        // Without a collection owner there is no boundary to compare against, and
                        // false is cached.
                        _isFrozen = false;
                    }
                }

                return _isFrozen.Value;
            }
        }

        public void RefreshFrozen()
        {
            // Clearing the cache makes the next IsFrozen read recompute against the owner.
            _isFrozen = null;
            RaisePropertyChanged(nameof(IsFrozen));
        }
        protected override void OnModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Model.Width):
                    RaisePropertyChanged(nameof(Width));

                    break;
                case nameof(Model.Visible):
                    // One model property drives both IsHidden and IsVisible, so both are raised.
                    RaisePropertyChanged(nameof(IsHidden));
                    RaisePropertyChanged(nameof(IsVisible));

                    break;

              
            }

            base.OnModelPropertyChanged(propertyName);
        }
    }
}
