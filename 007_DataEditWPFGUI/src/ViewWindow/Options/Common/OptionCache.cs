/*
 * Caches option values by path in memory and reads the backing store through the abstract
 * FetchValue methods only on a cache miss or a type mismatch. Save writes every cached entry back
 * through StoreValue. Subclasses supply the store, and paths compare without regard to case.
 * ChangeCount counts the SetValue calls that changed a value since the last Save or Clear.
 */
using System;
using System.Collections.Generic;
using DataEdit.WPFGUI.ViewWindow.Options.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Options.Common
{
    public abstract class OptionCache : IOptionCache
    {
        /// <summary>
        /// Keys ignore case, so "Defaults/Encoding" and "defaults/encoding" share one entry.
        /// </summary>
        private readonly Dictionary<string, object> _dictionaryCache = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        private int _intChangeCount;

        protected OptionCache()
        {
            
        }

        #region Implementation of IOptionCache

        public int ChangeCount
        {
            get { return _intChangeCount; }
        }

        /// <summary>
        /// A cached value of another type is ignored and replaced. For example, if the path holds
        /// int 5 and GetValue&lt;string&gt; is called, the store is fetched again and the entry is
        /// overwritten with the fetched string or the default. Reading fills the cache without
        /// raising ChangeCount.
        /// </summary>
        public T GetValue<T>(string strPath, T objDefault)
        {
            object objValue;
            if (_dictionaryCache.TryGetValue(strPath, out objValue))
            {
                if (objValue is T)
                {
                    return (T) objValue;
                }
            }
            objValue = FetchValue(strPath, objDefault);
            if (objValue is T)
            {
                _dictionaryCache[strPath] = objValue;
                return (T) objValue;
            }
            _dictionaryCache[strPath] = objDefault;
            return objDefault;
        }

        public T GetValue<T>(string strPath, Func<T> funcDefault)
        {
            object objValue;
            if (_dictionaryCache.TryGetValue(strPath, out objValue))
            {
                if (objValue is T)
                {
                    return (T)objValue;
                }
            }
            objValue = FetchValue(strPath, funcDefault);
            if (objValue is T)
            {
                _dictionaryCache[strPath] = objValue;
                return (T)objValue;
            }
            var tDef = funcDefault();
            // The one value the default factory gives is both cached and returned, so edits to the
            // returned object are saved.
            _dictionaryCache[strPath] = tDef;
            return tDef;
        }

        /// <summary>
        /// Returns false and counts nothing when the cached value equals tValue. A path not yet
        /// cached always counts as a change, even if the store already holds that value.
        /// </summary>
        public bool SetValue<T>(string strPath, T tValue)
        {
            object objValue;
            if (_dictionaryCache.TryGetValue(strPath, out objValue))
            {
                if (Equals(objValue, tValue))
                {
                    return false;
                }
            }
            _dictionaryCache[strPath] = tValue;
            _intChangeCount++;
            return true;
        }

        /// <summary>
        /// Reads straight from the store, neither using nor filling the cache.
        /// </summary>
        public T GetValueDirect<T>(string strPath, T objDefault)
        {
            object objValue = FetchValue(strPath, objDefault);
            if (objValue is T)
            {
                return (T)objValue;
            }
            return objDefault;
        }

        /// <summary>
        /// Writes every cached entry, including entries that were only read, and ignores each
        /// StoreValue result.
        /// </summary>
        public void Save()
        {
            foreach (var kvp in _dictionaryCache)
            {
                StoreValue(kvp.Key, kvp.Value);
            }
            _intChangeCount = 0;
        }

        public void Clear()
        {
            _dictionaryCache.Clear();
            _intChangeCount = 0;
        }

        protected abstract T FetchValue<T>(string strPath, T objDefault);
        protected abstract T FetchValue<T>(string strPath, Func<T> funcDefault);
        protected abstract bool StoreValue<T>(string strPath, T objValue);

        #endregion
    }
}
