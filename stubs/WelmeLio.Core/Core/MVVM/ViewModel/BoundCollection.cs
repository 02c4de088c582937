// Replacement for the framework's bindable collection (WelmeLio.Core.MVVM.ViewModel); called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WelmeLio.Core.MVVM.ViewModel
{
    /// <summary>
    /// A list that views can bind to: each change goes through one of the OnCollectionChanged
    /// overloads (which subclasses may extend) and is raised as CollectionChanged; the properties
    /// subclasses add are raised with RaisePropertyChanged. OnItemAdded, OnItemRemoving and
    /// OnListClearing let subclasses attach and detach their items.
    /// </summary>
    public class BoundCollection<T> : Collection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetAndNotify<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// With a comparer set, items added at the end go to their sorted place instead.
        /// </summary>
        public IComparer<T> SortComparer { get; set; }

        private int _changeCount;

        /// <summary>Counts the edits made through the list's items (the owner resets it when saved).</summary>
        public int ChangeCount
        {
            get => _changeCount;
            set => SetAndNotify(ref _changeCount, value);
        }

        /// <summary>The first item that matches, else the default.</summary>
        public T Find(Func<T, bool> match)
        {
            foreach (T item in this)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>True when index is that of an item.</summary>
        public bool IndexInRange(int index)
        {
            return index >= 0 && index < Count;
        }

        /// <summary>The index brought into range: the nearest item's index, -1 when there is none.</summary>
        public int TrimIndex(int index)
        {
            if (Count == 0)
            {
                return -1;
            }
            return Math.Max(0, Math.Min(index, Count - 1));
        }

        protected override void InsertItem(int index, T item)
        {
            if (SortComparer != null && index == Count)
            {
                index = 0;
                while (index < Count && SortComparer.Compare(this[index], item) <= 0)
                {
                    index++;
                }
            }
            base.InsertItem(index, item);
            OnItemAdded(item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            OnItemRemoving(item);
            base.RemoveItem(index);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
        }

        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            OnItemRemoving(oldItem);
            base.SetItem(index, item);
            OnItemAdded(item);
            OnCollectionChanged(NotifyCollectionChangedAction.Replace, item, oldItem, index);
        }

        protected override void ClearItems()
        {
            OnListClearing();
            base.ClearItems();
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        /// <summary>Adds the item and gives the index it took (its sorted place when a comparer is set).</summary>
        public new int Add(T item)
        {
            InsertItem(Count, item);
            return IndexOf(item);
        }

        /// <summary>Inserts the item and gives the index it took.</summary>
        public new int Insert(int index, T item)
        {
            InsertItem(index, item);
            return IndexOf(item);
        }

        /// <summary>The index of the first item the match accepts; -1 when none does.</summary>
        public int IndexOf(Func<T, bool> match)
        {
            for (int index = 0; index < Count; index++)
            {
                if (match(this[index]))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>Replaces the list's items with the given ones.</summary>
        public void Load(IEnumerable<T> items)
        {
            Clear();
            foreach (T item in items)
            {
                Add(item);
            }
        }

        /// <summary>Adds the items at the end, one by one.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        /// <summary>Removes every item that matches, each raising its change; returns how many were removed.</summary>
        public int RemoveAll(Func<T, bool> match)
        {
            int removed = 0;
            for (int index = Count - 1; index >= 0; index--)
            {
                if (match(this[index]))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }

        /// <summary>Runs after an item joins the list.</summary>
        protected virtual void OnItemAdded(T item)
        {
        }

        /// <summary>Runs before an item leaves the list.</summary>
        protected virtual void OnItemRemoving(T item)
        {
        }

        /// <summary>Runs before the list is cleared, while its items can still be read.</summary>
        protected virtual void OnListClearing()
        {
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(changeAction));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, T value, int intIndex)
        {
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(changeAction, value, intIndex));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, T value, T oldValue, int intIndex)
        {
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(changeAction, value, oldValue, intIndex));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, T value, int intIndex, int oldIndex)
        {
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(changeAction, value, intIndex, oldIndex));
        }

        private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            RaisePropertyChanged(nameof(Count));
            RaisePropertyChanged("Item[]");
            CollectionChanged?.Invoke(this, args);
        }
    }
}
