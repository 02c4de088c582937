// Replacement for the framework's recent-file entry (WelmeLio.Core.WPFGUI); called members only.
using System.IO;

namespace WelmeLio.Core.WPFGUI.Common
{
    /// <summary>A file (or folder) in a recent or pinned list: its path and the name lists show.</summary>
    public class MRUEntry
    {
        public MRUEntry(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        /// <summary>The file's name without its folder (the whole path for a folder or root).</summary>
        public string DisplayName
        {
            get
            {
                var name = Path.GetFileName((FileName ?? string.Empty).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                return string.IsNullOrEmpty(name) ? FileName : name;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
