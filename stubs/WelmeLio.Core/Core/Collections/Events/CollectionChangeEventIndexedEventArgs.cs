// Replacement for the framework's collection event arguments (WelmeLio.Core.Collections.Events); called members only.
using System;

namespace WelmeLio.Core.Collections.Events
{
    /// <summary>
    /// What changed in an observable indexed collection: the kind, the index (-1 for a clear) and,
    /// for a move, the index the item moved to.
    /// </summary>
    public class CollectionChangeEventIndexedEventArgs<T> : EventArgs
    {
        public CollectionChangeEventIndexedEventArgs(CollectionChangeAction changeAction, int index, int otherIndex = -1)
        {
            ChangeAction = changeAction;
            Index = index;
            OtherIndex = otherIndex;
        }

        public CollectionChangeAction ChangeAction { get; }

        public int Index { get; }

        public int OtherIndex { get; }
    }
}
