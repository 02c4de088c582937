using System;

namespace DataEdit.WPFGUI.ViewWindow.Options.Interface
{
    /// <summary>
    /// Interface for a source of settings.
    /// </summary>
    public interface IOptionCache
    {
        /// <summary>
        /// Retrieve the change count.
        /// </summary>
        int ChangeCount { get; }

        /// <summary>
        /// Read the a value from the config store.
        /// </summary>
        /// <typeparam name="T">The Setting type to read</typeparam>
        /// <param name="strPath">The setting path to use.</param>
        /// <param name="objDefault">The default value to return if the setting is not available.</param>
        /// <returns>The requested value.</returns>
        T GetValue<T>(string strPath, T objDefault);

        /// <summary>
        /// Read the a value from the config store.
        /// </summary>
        /// <typeparam name="T">The Setting type to read</typeparam>
        /// <param name="strPath">The setting path to use.</param>
        /// <param name="funcDefault">The Function call to retrieve the default value to return if the setting is not available.</param>
        /// <returns>The requested value.</returns>
        T GetValue<T>(string strPath, Func<T> funcDefault);

        /// <summary>
        /// Save a value to the config store.
        /// </summary>
        /// <typeparam name="T">The Setting type to save</typeparam>
        /// <param name="strPath">The setting path to use.</param>
        /// <param name="tValue">The value to save.</param>
        /// <returns>If the value was changed.</returns>
        bool SetValue<T>(string strPath, T tValue);

        /// <summary>
        /// Read the a value from the config store without cache.
        /// </summary>
        /// <typeparam name="T">The Setting type to read</typeparam>
        /// <param name="strPath">The setting path to use.</param>
        /// <param name="objDefault">The default value to return if the setting is not available.</param>
        /// <returns>The requested value.</returns>
        T GetValueDirect<T>(string strPath, T objDefault);

        /// <summary>
        /// Save the configuration
        /// </summary>
        void Save();

        /// <summary>
        /// Clear the cache.
        /// </summary>
        void Clear();
    }
}
