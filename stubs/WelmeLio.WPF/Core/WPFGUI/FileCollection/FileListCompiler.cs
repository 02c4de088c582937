// Replacement for the framework's file-dialog filter builder (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.WPFGUI.FileCollection
{
    /// <summary>
    /// Collects named groups of file extensions and makes a file-dialog filter from them
    /// ("Comma Separated|*.csv|All Files|*.*"). A group marked as combined gathers the extensions
    /// of several others (e.g. "All Data Files").
    /// </summary>
    public class FileListCompiler
    {
        /// <summary>One named group of extensions.</summary>
        public class FileGroup
        {
            private readonly List<string> _extensions = new List<string>();

            public FileGroup(string name, bool combined)
            {
                Name = name;
                Combined = combined;
            }

            public string Name { get; }

            public bool Combined { get; }

            public IReadOnlyList<string> Extensions => _extensions;

            /// <summary>Adds the extension (without dot) once; returns the group.</summary>
            public FileGroup Add(string extension)
            {
                var clean = (extension ?? string.Empty).TrimStart('*').TrimStart('.');
                if (clean.Length > 0 && !_extensions.Contains(clean, StringComparer.OrdinalIgnoreCase))
                {
                    _extensions.Add(clean);
                }
                return this;
            }
        }

        private readonly List<FileGroup> _groups = new List<FileGroup>();

        /// <summary>The group of that name (made when missing).</summary>
        public FileGroup Add(string name, bool combined)
        {
            var group = _groups.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.CurrentCultureIgnoreCase));
            if (group == null)
            {
                group = new FileGroup(name, combined);
                _groups.Add(group);
            }
            return group;
        }

        /// <summary>Moves the named group to the top of the list.</summary>
        public void MoveTop(string name)
        {
            var group = _groups.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.CurrentCultureIgnoreCase));
            if (group != null)
            {
                _groups.Remove(group);
                _groups.Insert(0, group);
            }
        }

        /// <summary>Every extension of every group, once each.</summary>
        public IEnumerable<string> ListEntensions()
        {
            return _groups.SelectMany(g => g.Extensions).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The open-dialog filter: the groups (without the combined ones unless includeCombined),
        /// then "All Files" when includeAllFiles.
        /// </summary>
        public string MakeOpenFilter(bool includeCombined, bool includeAllFiles)
        {
            var parts = _groups
                .Where(g => g.Extensions.Count > 0 && (includeCombined || !g.Combined))
                .Select(g => g.Name + "|" + string.Join(";", g.Extensions.Select(e => "*." + e)))
                .ToList();
            if (includeAllFiles)
            {
                parts.Add("All Files|*.*");
            }
            return string.Join("|", parts);
        }
    }
}
