// Replacement for the framework's selectable bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Events;

namespace WelmeLio.Core.MVVM.ViewModelList.Embellisher
{
    public delegate void BoundSelectChangeEventDelegate<TModel, TItem>(BoundItemCollection<TModel, TItem> sender, BoundSelectChangeEventArgs<TModel> args) where TItem : ItemList<TModel>;

    /// <summary>A bound item collection whose items can be selected; SelectionChanged is raised when an item's selection changes.</summary>
    public class BoundItemCollectionSelect<TModel, TItem> : BoundItemCollection<TModel, TItem> where TItem : ItemSelect<TModel>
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
            SelectionChanged?.Invoke(this, new BoundSelectChangeEventArgs<TModel>((TItem)sender));
        }

        /// <summary>The models of the selected items, in list order.</summary>
        public IEnumerable<TModel> GetSelectedItems()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).ToList();
        }
    }
}
