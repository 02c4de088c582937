// Replacement for the framework's identity contract (WelmeLio.Core.Collections.Interfaces); called members only.
using WelmeLio.Core.Collections.List.Record.Interface;

namespace WelmeLio.Core.Collections.Interfaces
{
    /// <summary>An object known by a unique identifier: the ID of a list item (one ID where a type is both).</summary>
    public interface IIdenifiable<TKey> : IListItem<TKey>
    {
    }
}
