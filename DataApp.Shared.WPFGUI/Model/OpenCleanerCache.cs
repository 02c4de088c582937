using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.WPFGUI.Model
{
    /// <summary>
    /// The cleaners open in the application, each loaded once and shared by the pages and jobs
    /// that hold a handle on it.
    /// </summary>
    public class OpenCleanerCache
    {
        internal const string EMBEDDED_PREFIX = "embedded:";
        private const string NEW_PREFIX = "new:";

        private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Opens the cleaner of a file; the factory loads it only when no one holds it yet.
        /// </summary>
        public OpenCleanerHandle Open(string fileName, Func<DataCleanRules> factory)
        {
            // No file yet, or a missing one, opens no cleaner: the handle holds none.
            if (!File.Exists(fileName)) return new OpenCleanerHandle(this, null);

            return Open(Path.GetFullPath(fileName), false, factory);
        }

        /// <summary>
        /// Opens the cleaner embedded in a job under the key of its reference; the factory makes
        /// the working copy only when no one holds it yet.
        /// </summary>
        public OpenCleanerHandle OpenEmbedded(string referenceKey, Func<DataCleanRules> factory)
        {
            return Open(EMBEDDED_PREFIX + referenceKey, true, factory);
        }

        /// <summary>
        /// Holds a cleaner made in the application, such as a new one or one just saved under a
        /// new name; a cleaner already held under the same file is replaced by it.
        /// </summary>
        public OpenCleanerHandle Wrap(DataCleanRules dataCleaner)
        {
            string key = string.IsNullOrEmpty(dataCleaner.FileName) ? NEW_PREFIX + Guid.NewGuid().ToString("N") : Path.GetFullPath(dataCleaner.FileName);

            if (_entries.TryGetValue(key, out Entry entry))
            {
                entry.DataCleaner = dataCleaner;
                return AddHold(entry);
            }

            entry = new Entry(key, false, dataCleaner);
            _entries.Add(key, entry);
            return AddHold(entry);
        }

        /// <summary>
        /// Reloads a held file cleaner, dropping edits that were not saved.
        /// </summary>
        public void RefreshExternal(string fileName, Func<string, DataCleanRules> factory)
        {
            if (string.IsNullOrEmpty(fileName)) return;

            if (_entries.TryGetValue(Path.GetFullPath(fileName), out Entry entry) && File.Exists(fileName))
            {
                entry.DataCleaner = factory(fileName);
            }
        }

        /// <summary>
        /// Makes a new working copy of a held embedded cleaner, after the job's copy has changed.
        /// </summary>
        public void RefreshEmbedded(string referenceKey, Func<DataCleanRules> factory)
        {
            if (_entries.TryGetValue(EMBEDDED_PREFIX + referenceKey, out Entry entry))
            {
                entry.DataCleaner = factory();
            }
        }

        /// <summary>
        /// The held embedded cleaner of a reference, or null when no one holds it.
        /// </summary>
        public DataCleanRules FindEmbedded(string referenceKey)
        {
            return _entries.TryGetValue(EMBEDDED_PREFIX + referenceKey, out Entry entry) ? entry.DataCleaner : null;
        }

        /// <summary>
        /// Whether the handle holds the embedded cleaner of the reference key, or the file.
        /// </summary>
        public static bool Matches(OpenCleanerHandle handle, string referenceKey, string fileName)
        {
            if (handle?.Key == null) return false;

            if (handle.IsEmbedded) return referenceKey != null && string.Equals(handle.Key, EMBEDDED_PREFIX + referenceKey, StringComparison.OrdinalIgnoreCase);

            return !string.IsNullOrEmpty(fileName) && string.Equals(handle.Key, Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The number of cleaners held.
        /// </summary>
        public int Count => _entries.Count;

        public IEnumerable<DataCleanRules> Cleaners => _entries.Values.Select(entry => entry.DataCleaner);

        internal OpenCleanerHandle AddHold(Entry entry)
        {
            if (entry == null) return null;

            entry.Holds++;
            return new OpenCleanerHandle(this, entry);
        }

        internal void ReleaseHold(Entry entry)
        {
            if (entry == null) return;

            entry.Holds--;
            if (entry.Holds <= 0 && _entries.TryGetValue(entry.Key, out Entry current) && ReferenceEquals(current, entry))
            {
                _entries.Remove(entry.Key);
            }
        }

        private OpenCleanerHandle Open(string key, bool isEmbedded, Func<DataCleanRules> factory)
        {
            if (!_entries.TryGetValue(key, out Entry entry))
            {
                entry = new Entry(key, isEmbedded, factory());
                _entries.Add(key, entry);
            }

            return AddHold(entry);
        }

        internal class Entry
        {
            public Entry(string key, bool isEmbedded, DataCleanRules dataCleaner)
            {
                Key = key;
                IsEmbedded = isEmbedded;
                DataCleaner = dataCleaner;
            }

            public string Key { get; }

            public bool IsEmbedded { get; }

            public DataCleanRules DataCleaner { get; set; }

            public int Holds { get; set; }
        }
    }
}
