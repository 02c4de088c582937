/*
 * Backs the option cache with a Setting tree: plain values are read and written through the tree's
 * GetValue and SetValue, while FontInfo values go through General.FontRead and General.FontWrite,
 * registered in per-type reader and writer maps.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;

namespace DataTools.WPFGUI.WindowView.Options.Common
{
    public class OptionCacheSetting : OptionCache
    {
        private readonly Setting _settingRoot;
        private readonly Dictionary<Type, Func<String, Object>> _mapSpecialRead = new Dictionary<Type, Func<String, Object>>();
        private readonly Dictionary<Type, Action<String, Object>> _mapSpecialWrite = new Dictionary<Type, Action<String, Object>>();

        public OptionCacheSetting(Setting settingRoot)
        {
            _settingRoot = settingRoot;
            // FontInfo reads pass "Calibri" to General.FontRead along with the setting root and
            // path.
            _mapSpecialRead.Add(typeof(FontInfo), (String name) => General.FontRead(_settingRoot, name, "Calibri"));
            _mapSpecialWrite.Add(typeof (FontInfo), (String name, Object value) => General.FontWrite(_settingRoot, name, value as FontInfo));
        }

        /// <summary>
        /// Unlike the Func overload, this one ignores the special reader map and always reads from
        /// the tree.
        /// </summary>
        protected override T FetchValue<T>(String strPath, T objDefault)
        {
            return (_settingRoot.GetValue(strPath, objDefault));
        }

        protected override T FetchValue<T>(String strPath, Func<T> funcDefault)
        {
            // Types with a special reader are fetched through it; any other type is read from the
            // setting tree, with the default function giving the fallback value.
            if (_mapSpecialRead.TryGetValue(typeof (T), out var func))
            {
                try
                {
                    // Any exception from a special reader is swallowed and the default function's
                    // result is returned instead.
                    return (T)func(strPath);
                }
                catch
                {
                }
                return (funcDefault());
            }
            // funcDefault is invoked before the lookup, so it runs even when the tree holds a
            // value.
            return (_settingRoot.GetValue(strPath, funcDefault()));
        }

        protected override Boolean StoreValue<T>(String strPath, T objValue)
        {
            Boolean bRet = false;

            // Save passes values typed as Object, so the runtime type is what lets a cached
            // FontInfo find its writer; only a value equal to default(T), such as null, falls back
            // to the static type.
            var type = Equals(objValue, default(T)) ? typeof (T) : objValue.GetType();

            if (_mapSpecialWrite.TryGetValue(type, out var saver))
            {
                try
                {
                    saver(strPath, objValue);
                    // A writer that throws makes StoreValue return false.
                    return (true);
                }
                catch
                {

                }

            }
            else
            {
                // bRet becomes true only if SetValue invokes the callback, and that is what this
                // method returns.
                _settingRoot.SetValue(strPath, objValue, () => bRet = true);
                return (bRet);
            }

            return (false);
        }
    }
}
