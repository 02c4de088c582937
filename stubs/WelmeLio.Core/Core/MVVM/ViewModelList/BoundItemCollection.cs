// Replacement for the framework's bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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

        private int _holdEvents;
        private bool _changedWhileHeld;

        public IComparer<TModel> SortComparer { get; set; }

        /// <summary>Holds the change events until ReleaseEvents, so a batch of changes reaches the view once.</summary>
        public void HoldEvents()
        {
            _holdEvents++;
        }

        /// <summary>Ends a hold; when the list changed meanwhile the view is told to read it again.</summary>
        public void ReleaseEvents()
        {
            if (_holdEvents > 0 && --_holdEvents == 0 && _changedWhileHeld)
            {
                _changedWhileHeld = false;
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_holdEvents > 0)
            {
                _changedWhileHeld = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        private int _changeCount;

        /// <summary>Counts the list's adds, removes, moves and clears and the edits made through its items (the owner resets it when loaded or saved).</summary>
        public int ChangeCount
        {
            get => _changeCount;
            set
            {
                if (_changeCount != value)
                {
                    _changeCount = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ChangeCount)));
                }
            }
        }

        /// <summary>Index of the first item whose model passes the test; -1 when none does.</summary>
        public int IndexOf(Func<TModel, bool> predicate)
        {
            for (int index = 0; index < Count; index++)
            {
                if (predicate(this[index].Model))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>Index of the item that wraps the model (found as the indexer finds it); -1 when none does.</summary>
        public int IndexOf(TModel model)
        {
            return IndexOf(itemModel => _equalityComparer.Equals(itemModel, model));
        }

        /// <summary>The first model that passes the test; default when none does.</summary>
        public TModel Find(Func<TModel, bool> predicate)
        {
            TItem item = FindEntry(predicate);
            return item != null ? item.Model : default;
        }

        /// <summary>The item of the model (found as the indexer finds it); null when none.</summary>
        public TItem FindEntry(TModel model)
        {
            return this[model];
        }

        /// <summary>Removes the items whose model passes the test; returns how many were removed.</summary>
        public int RemoveAll(Func<TModel, bool> predicate)
        {
            int removed = 0;
            for (int index = Count - 1; index >= 0; index--)
            {
                if (predicate(this[index].Model))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }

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

        /// <summary>Replaces every item with items for the models of an untyped list (such as a column list).</summary>
        public void Load(System.Collections.IEnumerable models)
        {
            Load(models.Cast<TModel>());
        }

        /// <summary>Adds an item for the model, at its sorted place when a SortComparer is set; returns its index.</summary>
        public int Add(TModel model)
        {
            TItem item = CreateItem(model);
            int index = FindInsertIndex(model);
            Insert(index, item);
            return index;
        }

        /// <summary>Inserts an item for the model at the index, whatever the SortComparer; returns the index.</summary>
        public int Insert(int index, TModel model)
        {
            TItem item = CreateItem(model);
            Insert(index, item);
            return index;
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

        /// <summary>Called after an item joined the list.</summary>
        protected virtual void OnItemAdded(TItem item)
        {
        }

        /// <summary>Called before an item leaves the list.</summary>
        protected virtual void OnItemRemoving(TItem item)
        {
        }

        /// <summary>Called before the list is cleared, while the items are still in it.</summary>
        protected virtual void OnListClearing()
        {
        }

        /// <summary>Called after the list was reset (cleared).</summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
        }

        /// <summary>Called after an item was added at, or removed from, the index.</summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, TItem value, int index)
        {
        }

        /// <summary>Called after an item moved from oldIndex to index.</summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, TItem value, int index, int oldIndex)
        {
        }

        /// <summary>Hooks the item (OnItemAdded) before the list announces it, so a handler of the add that selects it is heard.</summary>
        protected override void InsertItem(int index, TItem item)
        {
            CheckReentrancy();
            Items.Insert(index, item);
            item.Owner = this;
            ChangeCount++;
            OnItemAdded(item);
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            OnCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
        }

        protected override void RemoveItem(int index)
        {
            TItem item = this[index];
            OnItemRemoving(item);
            base.RemoveItem(index);
            item.Owner = null;
            ChangeCount++;
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
        }

        protected override void ClearItems()
        {
            OnListClearing();
            foreach (TItem item in this)
            {
                item.Owner = null;
            }
            base.ClearItems();
            ChangeCount++;
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            ChangeCount++;
            OnCollectionChanged(NotifyCollectionChangedAction.Move, this[newIndex], newIndex, oldIndex);
        }

        protected virtual TItem CreateItem(TModel model)
        {
            return _funcCreate(model);
        }

        /// <summary>Stores a property value of the list; when it changed the view is told and true is returned.</summary>
        protected bool SetAndNotify<TValue>(ref TValue field, TValue value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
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
