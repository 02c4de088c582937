// Replacement for the framework's checkable bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Events;

namespace WelmeLio.Core.MVVM.ViewModelList.Embellisher
{
    public delegate void BoundCheckChangeEventDelegate<TModel, TItem>(BoundItemCollection<TModel, TItem> sender, BoundCheckChangeEventArgs<TModel> args) where TItem : ItemList<TModel>;

    /// <summary>
    /// A bound item collection with check boxes; CheckChanged is raised when the user checks or
    /// unchecks an item (not when SetCheckedItems sets the checks).
    /// </summary>
    public class BoundItemCollectionCheck<TModel, TItem> : BoundItemCollection<TModel, TItem> where TItem : ItemCheck<TModel>
    {
        public BoundItemCollectionCheck(Func<TModel, TItem> funcCreate)
            : base(funcCreate)
        {
        }

        public BoundItemCollectionCheck(Func<TModel, TItem> funcCreate, IEqualityComparer<TModel> equalityComparer)
            : base(funcCreate, equalityComparer)
        {
        }

        public event BoundCheckChangeEventDelegate<TModel, TItem> CheckChanged;

        public IEnumerable<TModel> GetCheckedItems()
        {
            return this.Where(item => item.IsChecked.GetValueOrDefault()).Select(item => item.Model).ToList();
        }

        /// <summary>Checks the items whose model passes the test and unchecks the others.</summary>
        public void SetCheckedItems(Func<TModel, bool> funcChecked)
        {
            foreach (TItem item in this)
            {
                item.SetCheckQuiet(funcChecked(item.Model));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (TItem item in e.OldItems)
                {
                    item.CheckChanged -= Item_CheckChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (TItem item in e.NewItems)
                {
                    item.CheckChanged += Item_CheckChanged;
                }
            }
            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            foreach (TItem item in this)
            {
                item.CheckChanged -= Item_CheckChanged;
            }
            base.ClearItems();
        }

        private void Item_CheckChanged(object sender, EventArgs e)
        {
            CheckChanged?.Invoke(this, new BoundCheckChangeEventArgs<TModel>((TItem)sender));
        }
    }
}
