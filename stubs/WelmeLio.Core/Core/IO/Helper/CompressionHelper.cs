// Replacement for the framework's compressed-file name helper (WelmeLio.Core.IO.Helper); called members only.
using System;
using System.IO;

namespace WelmeLio.Core.IO.Helper
{
    public static class CompressionHelper
    {
        /// <summary>True when the name (or bare extension) ends in a gzip extension: .gz or .gzip.</summary>
        public static bool IsCompressedFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            string extension = fileName.StartsWith(".", StringComparison.Ordinal) ? fileName : Path.GetExtension(fileName);
            return string.Equals(extension, ".gz", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".gzip", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The name without its trailing gzip extensions, e.g. "data.csv.gz" gives "data.csv".</summary>
        public static string RemoveCompressedExtension(string fileName)
        {
            while (!string.IsNullOrEmpty(fileName) && IsCompressedFileName(Path.GetExtension(fileName)))
            {
                fileName = fileName.Substring(0, fileName.Length - Path.GetExtension(fileName).Length);
            }
            return fileName;
        }
    }
}
