using System;
using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.WPFGUI.Model
{
    /// <summary>
    /// A counted hold on a cleaner in the open cleaner cache; every page or job that uses the
    /// cleaner holds one, and the cache drops the cleaner when the last hold is disposed.
    /// </summary>
    public class OpenCleanerHandle : IDisposable
    {
        private OpenCleanerCache _cache;
        private OpenCleanerCache.Entry _entry;

        internal OpenCleanerHandle(OpenCleanerCache cache, OpenCleanerCache.Entry entry)
        {
            _cache = cache;
            _entry = entry;
        }

        /// <summary>
        /// The cleaner held; the same instance for every handle on the same key.
        /// </summary>
        public DataCleanRules DataCleaner => _entry?.DataCleaner;

        /// <summary>
        /// The key the cleaner is cached under: its full file name, or the key of the job's
        /// embedded copy.
        /// </summary>
        public string Key => _entry?.Key;

        /// <summary>
        /// Whether the cleaner is a copy embedded in a job rather than a file of its own.
        /// </summary>
        public bool IsEmbedded => _entry?.IsEmbedded ?? false;

        /// <summary>
        /// The ID of the job's cleaner reference that an embedded copy is held for, or null.
        /// </summary>
        public Guid? ReferenceID => IsEmbedded && Guid.TryParse(Key.Substring(OpenCleanerCache.EMBEDDED_PREFIX.Length), out Guid referenceID) ? referenceID : null;

        /// <summary>
        /// A further hold on the same cleaner.
        /// </summary>
        public OpenCleanerHandle Clone()
        {
            return _cache?.AddHold(_entry);
        }

        public void Dispose()
        {
            if (_cache != null)
            {
                _cache.ReleaseHold(_entry);
                _cache = null;
                _entry = null;
            }
        }
    }
}
