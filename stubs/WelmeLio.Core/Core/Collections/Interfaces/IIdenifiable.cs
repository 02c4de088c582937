// Replacement for the framework's identity contract (WelmeLio.Core.Collections.Interfaces); called members only.
namespace WelmeLio.Core.Collections.Interfaces
{
    /// <summary>An object known by a unique identifier.</summary>
    public interface IIdenifiable<TKey>
    {
        TKey ID { get; }
    }
}
