using System;

namespace DataStream.WPFGUI.WindowView.Options.Interface
{
    /// <summary>
    /// A set of option values read from a setting store, changed in a cache and written back on
    /// save.
    /// </summary>
    public interface IOptionCache
    {
        /// <summary>
        /// Number of changes not saved yet.
        /// </summary>
        int ChangeCount { get; }

        T GetValue<T>( string strPath, T objDefault );

        T GetValue<T>( string strPath, Func<T> funcDefault );

        /// <summary>
        /// Sets a value in the cache; returns true when it changed.
        /// </summary>
        bool SetValue<T>( string strPath, T tValue );

        /// <summary>
        /// Reads a value from the store, past the cache.
        /// </summary>
        T GetValueDirect<T>( string strPath, T objDefault );

        void Save();

        void Clear();
    }
}
