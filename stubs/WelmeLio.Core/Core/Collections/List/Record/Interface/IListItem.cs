// Replacement for the framework's keyed list item contract (WelmeLio.Core.Collections.List.Record.Interface); called members only.
using WelmeLio.Core.Collections.Interfaces;

namespace WelmeLio.Core.Collections.List.Record.Interface
{
    /// <summary>An item of a record list, known by its key (the key of an identifiable item).</summary>
    public interface IListItem<TKey> : IIdenifiable<TKey>
    {
    }
}
