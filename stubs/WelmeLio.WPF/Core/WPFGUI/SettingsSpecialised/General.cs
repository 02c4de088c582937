// Replacement for the framework's settings helpers for lists and fonts (WelmeLio.Core.WPFGUI); called members only.
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace WelmeLio.Core.WPFGUI.SettingsSpecialised
{
    /// <summary>Keeps recent/pinned file lists and fonts in a settings store.</summary>
    public static class General
    {
        /// <summary>Fills the list (oldest last) from the paths stored under the key.</summary>
        public static void FileListRead(Setting setting, string key, MRUFileCollection files)
        {
            var paths = setting.GetValue(key, new List<string>()) ?? new List<string>();
            foreach (var path in Enumerable.Reverse(paths))
            {
                files.AddEntry(path);
            }
        }

        /// <summary>Stores the list's paths under the key (prefix names the kind of list, e.g. "MRU" or "PIN").</summary>
        public static void FileListWrite(Setting setting, string key, string prefix, MRUFileCollection files)
        {
            setting.SetValue(key, files.Select(entry => entry.FileName).ToList());
        }

        /// <summary>The font stored under the name; defaultFamily at the default size when none is.</summary>
        public static FontInfo FontRead(Setting setting, string name, string defaultFamily = "Calibri")
        {
            var family = setting.GetValue(name + "/Family", defaultFamily);
            var size = setting.GetValue(name + "/Size", 11.0);
            return new FontInfo(string.IsNullOrEmpty(family) ? defaultFamily : family, size);
        }

        public static void FontWrite(Setting setting, string name, FontInfo font)
        {
            if (font == null)
            {
                return;
            }
            setting.SetValue(name + "/Family", font.Family?.Source);
            setting.SetValue(name + "/Size", font.Size);
        }
    }
}
