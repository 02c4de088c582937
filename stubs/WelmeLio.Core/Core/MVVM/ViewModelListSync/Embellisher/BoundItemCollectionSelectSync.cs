// Replacement for the framework's synced selectable bound list (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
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

        public event BoundSelectChangeSyncEventDelegate<TKey, TModel, TItem> SelectionChanged;

        public int SelectedCount => this.Count(item => item.IsSelected);

        public TItem FirstSelectedEntry()
        {
            return this.FirstOrDefault(item => item.IsSelected);
        }

        public TItem LastSelectedEntry()
        {
            return this.LastOrDefault(item => item.IsSelected);
        }

        /// <summary>The selected items, in list order.</summary>
        public IEnumerable<TItem> GetSelected()
        {
            return this.Where(item => item.IsSelected).ToList();
        }

        /// <summary>The models of the selected items, in list order.</summary>
        public IEnumerable<TModel> GetSelectedItems()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).ToList();
        }

        /// <summary>Takes a list box's selection change into the items (also for items whose containers are virtualised).</summary>
        public void UpdateVirtualisedViewItems(IEnumerable<TItem> added, IEnumerable<TItem> removed)
        {
            foreach (TItem item in removed)
            {
                item.IsSelected = false;
            }
            foreach (TItem item in added)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>Sets the selection of every item that is not one of the given items.</summary>
        public void UpdateViewItemsNotIn(IEnumerable<TItem> items, bool isSelected)
        {
            HashSet<TItem> keep = new HashSet<TItem>(items);
            foreach (TItem item in this)
            {
                if (!keep.Contains(item))
                {
                    item.IsSelected = isSelected;
                }
            }
        }

        /// <summary>Selects the items whose models match and clears the others.</summary>
        public void SetSelectedItems(Func<TModel, bool> predicate)
        {
            foreach (var item in this)
            {
                item.IsSelected = predicate(item.Model);
            }
        }

        /// <summary>Selects only the item of the model.</summary>
        public void SetSelectedItem(TModel model)
        {
            SetSelectedItems(m => EqualityComparer<TModel>.Default.Equals(m, model));
        }

        /// <summary>Sets the selection of the items whose models match (the others keep theirs).</summary>
        public void UpdateSelectedItems(Func<TModel, bool> predicate, bool selected)
        {
            foreach (var item in this.Where(i => predicate(i.Model)))
            {
                item.IsSelected = selected;
            }
        }

        protected override void OnItemAdded(TItem item)
        {
            item.SelectionChanged += Item_SelectionChanged;
            base.OnItemAdded(item);
        }

        protected override void OnItemRemoving(TItem item)
        {
            item.SelectionChanged -= Item_SelectionChanged;
            base.OnItemRemoving(item);
        }

        protected override void OnListClearing()
        {
            foreach (TItem item in this)
            {
                item.SelectionChanged -= Item_SelectionChanged;
            }
            base.OnListClearing();
        }

        private void Item_SelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke(this, new BoundSelectChangeSyncEventArgs<TKey, TModel>((TItem)sender));
        }
    }
}
