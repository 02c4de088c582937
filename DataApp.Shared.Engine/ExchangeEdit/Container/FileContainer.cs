/*
 * Opens a named file either for reading, shared read-write so other writers may keep it open, or
 * for writing, which creates or truncates it while still letting others read.
 */
using System.IO;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Container
{
    /// <summary>
    /// A table stored in a file.
    /// </summary>
    public class FileContainer : IContainer
    {
        public FileContainer(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public string Name => FileName;

        public Stream OpenRead()
        {
            return new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public Stream OpenWrite()
        {
            return new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
        }
    }
}
