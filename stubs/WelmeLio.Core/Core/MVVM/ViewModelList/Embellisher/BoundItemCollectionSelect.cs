// Replacement for the framework's selectable bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.MVVM.Interface;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.MVVM.ViewModelList.Interface;

namespace WelmeLio.Core.MVVM.ViewModelList.Embellisher
{
    public delegate void BoundSelectChangeEventDelegate<TModel, TItem>(BoundItemCollection<TModel, TItem> sender, BoundSelectChangeEventArgs<TModel> args) where TItem : ItemList<TModel>;

    /// <summary>A bound item collection whose items can be selected; SelectionChanged is raised when an item's selection changes.</summary>
    public class BoundItemCollectionSelect<TModel, TItem> : BoundItemCollection<TModel, TItem>, IBoundItemCollectionSelect, IListCollectionSelect where TItem : ItemSelect<TModel>
    {
        public event BoundSelectChangeEventDelegate<TModel, TItem> SelectionChanged;

        public BoundItemCollectionSelect(Func<TModel, TItem> funcCreate)
            : base(funcCreate)
        {
        }

        public BoundItemCollectionSelect(Func<TModel, TItem> funcCreate, IEqualityComparer<TModel> equalityComparer)
            : base(funcCreate, equalityComparer)
        {
        }

        public int SelectedCount => this.Count(item => item.IsSelected);

        /// <summary>The first selected item; null when none is.</summary>
        public TItem FirstSelectedEntry()
        {
            return this.FirstOrDefault(item => item.IsSelected);
        }

        /// <summary>Selects the item at the index (none when it is out of range) and deselects the others.</summary>
        public void SetSelectedIndex(int index)
        {
            for (int position = 0; position < Count; position++)
            {
                this[position].IsSelected = position == index;
            }
        }

        /// <summary>Selects only the item of the model (none when the model is not listed); returns that item or null.</summary>
        public TItem SetSelectedItem(TModel model)
        {
            TItem selected = null;
            foreach (TItem item in this.ToList())
            {
                item.IsSelected = model != null && EqualityComparer<TModel>.Default.Equals(item.Model, model);
                if (item.IsSelected && selected == null)
                {
                    selected = item;
                }
            }
            return selected;
        }

        /// <summary>The index of the first selected item; -1 when none is.</summary>
        public int FirstSelectedIndex()
        {
            return GetSelectedIndexes(false).DefaultIfEmpty(-1).First();
        }

        /// <summary>The index of the last selected item; -1 when none is.</summary>
        public int LastSelectedIndex()
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index].IsSelected)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>Selects (or deselects) every item.</summary>
        public void SelectAllItems(bool selected)
        {
            foreach (TItem item in this.ToList())
            {
                item.IsSelected = selected;
            }
        }

        public object ItemAt(int index)
        {
            return this[index].Model;
        }

        public bool IndexInRange(int index)
        {
            return index >= 0 && index < Count;
        }

        public IEnumerable<int> GetSelectedIndexes(bool reversed)
        {
            var indexes = Enumerable.Range(0, Count).Where(index => this[index].IsSelected).ToList();
            if (reversed)
            {
                indexes.Reverse();
            }
            return indexes;
        }

        public TModel FirstSelectedItem()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).FirstOrDefault();
        }

        public T FirstSelectedItem<T>() where T : class
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).OfType<T>().FirstOrDefault();
        }

        public IEnumerable<T> GetSelectedItems<T>()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).OfType<T>().ToList();
        }

        public bool SelectionCanMoveUp()
        {
            var indexes = GetSelectedIndexes(false).ToList();
            return indexes.Count > 0 && indexes[0] > 0;
        }

        public bool SelectionCanMoveDown()
        {
            var indexes = GetSelectedIndexes(true).ToList();
            return indexes.Count > 0 && indexes[0] < Count - 1;
        }

        public void SelectionMoveUp()
        {
            if (!SelectionCanMoveUp())
            {
                return;
            }
            foreach (int index in GetSelectedIndexes(false).ToList())
            {
                Move(index, index - 1);
            }
        }

        public void SelectionMoveDown()
        {
            if (!SelectionCanMoveDown())
            {
                return;
            }
            foreach (int index in GetSelectedIndexes(true).ToList())
            {
                Move(index, index + 1);
            }
        }

        /// <summary>Moves the selected items, in their order, to the start of the list.</summary>
        public void SelectionMoveTop()
        {
            int target = 0;
            foreach (int index in GetSelectedIndexes(false).ToList())
            {
                Move(index, target++);
            }
        }

        /// <summary>Moves the selected items, in their order, to the end of the list.</summary>
        public void SelectionMoveBottom()
        {
            int target = Count - 1;
            foreach (int index in GetSelectedIndexes(true).ToList())
            {
                Move(index, target--);
            }
        }

        /// <summary>The selected items, in list order.</summary>
        public IEnumerable<TItem> GetSelected()
        {
            return this.Where(item => item.IsSelected).ToList();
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
            OnSelectionChanged((TItem)sender);
        }

        /// <summary>Runs when an item's selection changes; raises SelectionChanged.</summary>
        protected virtual void OnSelectionChanged(TItem item)
        {
            SelectionChanged?.Invoke(this, new BoundSelectChangeEventArgs<TModel>(item));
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

        void IListCollectionSelect.UpdateVirtualisedViewItems(IList added, IList removed)
        {
            UpdateVirtualisedViewItems(added.OfType<TItem>(), removed.OfType<TItem>());
        }

        void IListCollectionSelect.UpdateViewItemsNotIn(IList items, bool syncItems)
        {
            UpdateViewItemsNotIn(items.OfType<TItem>(), syncItems);
        }

        /// <summary>Selects the items whose models match and clears the others.</summary>
        public void SetSelectedItems(Func<TModel, bool> predicate)
        {
            foreach (TItem item in this)
            {
                item.IsSelected = predicate(item.Model);
            }
        }

        /// <summary>The models of the selected items, in list order.</summary>
        public IEnumerable<TModel> GetSelectedItems()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).ToList();
        }
    }
}
