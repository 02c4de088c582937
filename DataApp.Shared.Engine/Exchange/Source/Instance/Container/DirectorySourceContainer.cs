/*
 * Reads items as files from a directory, and files ending in .gz or .gzip are decompressed on the
 * fly.
 */
using System;
using System.IO;
using System.IO.Compression;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container
{
    /// <summary>
    /// Items are files; a descriptor's Location is their directory. A file named .gz or .gzip is
    /// read decompressed.
    /// </summary>
    public class DirectorySourceContainer : ISourceStreamContainer
    {
        public Guid? ContainerID { get; set; }

        public String Location { get; set; }

        public Stream OpenStream(ISourceDescriptor descriptor)
        {
            // The descriptor's Location wins, then the container's. If both are null the path is
            // relative to the working directory. FileShare.Read lets other readers open the file
            // at the same time.
            Stream stream = new FileStream(Path.Combine(descriptor.Location ?? Location ?? String.Empty, descriptor.Name), FileMode.Open, FileAccess.Read, FileShare.Read);
            String extension = Path.GetExtension(descriptor.Name);
            // The extension test looks only at the name and ignores case, so "data.CSV.GZ" is
            // decompressed. GZipStream owns the file stream and disposes it with itself.
            if (String.Equals(extension, ".gz", StringComparison.OrdinalIgnoreCase) || String.Equals(extension, ".gzip", StringComparison.OrdinalIgnoreCase))
            {
                return new GZipStream(stream, CompressionMode.Decompress);
            }
            return stream;
        }
    }
}
