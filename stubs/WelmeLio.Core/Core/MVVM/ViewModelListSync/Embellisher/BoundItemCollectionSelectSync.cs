// Replacement for the framework's synced selectable bound list (WelmeLio.Core.MVVM); called members only.
using System;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;
using WelmeLio.Core.MVVM.ViewModelListSync.Events;

namespace WelmeLio.Core.MVVM.ViewModelListSync.Embellisher
{
    public delegate void BoundSelectChangeSyncEventDelegate<TKey, TModel, TItem>(BoundItemCollectionSync<TKey, TModel, TItem> sender, BoundSelectChangeSyncEventArgs<TKey, TModel> args) where TItem : ItemSelectSync<TKey, TModel>;

    /// <summary>A synced bound list whose items can be selected; SelectionChanged is raised when an item's selection changes.</summary>
    public class BoundItemCollectionSelectSync<TKey, TModel, TItem> : BoundItemCollectionSync<TKey, TModel, TItem> where TItem : ItemSelectSync<TKey, TModel>
    {
        public BoundItemCollectionSelectSync(Func<TModel, TItem> funcCreate)
            : base(funcCreate)
        {
        }

        public new event BoundSelectChangeSyncEventDelegate<TKey, TModel, TItem> SelectionChanged;

        public TItem LastSelectedEntry()
        {
            return this.LastOrDefault(item => item.IsSelected);
        }

        /// <summary>Sets the selection of the items whose models match (the others keep theirs).</summary>
        public void UpdateSelectedItems(Func<TModel, bool> predicate, bool selected)
        {
            foreach (var item in this.Where(i => predicate(i.Model)))
            {
                item.IsSelected = selected;
            }
        }

        /// <summary>Raises the synced list's SelectionChanged after the base list's.</summary>
        protected override void OnSelectionChanged(TItem item)
        {
            base.OnSelectionChanged(item);
            SelectionChanged?.Invoke(this, new BoundSelectChangeSyncEventArgs<TKey, TModel>(item));
        }
    }
}
