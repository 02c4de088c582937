// Replacement for the framework's keyed list item contract (WelmeLio.Core.Collections.List.Record.Interface); called members only.
namespace WelmeLio.Core.Collections.List.Record.Interface
{
    /// <summary>An item of a record list, known by its key.</summary>
    public interface IListItem<TKey>
    {
        TKey ID { get; }
    }
}
