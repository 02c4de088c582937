// Replacement for the framework's path checks (WelmeLio.Core.IO.Common); called members only.
using System;
using System.IO;

namespace WelmeLio.Core.IO.Common
{
    public static class FilePathCheck
    {
        /// <summary>
        /// The directory to start a file dialog in: the given path's directory (the path itself when
        /// it names a directory) if it exists, else the fallback.
        /// </summary>
        public static string ValidDirectory(string path, string fallback)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return fallback;
            }
            try
            {
                if (Directory.Exists(path))
                {
                    return path;
                }
                string directory = Path.GetDirectoryName(path);
                return !String.IsNullOrEmpty(directory) && Directory.Exists(directory) ? directory : fallback;
            }
            catch (ArgumentException)
            {
                return fallback;
            }
        }
    }
}
