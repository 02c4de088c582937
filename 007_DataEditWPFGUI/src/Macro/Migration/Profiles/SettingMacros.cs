/*
 * Reads separator formats out of a Setting tree into a SeparatorFormatCollection. LoadFormats adds
 * one format for each child of the "SeperatorFormats" node, then runs the legacy pass, which reads
 * the older "ClipboardFormats" and "Associations" nodes. Legacy clipboard entries are always
 * appended as new formats. Association entries are merged into a format that
 * MigrationHelper.FindFromProfile returns, or appended if it returns none. If either legacy node
 * gave at least one child, both legacy nodes are removed from the settings, so a second call on
 * the same settings imports nothing from them.
 */
#region using...

using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.TextTable.Helper;
using WelmeLio.Core.TextTable.Shared;
using DataApp.Shared.Engine;
using DataEdit.WPFGUI.Macro.Migration.Helper;

#endregion using...

namespace DataEdit.WPFGUI.Macro.Migration.Profiles
{
    /// <summary>
    /// Extend the setting to support SeperatorFormats
    /// </summary>
    public static class SettingMacros
    {
        private const string SeperatorFormatsPath = "SeperatorFormats";
        private const string AssociationsPath = "Associations";
        private const string ClipboardFormatsPath = "ClipboardFormats";

        /// <summary>
        /// Load the SeperatorFormats from the current settings
        /// </summary>
        /// <param name="ssSettings"></param>
        /// <param name="eccTarget"></param>
        public static void LoadFormats(Setting ssSettings, SeparatorFormatCollection eccTarget)
        {
            Setting ssProps = ssSettings.GotoPath(SeperatorFormatsPath);
            if (ssProps != null)
            {
                foreach (var item in ssProps.Children)
                {
                    // Add(string) throws ArgumentNullException when the stored name cleans to
                    // empty. It does not check for duplicates, so a stored name equal to an
                    // existing one gives a second format with that name.
                    SeparatorFormat scColumn = eccTarget.Add(item.Value.GetValue("Name", "Unknown"));
                    scColumn.FieldOpen = item.Value.GetValue("FieldOpen", string.Empty);
                    scColumn.FieldClose = item.Value.GetValue("FieldClose", string.Empty);
                    scColumn.FieldSeparate = item.Value.GetValue("FieldSeparate", string.Empty);
                    scColumn.AlwaysSurround = ReadModeSetting(item.Value, "AlwaysSurround");
                    scColumn.FirstRowHeader = item.Value.GetValue("FirstRowHeader", true);
                    scColumn.ClipboardEnable = item.Value.GetValue("ClipboardEnable", false);
                    // A true value makes the collection clear ClipboardDefault on every other
                    // format by ordinal. With several stored defaults, the last one loaded keeps
                    // the flag.
                    scColumn.ClipboardDefault = item.Value.GetValue("ClipboardDefault", false);
                    scColumn.ClipboardIncludeHeader = item.Value.GetValue("ClipboardIncludeHeader", false);
                    scColumn.FileEnable = item.Value.GetValue("FileEnable", false);
                    // The setter passes the value through MigrationHelper.CleanExtension before
                    // storing it.
                    scColumn.FileExtensions = item.Value.GetValue("FileExtensions", string.Empty);
                    scColumn.FileAssociate = item.Value.GetValue("FileAssociate", false);
                }
            }

            // Runs even when the "SeperatorFormats" node is absent, so older settings files can
            // still be imported.
            LoadFormats_Legacy(ssSettings, eccTarget);

        }

        /// <summary>
        /// Load the legacy profile formats (ASCI Menu) from the current settings
        /// </summary>
        /// <param name="ssSettings"></param>
        /// <param name="eccTarget"></param>
        public static bool LoadFormats_Legacy(Setting ssSettings, SeparatorFormatCollection eccTarget)
        {
            // Clipboard entries are added first, so FindFromProfile in the association pass also
            // sees the formats just added from the clipboard node.
            var bClipboard = LoadFormats_Clipboard(ssSettings, eccTarget);
            var bAssociation = LoadFormats_Ascociation(ssSettings, eccTarget);

            // Both nodes are removed only after both loaders have run. A true result from either
            // one removes both nodes.
            if (bClipboard || bAssociation)
            {
                ssSettings.Children.Remove(AssociationsPath);
                ssSettings.Children.Remove(ClipboardFormatsPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load all the associations
        /// </summary>
        /// <param name="ssSettings"></param>
        /// <param name="eccTarget"></param>
        /// <returns></returns>
        static bool LoadFormats_Ascociation(Setting ssSettings, SeparatorFormatCollection eccTarget)
        {
            int nCount = 0;
            var ssProps = ssSettings.GotoPath(AssociationsPath);
            if (ssProps != null)
            {
                foreach (var item in ssProps.Children)
                {
                    // The sample has no parent until it is added at 1010, so its setters cannot
                    // change other formats in the collection.
                    SeparatorFormat scSample = new SeparatorFormat("Extension " + item.Key) { FileExtensions = item.Key };
                    scSample.FieldOpen = item.Value.GetValue("FieldOpen", string.Empty);
                    scSample.FieldClose = item.Value.GetValue("FieldClose", string.Empty);
                    scSample.FieldSeparate = item.Value.GetValue("FieldSeparate", string.Empty);
                    scSample.AlwaysSurround = ReadModeSetting(item.Value, "AlwaysSurround");
                    scSample.FirstRowHeader = item.Value.GetValue("HasHeader", true);
                    scSample.FileEnable = true;
                    scSample.FileExtensions = item.Key;
                    scSample.FileAssociate = true;

                    var existing = MigrationHelper.FindFromProfile(eccTarget, scSample);
                    if (existing == null)
                    {
                        eccTarget.Add(scSample);
                    }
                    else
                    {
                        // A matched format keeps its own delimiters and quote mode; only the three
                        // file fields are copied onto it.
                        existing.FileEnable = scSample.FileEnable;
                        existing.FileExtensions = scSample.FileExtensions;
                        existing.FileAssociate = scSample.FileAssociate;
                    }

                    nCount++;
                }
            }
            return nCount > 0;
        }

        /// <summary>
        /// Load all available clipboard formats
        /// </summary>
        /// <param name="ssSettings"></param>
        /// <param name="eccTarget"></param>
        /// <returns></returns>
        static bool LoadFormats_Clipboard(Setting ssSettings, SeparatorFormatCollection eccTarget)
        {
            int nCount = 0;
            Setting ssProps = ssSettings.GotoPath(ClipboardFormatsPath);
            if (ssProps != null)
            {
                foreach (var item in ssProps.Children)
                {
                    SeparatorFormat scColumn = eccTarget.Add(item.Value.GetValue("Name", "Unknown"));
                    scColumn.FieldOpen = item.Value.GetValue("FieldOpen", string.Empty);
                    scColumn.FieldClose = item.Value.GetValue("FieldClose", string.Empty);
                    scColumn.FieldSeparate = item.Value.GetValue("FieldSeparate", string.Empty);
                    // FirstRowHeader and ClipboardIncludeHeader read the same key with different
                    // defaults. With "IncludeHeader" missing, FirstRowHeader becomes false and
                    // ClipboardIncludeHeader becomes true.
                    scColumn.FirstRowHeader = item.Value.GetValue("IncludeHeader", false);
                    scColumn.AlwaysSurround = ReadModeSetting(item.Value, "AlwaysSurround");
                    scColumn.ClipboardEnable = true;
                    scColumn.ClipboardIncludeHeader = item.Value.GetValue("IncludeHeader", true);
                    // Defaults to true, so each entry without a "Default" key claims the clipboard
                    // default in turn, and the last such entry keeps it.
                    scColumn.ClipboardDefault = item.Value.GetValue("Default", true);

                    nCount++;
                }
            }
            return nCount > 0;
        }

        /// <summary>
        /// Returns Automatic when the parent is null, the named child is missing, or the child has
        /// no value. Otherwise the stored value is converted by CSVQuoteModeHelper.FromStored.
        /// </summary>
        static CSVQuoteMode ReadModeSetting(Setting parent, string name)
        {
            if (parent == null)
                return CSVQuoteMode.Automatic;

            var child = parent.GotoPath(name);
            if (child == null || !child.HasValue())
                return CSVQuoteMode.Automatic;

            return CSVQuoteModeHelper.FromStored(child.Value);
        }
    }
}
