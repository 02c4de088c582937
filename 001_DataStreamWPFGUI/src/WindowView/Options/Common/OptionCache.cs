using DataStream.WPFGUI.WindowView.Options.Interface;
using System;
using System.Collections.Generic;

namespace DataStream.WPFGUI.WindowView.Options.Common
{
    /// <summary>
    /// Base class for an option source
    /// </summary>
    public abstract class OptionCache : IOptionCache
    {
        /// <summary>
        /// Keys compare without regard to case, so "Proxy/Port" and "proxy/port" are one entry.
        /// </summary>
        private readonly Dictionary<string, object> _dictionaryCache = new Dictionary<string, object>( StringComparer.InvariantCultureIgnoreCase );

        private int _intChangeCount;

        /// <summary>
        /// Implementation specific check for external value
        /// </summary>
        protected abstract T FetchValue<T>( string strPath, T objDefault );
        /// <summary>
        /// Implementation specific check for external value
        /// </summary>
        protected abstract T FetchValue<T>( string strPath, Func<T> funcDefault );

        /// <summary>
        /// Implementation specific storage of value
        /// </summary>
        protected abstract bool StoreValue<T>( string strPath, T objValue );

        /// <summary>
        /// Number of differences between cache and external set of values.
        /// </summary>
        public int ChangeCount
        {
            get
            {
                return _intChangeCount;
            }
        }

        /// <summary>
        /// Get a value falling back on internal cache and externally set
        /// </summary>
        public T GetValue<T>( string strPath, T objDefault )
        {
            // check internal cache
            object value;
            // A cached entry of a different type is ignored and replaced by the fetched or default
            // value.
            if( _dictionaryCache.TryGetValue(strPath, out value) && value is T )
            {
                return (T)value;
            }

            // check destination for setting
            value = FetchValue( strPath, objDefault );


            if( value is T )
            {
                 // Fetched values are cached as well, so Save writes back every value that was
                 // read, not only those that were changed.
                 _dictionaryCache[strPath] = value;
                return (T)value;
            }

            _dictionaryCache[strPath] = objDefault;
            return objDefault;
        }

        /// <summary>
        /// Get a value falling back on internal cache and externally set
        /// </summary>
        public T GetValue<T>( string strPath, Func<T> funcDefault )
        {
            // check internal cache
            object value;
            if( _dictionaryCache.TryGetValue(strPath, out value) && value is T )
            {
                return (T)value;
            }

            // check destination for setting
            value = FetchValue( strPath, funcDefault );

            if( value is T )
            {
                _dictionaryCache[strPath] = value;
                return (T)value;
            }

            value = funcDefault.Invoke();
            _dictionaryCache[strPath] = value;
            return (T)value;
        }

        /// <summary>
        /// Set a value to be stored in the internal cache
        /// </summary>
        public bool SetValue<T>( string strPath, T tValue )
        {
            object value;
            // Only an equal value already in the cache counts as unchanged. A first set of a key
            // never read always counts as a change.
            if( _dictionaryCache.TryGetValue(strPath, out value) && object.Equals( value, tValue ) )
            {
                return false;
            }

            _dictionaryCache[strPath] = tValue;
            // Counts changing calls, not distinct keys; setting one key twice to new values adds
            // two.
            _intChangeCount++;
            return true;

        }

        /// <summary>
        /// Get a value without internal cache storage
        /// </summary>
        public T GetValueDirect<T>( string strPath, T objDefault )
        {
            // check destination for setting
            object value = FetchValue( strPath, objDefault );

            if( value is T )
            {
                return (T)value;
            }
            return objDefault;
        }

        /// <summary>
        /// Apply the internally cached settings.
        /// </summary>
        public void Save()
        {
            // Every cached entry is written, read-only ones included, and StoreValue results are
            // not checked.
            foreach (KeyValuePair<string, object> kvp in _dictionaryCache)
            {
                StoreValue(kvp.Key, kvp.Value);
            }
            _intChangeCount = 0;
        }

        /// <summary>
        /// Clear the cache without applying the stored settings
        /// </summary>
        public void Clear()
        {
            // Pending edits are discarded, and the next reads fetch from the store again.
            _dictionaryCache.Clear();
            _intChangeCount = 0;
        }
    }
}
