/*
 * Adapts a Setting tree to the OptionCache base: values are fetched from the root settings object
 * and written back to it on Save, while FontInfo values go through dedicated read and write
 * delegates instead of the generic GetValue and SetValue. The type-keyed maps are filled once in
 * the constructor; the factory overload of FetchValue and StoreValue check them before falling
 * back on the root's generic calls.
 */
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using System;
using System.Collections.Generic;
using WelmeLio.Core.Architecture.Settings;

namespace DataStream.WPFGUI.WindowView.Options.Common
{
    public class OptionCacheSetting : OptionCache
    {
        private readonly Setting _settingRoot;
        /// <summary>
        /// Type-keyed readers are used only by the factory overload of FetchValue, so a FontInfo
        /// requested with a plain default goes to the root's generic GetValue.
        /// </summary>
        private readonly Dictionary<Type, Func<string, object>> _mapSpecialRead = new Dictionary<Type, Func<string, object>>();
        private readonly Dictionary<Type, Action<string, object>> _mapSpecialWrite = new Dictionary<Type, Action<string, object>>();

        public OptionCacheSetting( Setting settingRoot )
        {
            _settingRoot = settingRoot;

            _mapSpecialRead.Add( typeof( FontInfo ), ( name ) => General.FontRead( _settingRoot, name ) );
            _mapSpecialWrite.Add( typeof( FontInfo ), ( name, value ) => General.FontWrite( _settingRoot, name, value as FontInfo ) );
        }

        protected override T FetchValue<T>( string strPath, T objDefault )
        {
            return _settingRoot.GetValue( strPath, objDefault );
        }

        protected override T FetchValue<T>( string strPath, Func<T> funcDefault )
        {
            Func<string, object> funcRead;
            if( _mapSpecialRead.TryGetValue( typeof(T), out funcRead ) )
            {
                try
                {
                    // If the reader throws, or returns an object that can't be cast to T, the
                    // exception is swallowed and the default factory's result is returned.
                    return (T)funcRead( strPath );
                }
                catch
                {

                }
                return funcDefault();
            }
            // The default factory runs here on every fetch, even when the root holds a stored
            // value.
            return _settingRoot.GetValue( strPath, funcDefault() );
        }

        protected override bool StoreValue<T>( string strPath, T objValue )
        {
            bool changed = false;
            // The runtime type picks the writer, so a FontInfo passed under a base type still
            // finds its writer; a value equal to default(T), such as null, has no runtime type, so
            // the static type is used.
            Type type = object.Equals( objValue, default(T) ) ? typeof( T ) : objValue.GetType();

            Action<string, object> funcWrite;
            if( _mapSpecialWrite.TryGetValue( type, out funcWrite ) )
            {
                try
                {
                    funcWrite( strPath, objValue );
                    // A special write counts as a change whether or not the stored value differed;
                    // only an exception makes it report false.
                    return true;
                }
                catch
                {

                }
                return false;
            }
            // changed is set only if the root invokes the callback, although OptionCache.Save
            // ignores the returned flag.
            _settingRoot.SetValue( strPath, objValue, () => changed = true );
            return changed;
        }

    }
}
