using System.IO;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>A container whose items are read as streams of bytes (files, blobs, web resources).</summary>
    public interface ISourceStreamContainer : ISourceContainerDescriptor
    {
        Stream OpenStream(ISourceDescriptor descriptor);
    }
}
