/*
 * Backs the option cache with a Setting tree. FontInfo values go through General's font read and
 * write helpers, and all other types go through the Setting's own GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Parsing.Constant;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;

namespace DataEdit.WPFGUI.ViewWindow.Options.Common
{
    public class OptionCacheSetting : OptionCache
    {
        private readonly Setting _settingRoot;
        /// <summary>
        /// Both maps are keyed by exact Type, so a value whose runtime type is a subclass of
        /// FontInfo finds no entry.
        /// </summary>
        private readonly Dictionary<Type, Func<string, object>> _mapSpecialRead = new Dictionary<Type, Func<string, object>>();
        private readonly Dictionary<Type, Action<string, object>> _mapSpecialWrite = new Dictionary<Type, Action<string, object>>();

        public OptionCacheSetting(Setting settingRoot)
        {
            _settingRoot = settingRoot;

            _mapSpecialRead.Add(typeof(FontInfo), name => General.FontRead(_settingRoot, name, "Calibri"));
            _mapSpecialWrite.Add(typeof(FontInfo), (name, value) => General.FontWrite(_settingRoot, name, value as FontInfo));
        }

        #region Overrides of OptionCache

        /// <summary>
        /// This overload skips the special readers, so a FontInfo requested with a plain default is
        /// read as an ordinary setting.
        /// </summary>
        protected override T FetchValue<T>(string strPath, T objDefault)
        {
            return _settingRoot.GetValue(strPath, objDefault);
        }

        protected override T FetchValue<T>(string strPath, Func<T> funcDefault)
        {
            Func<string, object> func;
            // Types that have a special reader are fetched through it; any other type is read
            // from the setting tree, with the default factory supplying the fallback value.
            if (_mapSpecialRead.TryGetValue(typeof(T), out func))
            {
                try
                {
                    // Any exception, including a failed cast of the reader's result to T, falls
                    // through to the default factory.
                    return (T)func(strPath);
                }
                catch
                {

                }
                return funcDefault();
            }
            return _settingRoot.GetValue(strPath, funcDefault());
        }

        protected override bool StoreValue<T>(string strPath, T objValue)
        {
            bool bRet = false;
            // A null or default value gives no runtime type to inspect, so the declared type T
            // picks the writer; otherwise the runtime type does.
            Type typeT = Equals(objValue, default(T)) ? typeof(T) : objValue.GetType();
            Action<string, object> func;
            if (_mapSpecialWrite.TryGetValue(typeT, out func))
            {
                try
                {
                    func(strPath, objValue);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            // bRet becomes true only if Setting.SetValue invokes the callback, and that result is
            // returned.
            _settingRoot.SetValue(strPath, objValue, () => bRet = true);
            return bRet;
        }

        #endregion
    }
}
