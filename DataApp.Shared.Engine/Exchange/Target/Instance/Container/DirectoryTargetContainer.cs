/*
 * Stores each output item as a file. The file goes in the given location, or in DirectoryPath when
 * the location is null or empty. CreateStream overwrites an existing file and Delete removes one.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    /// <summary>Items are files in DirectoryPath (made when CreateDirectory is set).</summary>
    public class DirectoryTargetContainer : ITargetStreamContainer
    {
        public Guid? ContainerID { get; set; }

        public String DirectoryPath { get; set; }

        public Boolean CreateDirectory { get; set; } = true;

        public Stream CreateStream(String location, String name)
        {
            // CreateStream and Delete use the same empty-location fallback, so an item made here
            // is found again by Delete.
            String directory = String.IsNullOrEmpty(location) ? DirectoryPath : location;
            if (CreateDirectory)
            {
                Directory.CreateDirectory(directory);
            }
            // FileMode.Create truncates a file that already exists, and FileShare.Read lets other
            // readers open it while it is being written.
            return new FileStream(Path.Combine(directory, name), FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        public void Delete(String location, String name)
        {
            File.Delete(Path.Combine(String.IsNullOrEmpty(location) ? DirectoryPath : location, name));
        }
    }
}
