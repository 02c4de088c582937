/*
 * Builds CSV exchange options from the user settings and decides whether a file should be
 * auto-detected. A null settings object gives false, or ExchangeOptionsCSV.Default(), instead of
 * reading any keys.
 */
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.IO.Helper;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.FormatList.Helper;

namespace DataEdit.WPFGUI.Helper
    {
    /// <summary>Class that handles a settings.</summary>
    public static class SettingsHelper
        {
        /// <summary>Shoulds the automatic detect a file.</summary>
        /// <param name="userSettings">Options for controlling the user.</param>
        /// <param name="fileName">Filename of the file.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        public static bool ShouldAutoDetectFile(this Setting userSettings, string fileName)
            {
            if (userSettings != null)
                {
                if (!string.IsNullOrEmpty(fileName))
                    {
                    // When the key is missing, "csv,txt,log" is used. A stored empty value is
                    // different: it turns auto-detection off for every file, because the next
                    // check fails.
                    string extensions = userSettings.GetValue("Defaults/AutoDetectFile/Extensions", "csv,txt,log");
                    if (!string.IsNullOrEmpty(extensions))
                        {
                        // Any compressed suffix is removed before the extension is taken, and the
                        // leading dot is trimmed. For example, "report.log" gives ".log", then
                        // "log", which matches the default list.
                        string fileExt = System.IO.Path.GetExtension(CompressionHelper.RemoveCompressedExtension(fileName)).TrimStart('.');
                        // Empty entries are skipped, so a list such as "csv,,txt" still gives only
                        // "csv" and "txt".
                        foreach (string extI in extensions.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                            {
                            if (fileExt.IsWildcardMatch(extI, true))
                                return true;
                            }
                        }
                    }
                }
            // Reached when the settings or the name is null or empty, or when no listed pattern
            // matches.
            return false;
            }

        /// <summary>Fetches the exchange options for the file.</summary>
        /// <param name="userSettings">Options for controlling the user.</param>
        /// <param name="shouldAutoDetect">True to should automatic detect.</param>
        /// <returns>The exchange options.</returns>
        public static ExchangeOptionsCSV FetchExchangeOptionsFile(this Setting userSettings, bool shouldAutoDetect)
            {
            if (userSettings == null)
                return ExchangeOptionsCSV.Default();

            // Detection and profile options start switched off. They are read from settings only
            // when shouldAutoDetect is true.
            ExchangeOptionsCSV localSettings = new ExchangeOptionsCSV();
            localSettings.AutoDetectEnabled = false;
            localSettings.UseProfileOpenClose = false;
            localSettings.UseProfileEscape = false;
            // The cell size limit is read in every case and defaults to 128.
            localSettings.MaxCellSize = userSettings.GetValue<int>("File/MaxCellSize", 128);

            if (shouldAutoDetect)
                {
                localSettings.AutoDetectEnabled = userSettings.GetValue("Defaults/AutoDetectFile/Enable", true);
                localSettings.UseProfileOpenClose = userSettings.GetValue("Defaults/AutoDetectFile/UseProfileOpenClose", true);
                localSettings.UseProfileEscape = userSettings.GetValue("Defaults/AutoDetectFile/UseProfileEscape", false);
                }
            return localSettings;
            }

        /// <summary>Fetches the exchange options for the clipboard.</summary>
        /// <param name="userSettings">Options for controlling the user.</param>
        /// <returns>The exchange options.</returns>
        public static ExchangeOptionsCSV FetchExchangeOptionsClipboard(this Setting userSettings)
            {
            if (userSettings == null)
                return ExchangeOptionsCSV.Default();

            ExchangeOptionsCSV localSettings = new ExchangeOptionsCSV();
            // The default for clipboard auto-detection follows the local list separator. It is on
            // when that separator is a comma and off for a separator such as ";" unless the
            // setting is stored. The other clipboard values are always read from settings,
            // whatever this flag is.
            localSettings.AutoDetectEnabled = userSettings.GetValue("Defaults/AutoDetectClipboard/Enable",
                (DataProfileHelper.LocalListSeparator == ","));
            localSettings.UseProfileOpenClose = userSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileOpenClose", true);
            localSettings.UseProfileEscape = userSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileEscape", false);
            localSettings.MaxCellSize = userSettings.GetValue<int>("File/MaxCellSize", 128);
            return localSettings;
            }
        }
    }
