// Replacement for the framework's shell file operations (WelmeLio.Windows.API.Wrapper); called members only.
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace WelmeLio.Windows.API.Wrapper
{
    public static class ShellFileOperation
    {
        /// <summary>
        /// Moves the files and folders to the recycle bin (on systems without one they are deleted);
        /// false when any of them could not be removed.
        /// </summary>
        public static bool SendToRecycleBin(IEnumerable<string> paths)
        {
            bool success = true;
            foreach (string path in paths)
            {
                try
                {
                    if (Directory.Exists(path))
                    {
                        if (System.OperatingSystem.IsWindows())
                            FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        else
                            Directory.Delete(path, true);
                    }
                    else if (File.Exists(path))
                    {
                        if (System.OperatingSystem.IsWindows())
                            FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        else
                            File.Delete(path);
                    }
                }
                catch (IOException)
                {
                    success = false;
                }
                catch (System.UnauthorizedAccessException)
                {
                    success = false;
                }
            }
            return success;
        }
    }
}
