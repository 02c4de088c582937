// Replacement for the framework's indexed collections (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;

namespace WelmeLio.Core.Collections.IDCollection
{
    /// <summary>
    /// A fixed snapshot of items in order.
    /// </summary>
    public class IDIndexStatic64<T> : IEnumerable<T>
    {
        private readonly T[] _items;

        public IDIndexStatic64(IEnumerable<T> items)
        {
            _items = new List<T>(items).ToArray();
        }

        public int Count => _items.Length;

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
