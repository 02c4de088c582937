/*
 * Backs the file/format page of the options window. It exposes default encoding, cell and line
 * separator and extra-line settings through the application settings cache, and size limits
 * through the user settings cache, both owned by WindowOptionsModel. Two drop-down collections
 * supply the choices, each filled by a delegate into DropDownLists. Setters on application-level
 * values raise PropertyChanged only when the cache reports that it stored the value, while the two
 * limits are cleaned to an allowed range before they are stored.
 */
using System.Text;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.Theming.Applicator;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;
using WelmeLio.Core.WPFGUI.Theming.Constant;
using WelmeLio.Core.Text.Parsing.Constant;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
using System.Security.Policy;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper.TextFile;
using DataTools.WPFGUI.WindowView.Options.Common;
using DataApp.Shared.WPFGUI.Helper;

namespace DataTools.WPFGUI.WindowView.Options.Pages
{
    public class OptionPageFormatModel : Shared.OptionPageBase
    {
        private readonly ListEntryCollection<TextFileEncoding.EncodingSupported> _listEndodings;
        private readonly ListEntryCollection<LineBreak.Format> _listLineSeperators;
        public OptionPageFormatModel(WindowOptionsModel settingsContainer)
            : base(settingsContainer)
        {
            // A lambda is needed here to pass the false argument, whereas the separator list can
            // take the method group directly.
            _listEndodings = new ListEntryCollection<TextFileEncoding.EncodingSupported>(() =>
            {
                return DropDownLists.GetTextFileEncoding(false);
            });
            _listLineSeperators = new ListEntryCollection<LineBreak.Format>(DropDownLists.GetLineSeperators);
        }
        public override string Title
        {
            get
            {
                return "File/Format Settings";
            }
        }
        public TextFileEncoding.EncodingSupported Encoding
        {
            get
            {
                // Read from the application settings, not the user settings, and falls back to
                // TextFileEncoding.DefaultEncoding when no value is stored.
                return this.SettingsContainer.ApplicationSettings.GetValue<TextFileEncoding.EncodingSupported>("Defaults/Encoding", TextFileEncoding.DefaultEncoding);
            }
            set
            {
                // SetValue returns a bool, and the binding is notified only when it returns true.
                if (this.SettingsContainer.ApplicationSettings.SetValue<TextFileEncoding.EncodingSupported>("Defaults/Encoding", value))
                {
                    this.RaisePropertyChanged("Encoding");
                }
            }
        }
        /// <summary>
        /// Typed as LineBreak.Format like LineSeperator, and also defaults to Custom, but kept
        /// under its own key "Defaults/CellSeperator".
        /// </summary>
        public LineBreak.Format CellSeperator
        {
            get
            {
                return this.SettingsContainer.ApplicationSettings.GetValue<LineBreak.Format>("Defaults/CellSeperator", LineBreak.Format.Custom);
            }
            set
            {
                if (this.SettingsContainer.ApplicationSettings.SetValue<LineBreak.Format>("Defaults/CellSeperator", value))
                {
                    this.RaisePropertyChanged("CellSeperator");
                }
            }
        }
        public LineBreak.Format LineSeperator
        {
            get
            {
                return this.SettingsContainer.ApplicationSettings.GetValue<LineBreak.Format>("Defaults/LineSeperator", LineBreak.Format.Custom);
            }
            set
            {
                if (this.SettingsContainer.ApplicationSettings.SetValue<LineBreak.Format>("Defaults/LineSeperator", value))
                {
                    this.RaisePropertyChanged("LineSeperator");
                }
            }
        }
        public bool AppendExtraLine
        {
            get
            {
                // Defaults to false when the application settings hold no value.
                return this.SettingsContainer.ApplicationSettings.GetValue<bool>("Defaults/AppendExtraLine", false);
            }
            set
            {
                if (this.SettingsContainer.ApplicationSettings.SetValue<bool>("Defaults/AppendExtraLine", value))
                {
                    this.RaisePropertyChanged("AppendExtraLine");
                }
            }
        }
        public int MaxCellSize
        {
            get
            {
                // Stored per user and defaults to 128.
                return this.SettingsContainer.UserSettings.GetValue<int>("File/MaxCellSize", 128);
            }
            set
            {
                // The value is passed through CleanMaxCellSize before it is stored, so what is
                // kept is the cleaned value. Unlike the application-level setters, no
                // PropertyChanged is raised.
                value = ParserConstants.CleanMaxCellSize(value);
                this.SettingsContainer.UserSettings.SetValue<int>("File/MaxCellSize", value);
            }
        }
        public int MaxRecentFiles
        {
            get
            {
                // Defaults to 10 when the user settings hold no value.
                return this.SettingsContainer.UserSettings.GetValue<int>("File/MaxRecentFiles", 10);
            }
            set
            {
                // Cleaned by the MRU rules before it is stored; no change notification follows.
                value = MRUConstants.CleanMaxRecentEntries(value);
                this.SettingsContainer.UserSettings.SetValue<int>("File/MaxRecentFiles", value);
            }
        }
        public ListEntryCollection<TextFileEncoding.EncodingSupported> EncodingsSupported
        {
            get
            {
                return _listEndodings;
            }
        }
        /// <summary>
        /// A constant true, independent of any setting.
        /// </summary>
        public bool EnableEncodings
        {
            get
            {
                return true;
            }
        }
        public ListEntryCollection<LineBreak.Format> LineSeperators
        {
            get
            {
                return _listLineSeperators;
            }
        }
        /// <summary>
        /// Nothing to prepare; the settings are read straight from the caches on each property
        /// access.
        /// </summary>
        protected internal override void PageOpen()
        {
        }
        protected internal override void PageClose()
        {
            base.PageClose();
        }

    }
}
