/*
 * Exposes file and format options as bindable properties that read and write two caches of the
 * settings container. Encoding, separator and extra-line defaults live in ApplicationSettings;
 * auto-detect, cell size, prompt and recent-list limits live in UserSettings. Each getter passes
 * its own default to GetValue. Most setters raise PropertyChanged only when SetValue reports a
 * change, and they also raise the Enabled properties derived from them. Three ListEntryCollection
 * instances feed the drop-downs from factories given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Parsing.Constant;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    public class OptionPageFormatModel : OptionPageBase
    {
        private readonly ListEntryCollection<TextFileEncoding.EncodingSupported> _listEncodings;
        private readonly ListEntryCollection<LineBreak.Format> _listLineSeperators;
        private readonly ListEntryCollection<string> _listEncodingsSpecific;

        public OptionPageFormatModel(WindowOptionsModel settingsContainer) : base(settingsContainer)
        {
            // Each collection gets a factory rather than a ready list; GetEncodings below is this
            // class's own enumeration of runtime encodings.
            _listEncodings = new ListEntryCollection<TextFileEncoding.EncodingSupported>(() => DropDownLists.GetTextFileEncoding(true));
            _listLineSeperators = new ListEntryCollection<LineBreak.Format>(DropDownLists.GetLineSeperators);
            _listEncodingsSpecific = new ListEntryCollection<string>(GetEncodings);
        }

        public override string Title
        {
            get { return "File/Format Settings"; }
        }

        public TextFileEncoding.EncodingSupported TextEncoding
        {
            // On first read the cache fetches the stored value, or caches this default when
            // nothing usable is stored.
            get { return SettingsContainer.ApplicationSettings.GetValue("Defaults/Encoding", TextFileEncoding.EncodingSupported.UTF8); }
            set
            {
                // Also notifies EnableEncodingsSpecific, which is derived from this value being
                // Other.
                if (SettingsContainer.ApplicationSettings.SetValue("Defaults/Encoding", value))
                {
                    RaisePropertyChanged(nameof(TextEncoding));
                    RaisePropertyChanged(nameof(EnableEncodingsSpecific));
                }
            }
        }
        
        public string EncodingSpecific
        {
            // The default is the display name of UTF-8 taken from Encoding.UTF8.EncodingName.
            get { return SettingsContainer.ApplicationSettings.GetValue("Defaults/EncodingSpecific", Encoding.UTF8.EncodingName); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Defaults/EncodingSpecific", value))
                {
                    RaisePropertyChanged(nameof(EncodingSpecific));
                }
            }
        }

        public LineBreak.Format CellSeperator
        {
            get { return SettingsContainer.ApplicationSettings.GetValue("Defaults/CellSeperator", LineBreak.Format.CarriageReturn); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Defaults/CellSeperator", value))
                {
                    RaisePropertyChanged(nameof(CellSeperator));
                }
            }
        }

        public LineBreak.Format LineSeperator
        {
            get { return SettingsContainer.ApplicationSettings.GetValue("Defaults/LineSeperator", LineBreak.Format.CarriageReturn); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Defaults/LineSeperator", value))
                {
                    RaisePropertyChanged(nameof(LineSeperator));
                }
            }
        }

        public bool AppendExtraLine
        {
            get { return SettingsContainer.ApplicationSettings.GetValue("Defaults/AppendExtraLine", false); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Defaults/AppendExtraLine", value))
                {
                    RaisePropertyChanged(nameof(AppendExtraLine));
                }
            }
        }

        public bool AutoDetectFileEnable
        {
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/Enable", true); }
            set
            {
                // Only the two Enabled mirrors are notified; they return this value, so bindings
                // on the sub-options refresh when it toggles.
                if (SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/Enable", value))
                {
                    RaisePropertyChanged(nameof(AutoDetectFileUseProfileOpenCloseEnabled));
                    RaisePropertyChanged(nameof(AutoDetectFileUseProfileEscapeEnabled));
                }
            }
        }

        public bool AutoDetectFileUseProfileOpenClose
        {
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/UseProfileOpenClose", true); }
            // This setter stores without raising PropertyChanged, as do the other UseProfile
            // setters and the Extensions setter.
            set { SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/UseProfileOpenClose", value); }
        }

        public bool AutoDetectFileUseProfileOpenCloseEnabled
        {
            get { return AutoDetectFileEnable; }
        }

        public bool AutoDetectFileUseProfileEscape
        {
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/UseProfileEscape", false); }
            set { SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/UseProfileEscape", value); }
        }

        public bool AutoDetectFileUseProfileEscapeEnabled
        {
            get { return AutoDetectFileEnable; }
        }

        public string AutoDetectFileExtensions
        {
            // The default is one comma-separated string of extensions.
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/Extensions", "csv,txt,log"); }
            set { SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/Extensions", value); }
        }

        public bool AutoDetectClipboardEnable
        {
            // When nothing is stored, the default is true only if the local list separator is a
            // comma; on a system whose separator is ";", it reads false.
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/Enable", DataProfileHelper.LocalListSeparator == ","); }
            set
            {
                if (SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectClipboard/Enable", value))
                {
                    RaisePropertyChanged(nameof(AutoDetectClipboardUseProfileOpenCloseEnabled));
                    RaisePropertyChanged(nameof(AutoDetectClipboardUseProfileEscapeEnabled));
                }
            }
        }

        public bool AutoDetectClipboardUseProfileOpenClose
        {
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileOpenClose", true); }
            set { SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectClipboard/UseProfileOpenClose", value); }
        }

        public bool AutoDetectClipboardUseProfileOpenCloseEnabled
        {
            get { return AutoDetectClipboardEnable; }
        }

        public bool AutoDetectClipboardUseProfileEscape
        {
            get { return SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileEscape", false); }
            set { SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectClipboard/UseProfileEscape", value); }
        }

        public bool AutoDetectClipboardUseProfileEscapeEnabled
        {
            get { return AutoDetectClipboardEnable; }
        }

        public int MaxCellSize
        {
            get { return SettingsContainer.UserSettings.GetValue("File/MaxCellSize", 128); }
            set
            {
                // The value is passed through CleanMaxCellSize before storing, and no
                // PropertyChanged is raised.
                value = ParserConstants.CleanMaxCellSize(value);
                SettingsContainer.UserSettings.SetValue("File/MaxCellSize", value);
            }
        }

        public bool PromptFileChange
        {
            get { return SettingsContainer.UserSettings.GetValue("File/PromptFileChange", true); }
            set
            {
                // Notifies both the Yes and the No views of this flag.
                if (SettingsContainer.UserSettings.SetValue("File/PromptFileChange", value))
                {
                    RaisePropertyChanged(nameof(PromptFileChangeYes));
                    RaisePropertyChanged(nameof(PromptFileChangeNo));
                }
            }
        }

        /// <summary>
        /// Yes and No are complementary views of one setting: setting PromptFileChangeNo to true
        /// stores false, and PromptFileChangeYes then reads false.
        /// </summary>
        public bool PromptFileChangeYes
        {
            get { return PromptFileChange; }
            set { PromptFileChange = value; }
        }

        public bool PromptFileChangeNo
        {
            get { return !PromptFileChange; }
            set { PromptFileChange = !value; }
        }

        public int MaxRecentLocations
        {
            get { return SettingsContainer.UserSettings.GetValue("File/MaxRecentLocations", 10); }
            set
            {
                // Both recent-list limits default to 10 and are passed through
                // CleanMaxRecentEntries before storing.
                value = MRUConstants.CleanMaxRecentEntries(value);
                SettingsContainer.UserSettings.SetValue("File/MaxRecentLocations", value);
            }
        }

        public int MaxRecentFiles
        {
            get { return SettingsContainer.UserSettings.GetValue("File/MaxRecentFiles", 10); }
            set
            {
                value = MRUConstants.CleanMaxRecentEntries(value);
                SettingsContainer.UserSettings.SetValue("File/MaxRecentFiles", value);
            }
        }

        public ListEntryCollection<TextFileEncoding.EncodingSupported> EncodingsSupported
        {
            get { return _listEncodings; }
        }

        public bool EnableEncodings
        {
            // Constant true, so the encoding list is never disabled.
            get { return true; }
        }

        public ListEntryCollection<LineBreak.Format> LineSeperators
        {
            get { return _listLineSeperators; }
        }

        public ListEntryCollection<string> EncodingsSpecific
        {
            get { return _listEncodingsSpecific; }
        }

        public bool EnableEncodingsSpecific
        {
            // True only while TextEncoding is Other, which enables the specific encoding list.
            get { return TextEncoding == TextFileEncoding.EncodingSupported.Other; }
        }

        /// <summary>
        /// Nothing is loaded on open; the getters read values lazily.
        /// </summary>
        protected internal override void PageOpen()
        {

        }

        protected internal override void PageClose()
        {
            // The base clears the settings container, after which SettingsContainer returns null.
            base.PageClose();
        }

        /// <summary>
        /// Yields one entry per encoding the runtime reports, ordered by Name. Each entry shows the
        /// upper-case name and the display name and keeps Name as its value; for example, utf-8
        /// shows as "UTF-8 - Unicode (UTF-8)" with the value "utf-8".
        /// </summary>
        private IEnumerable<ListEntry<string>> GetEncodings()
        {
            foreach (var e in Encoding.GetEncodings().OrderBy(ei => ei.Name))
            {
                yield return new ListEntry<string>(e.Name.ToUpper() + " - " + e.DisplayName, e.Name);
            }
        }
    }
}
