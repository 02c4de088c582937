// Replacement for the framework's indexed collections (WelmeLio.Core); called members only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelmeLio.Core.Collections.IDCollection
{
    /// <summary>
    /// A fixed snapshot of items in order, each found by its 64-bit ID.
    /// </summary>
    public class IDIndexStatic64<T> : IEnumerable<T>
    {
        private readonly T[] _items;
        private readonly Dictionary<ulong, int> _positions;

        public IDIndexStatic64(IEnumerable<T> items, Func<T, ulong> getID)
        {
            _items = new List<T>(items).ToArray();
            _positions = new Dictionary<ulong, int>(_items.Length);
            for (int index = 0; index < _items.Length; index++)
            {
                _positions[getID(_items[index])] = index;
            }
        }

        public int Count => _items.Length;

        public T this[int index] => _items[index];

        /// <summary>The position of the item with the ID, -1 when it is not in the snapshot.</summary>
        public int IndexOfID(ulong id)
        {
            return _positions.TryGetValue(id, out int position) ? position : -1;
        }

        public bool ContainsID(ulong id)
        {
            return _positions.ContainsKey(id);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)_items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
