// Replacement for the framework's directory walker (WelmeLio.Core.IO); called members only.
using System;
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Core.IO.Bulk
{
    /// <summary>Lists the files or directories of a directory whose names match a filter.</summary>
    public class DirectoryIterator
    {
        public enum FileType
        {
            File,
            Directory
        }

        /// <summary>One entry found: its full path.</summary>
        public class Iteration
        {
            public String Name { get; set; }

            public FileType Type { get; set; }
        }

        /// <summary>The entries in name order; a null or empty filter matches every name.</summary>
        public IEnumerable<Iteration> Execute(String directory, FileType fileType, String filter, Boolean includeSubDirectories)
        {
            SearchOption option = includeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            String pattern = String.IsNullOrWhiteSpace(filter) ? "*" : filter;
            IEnumerable<String> names = fileType == FileType.File
                ? Directory.EnumerateFiles(directory, pattern, option)
                : Directory.EnumerateDirectories(directory, pattern, option);
            List<Iteration> entries = new List<Iteration>();
            foreach (String name in names)
            {
                entries.Add(new Iteration { Name = name, Type = fileType });
            }
            entries.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return entries;
        }
    }
}
