using System.IO;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// Where the bytes of a table live: a file or a memory buffer.
    /// </summary>
    public interface IContainer
    {
        string Name { get; }

        Stream OpenRead();

        Stream OpenWrite();
    }
}
