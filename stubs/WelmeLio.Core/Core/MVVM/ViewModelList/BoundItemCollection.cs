// Replacement for the framework's bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ViewModelList
{
    /// <summary>
    /// An observable list of view items, one per model, made by the create function. With a
    /// SortComparer set, items are kept in the comparer's order of their models; models are matched
    /// with the equality comparer (reference equality when none is given).
    /// </summary>
    public class BoundItemCollection<TModel, TItem> : ObservableCollection<TItem> where TItem : ItemList<TModel>
    {
        private readonly Func<TModel, TItem> _funcCreate;
        private readonly IEqualityComparer<TModel> _equalityComparer;

        public BoundItemCollection(Func<TModel, TItem> funcCreate)
            : this(funcCreate, null)
        {
        }

        public BoundItemCollection(Func<TModel, TItem> funcCreate, IEqualityComparer<TModel> equalityComparer)
        {
            _funcCreate = funcCreate;
            _equalityComparer = equalityComparer ?? EqualityComparer<TModel>.Default;
        }

        public IComparer<TModel> SortComparer { get; set; }

        public IEqualityComparer<TModel> ModelComparer => _equalityComparer;

        /// <summary>The item that wraps the model; null when none does.</summary>
        public TItem this[TModel model] => this.FirstOrDefault(item => _equalityComparer.Equals(item.Model, model));

        /// <summary>Replaces every item with items for the models.</summary>
        public virtual void Load(IEnumerable<TModel> models)
        {
            Clear();
            foreach (TModel model in models)
            {
                Add(model);
            }
        }

        /// <summary>Adds an item for the model, at its sorted place when a SortComparer is set.</summary>
        public TItem Add(TModel model)
        {
            TItem item = CreateItem(model);
            Insert(FindInsertIndex(model), item);
            return item;
        }

        /// <summary>Inserts an item for the model at the index, whatever the SortComparer.</summary>
        public TItem Insert(int index, TModel model)
        {
            TItem item = CreateItem(model);
            Insert(index, item);
            return item;
        }

        public bool Remove(TModel model)
        {
            TItem item = this[model];
            return item != null && Remove(item);
        }

        public IEnumerable<TModel> GetAllItems()
        {
            return this.Select(item => item.Model).ToList();
        }

        public TItem FindEntry(Func<TModel, bool> predicate)
        {
            return this.FirstOrDefault(item => predicate(item.Model));
        }

        protected virtual TItem CreateItem(TModel model)
        {
            return _funcCreate(model);
        }

        private int FindInsertIndex(TModel model)
        {
            if (SortComparer == null)
            {
                return Count;
            }
            int index = 0;
            while (index < Count && SortComparer.Compare(this[index].Model, model) <= 0)
            {
                index++;
            }
            return index;
        }
    }
}
