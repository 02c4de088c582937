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
            List<Iteration> entries = new List<Iteration>();
            if (fileType != FileType.Directory)
            {
                foreach (String file in Directory.EnumerateFiles(directory, pattern, option))
                {
                    entries.Add(new Iteration { Name = file, Type = FileType.File });
                }
            }
            if (fileType != FileType.File)
            {
                foreach (String folder in Directory.EnumerateDirectories(directory, pattern, option))
                {
                    entries.Add(new Iteration { Name = folder, Type = FileType.Directory });
                }
            }
            entries.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return entries;
        }
    }
}
