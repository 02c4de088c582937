// Replacement for the framework's collection event kinds (WelmeLio.Core.Collections.Events); the names its callers use.
namespace WelmeLio.Core.Collections.Events
{
    /// <summary>
    /// The kind of change an observable indexed collection reports to its CollectionChanged
    /// listeners, once the change is done.
    /// </summary>
    public enum CollectionChangeAction
    {
        AddItem,
        RemoveItem,
        SetItem,
        MoveItem,
        ClearCollection
    }
}
