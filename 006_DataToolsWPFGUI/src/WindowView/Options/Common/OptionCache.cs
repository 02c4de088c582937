/*
 * Keeps an in-memory, case-insensitive cache of option values over a backing store that derived
 * classes supply through FetchValue and StoreValue. Reads consult the cache first and fill it from
 * the store on a miss. Writes only change the cache and bump ChangeCount, and nothing reaches the
 * store until Save writes every cached entry and resets the count. Clear discards cached values,
 * including unsaved writes.
 */
using System;
using System.Collections.Generic;
using DataTools.WPFGUI.WindowView.Options.Interface;

namespace DataTools.WPFGUI.WindowView.Options.Common
{
    public abstract class OptionCache : IOptionCache
    {
        #region Fields

        /// <summary>
        /// InvariantCultureIgnoreCase makes "Proxy/Port" and "proxy/port" the same entry.
        /// </summary>
        private readonly Dictionary<String, Object> _dictionaryCache = new Dictionary<String, Object>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Counts SetValue calls that changed a value since the last Save or Clear.
        /// </summary>
        private Int32 _intChangeCount;

        #endregion

        #region Constructor

        protected OptionCache()
        {
        }

        #endregion

        #region IOptionCache Interface

        public Int32 ChangeCount
        {
            get
            {
                return (_intChangeCount);
            }
        }

        public T GetValue<T>(String strPath, T objDefault)
        {
            // A cached entry is used only if it is a T; a null entry or one of another type falls
            // through to a fresh fetch.
            if (_dictionaryCache.TryGetValue(strPath, out var objValue) && objValue is T tRet)
            {
                return (tRet);
            }

            objValue = FetchValue(strPath, objDefault);

            if(objValue is T tFetched)
            {
                _dictionaryCache[strPath] = objValue;
                return (tFetched);
            }

            // When the fetched value is not a T, for instance null, the default is cached and
            // returned instead.
            _dictionaryCache[strPath] = objDefault;
            return (objDefault);
        }

        public T GetValue<T>(String strPath, Func<T> funcDefault)
        {
            if (_dictionaryCache.TryGetValue(strPath, out var objValue) && objValue is T tRet)
            {
                return (tRet);
            }

            objValue = FetchValue(strPath, funcDefault);

            if (objValue is T tFetched)
            {
                _dictionaryCache[strPath] = objValue;
                return (tFetched);
            }

            // The default function runs only when neither cache nor store yields a T, and its
            // result is cached like a fetched value.
            objValue = funcDefault();
            _dictionaryCache[strPath] = objValue;
            return ((T)objValue);
        }
        public Boolean SetValue<T>(String strPath, T tValue)
        {
            if (_dictionaryCache.TryGetValue(strPath, out var tPrevious))
            {
                // Compared with object.Equals, so setting the value already cached returns false
                // and leaves ChangeCount alone; a key not yet cached always counts as a change.
                if(Equals(tPrevious, tValue))
                { 
                    return (false);
                }
            }

            _dictionaryCache[strPath] = tValue;
            _intChangeCount++;

            return (true);
        }

        public T GetValueDirect<T>(String strPath, T objDefault)
        {
            // Reads the store directly, bypassing the cache, so unsaved SetValue changes are not
            // seen and nothing is cached.
            var objValue = FetchValue(strPath, objDefault);

            if (objValue is T tFetched)
            {
                return (tFetched);
            }

            return (objDefault);
        }

        public void Save()
        {
            // Every cached entry is written, including values that were only read; StoreValue's
            // result is not checked.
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

        #endregion
        #region Abstract

        protected abstract T FetchValue<T>(String strPath, T objDefault);
        protected abstract T FetchValue<T>(String strPath, Func<T> funcDefault);

        protected abstract Boolean StoreValue<T>(String strPath, T objValue);

        #endregion
    }
}
