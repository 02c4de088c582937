// Replacement for the framework's recent-file list (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using WelmeLio.Core.WPFGUI.Common;

namespace WelmeLio.Core.WPFGUI.FileCollection
{
    /// <summary>
    /// The most recently used files, newest first. AddEntry moves a file that is already listed to
    /// the top (paths compare without case) and drops the oldest beyond SizeLimit (0: no limit).
    /// </summary>
    public class MRUFileCollection : ObservableCollection<MRUEntry>
    {
        private int _sizeLimit;

        public MRUFileCollection()
        {
        }

        public MRUFileCollection(int sizeLimit)
        {
            _sizeLimit = sizeLimit;
        }

        public int SizeLimit
        {
            get => _sizeLimit;
            set
            {
                _sizeLimit = value;
                Trim();
            }
        }

        public void AddEntry(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            var existing = this.FirstOrDefault(entry => string.Equals(entry.FileName, fileName, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                Move(IndexOf(existing), 0);
                return;
            }

            Insert(0, new MRUEntry(fileName));
            Trim();
        }

        /// <summary>Adds an entry taken from another list (by its file name).</summary>
        public void AddEntry(MRUEntry entry)
        {
            AddEntry(entry?.FileName);
        }

        private void Trim()
        {
            while (_sizeLimit > 0 && Count > _sizeLimit)
            {
                RemoveAt(Count - 1);
            }
        }
    }
}
