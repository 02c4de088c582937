// Replacement for the framework's indexed list (WelmeLio.Core.Collections.List.Indexed); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.Collections.Constant;

namespace WelmeLio.Core.Collections.List.Indexed
{
    /// <summary>
    /// A list that tells its subclasses of every change through OnCollectionChanged and counts the
    /// changes until ChangeCountReset. Access is locked, so one list can be shared between threads.
    /// </summary>
    public class SyncableIndexed<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> _items = new List<T>();
        private int _changeCount;

        public int Count
        {
            get { lock (_items) { return _items.Count; } }
        }

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { lock (_items) { return _items[index]; } }
            set
            {
                lock (_items) { _items[index] = value; }
                OnCollectionChanged(CollectionChangeAction.Replace, index);
            }
        }

        /// <summary>
        /// Returns the number of changes since the last reset and starts counting again.
        /// </summary>
        public int ChangeCountReset()
        {
            int changeCount = _changeCount;
            _changeCount = 0;
            return changeCount;
        }

        /// <summary>Adds the item at the end; gives its index (-1 when the filter refuses it).</summary>
        public int Add(T item)
        {
            if (!OnAddFilter(item))
                return -1;
            int index;
            lock (_items)
            {
                _items.Add(item);
                index = _items.Count - 1;
            }
            OnCollectionChanged(CollectionChangeAction.Add, index);
            return index;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public void Insert(int index, T item)
        {
            if (!OnAddFilter(item))
                return;
            lock (_items) { _items.Insert(index, item); }
            OnCollectionChanged(CollectionChangeAction.Add, index);
        }

        public void RemoveAt(int index)
        {
            OnCollectionChanged(CollectionChangeAction.Remove, index);
            lock (_items) { _items.RemoveAt(index); }
            OnCollectionChanged(CollectionChangeAction.RemoveAt, index);
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Removes every item the predicate selects and returns how many went.
        /// </summary>
        public int Remove(Func<T, bool> funcRemove)
        {
            int removed = 0;
            for (int index = Count - 1; index >= 0; index--)
            {
                if (funcRemove(this[index]))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }

        public void Clear()
        {
            OnCollectionChanged(CollectionChangeAction.Clear, -1);
            lock (_items) { _items.Clear(); }
            OnCollectionChanged(CollectionChangeAction.Reset, -1);
        }

        /// <summary>Replaces the items with the given ones.</summary>
        public void Load(IEnumerable<T> items)
        {
            List<T> newItems = new List<T>(items);
            Clear();
            foreach (T item in newItems)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Moves the item at index by offset places (negative moves it towards the start); a move
        /// past either end stops at that end.
        /// </summary>
        public void MoveItem(int index, int offset)
        {
            int newIndex;
            lock (_items)
            {
                newIndex = Math.Max(0, Math.Min(_items.Count - 1, index + offset));
                if (newIndex == index)
                    return;
                T item = _items[index];
                _items.RemoveAt(index);
                _items.Insert(newIndex, item);
            }
            OnCollectionChanged(CollectionChangeAction.Move, index, newIndex);
        }

        /// <summary>Moves the item by offset places, as MoveItem(index, offset) does.</summary>
        public void MoveItem(T item, int offset)
        {
            MoveItem(IndexOf(item), offset);
        }

        public int IndexOf(T item)
        {
            lock (_items) { return _items.IndexOf(item); }
        }

        /// <summary>The index of the first item that matches, or -1.</summary>
        public int IndexOf(Func<T, bool> funcMatch)
        {
            lock (_items) { return _items.FindIndex(item => funcMatch(item)); }
        }

        public bool Contains(T item)
        {
            lock (_items) { return _items.Contains(item); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_items) { _items.CopyTo(array, arrayIndex); }
        }

        /// <summary>
        /// Enumerates a copy, so the list may change while it is walked.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            T[] copy;
            lock (_items) { copy = _items.ToArray(); }
            return ((IEnumerable<T>)copy).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Return false to keep an item out of the list.
        /// </summary>
        protected virtual bool OnAddFilter(T item)
        {
            return true;
        }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            _changeCount++;
        }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            _changeCount++;
        }
    }
}
