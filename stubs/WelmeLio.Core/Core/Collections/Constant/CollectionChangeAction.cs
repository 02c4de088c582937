// Replacement for the framework's collection change kinds (WelmeLio.Core.Collections.Constant); the names its callers use.
namespace WelmeLio.Core.Collections.Constant
{
    /// <summary>
    /// What happened to an indexed collection. SyncableIndexed raises Add after an item is added or
    /// inserted, Remove before an item leaves and RemoveAt after it left, Replace after an item is set,
    /// Move after an item moved and Clear before the items are cleared.
    /// </summary>
    public enum CollectionChangeAction
    {
        Add,
        Insert,
        Remove,
        RemoveAt,
        RemoveAll,
        Update,
        Replace,
        Move,
        Swap,
        Clear,
        Reset,
        ResetAll,
        Copy,
        SetItems,
        Load
    }
}
