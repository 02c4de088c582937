using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container
{
    /// <summary>Items are files; a descriptor's Location is their directory.</summary>
    public class DirectorySourceContainer : ISourceStreamContainer
    {
        public Guid? ContainerID { get; set; }

        public String Location { get; set; }

        public Stream OpenStream(ISourceDescriptor descriptor)
        {
            return new FileStream(Path.Combine(descriptor.Location ?? Location ?? String.Empty, descriptor.Name), FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
