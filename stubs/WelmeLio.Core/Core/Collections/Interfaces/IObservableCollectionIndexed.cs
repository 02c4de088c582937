// Replacement for the framework's observable indexed collection interface (WelmeLio.Core.Collections.Interfaces); called members only.
using System.Collections.Generic;
using WelmeLio.Core.Collections.Events;

namespace WelmeLio.Core.Collections.Interfaces
{
    public delegate void CollectionChangeEventIndexedDelegate<T>(IObservableCollectionIndexed<T> sender, CollectionChangeEventIndexedEventArgs<T> args);

    /// <summary>
    /// An indexed list that tells its listeners of each finished change.
    /// </summary>
    public interface IObservableCollectionIndexed<T> : IReadOnlyList<T>
    {
        event CollectionChangeEventIndexedDelegate<T> CollectionChanged;
    }
}
