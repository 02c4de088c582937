/*
 * View model for the file and format options page. The default encoding, both separators and the
 * extra-line flag live in the application settings and raise PropertyChanged only when SetValue
 * reports a change. The cell-size and recent-file limits live in the user settings, pass through
 * cleaning helpers before they are stored and raise no notification. Dropdown contents come from
 * ListEntryCollection instances built on DropDownLists source delegates.
 */
using DataStream.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.WPFGUI.Helper;
using WelmeLio.Core.WPFGUI.Common;
using DataStream.WPFGUI.WindowView;
using System.Text;
using DataStream.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Parsing.Constant;

namespace DataStream.WPFGUI.WindowView.Options.Pages
{
    public class OptionPageFormatModel :OptionPageBase
    {
        private readonly ListEntryCollection<TextFileEncoding.EncodingSupported> _listEndodings;
        private readonly ListEntryCollection<LineBreak.Format> _listLineSeperators;


        public OptionPageFormatModel( ISettingsContainer settingsContainer )
            : base( settingsContainer )
        {
            // The encoding source wraps GetTextFileEncoding in a lambda to pass its false
            // argument, while the separator list takes GetLineSeperators as a method group.
            _listEndodings = new ListEntryCollection<TextFileEncoding.EncodingSupported>( () => DropDownLists.GetTextFileEncoding( false ) );
            _listLineSeperators = new ListEntryCollection<LineBreak.Format>( DropDownLists.GetLineSeperators );
        }

        public override string Title => "File/Format Settings";

        public TextFileEncoding.EncodingSupported Encoding
        {
            get
            {
                // TextFileEncoding.Default is returned when no encoding is stored.
                return SettingsContainer.ApplicationSettings.GetValue( "Defaults/Encoding", TextFileEncoding.Default );
            }
            set
            {
                // The setter's notification depends on SetValue's result: when the store reports
                // the value as unchanged, for example when the same entry is picked again, no
                // PropertyChanged is raised.
                if( SettingsContainer.ApplicationSettings.SetValue( "Defaults/Encoding", value ) )
                {
                    RaisePropertyChanged( "Encoding" );
                }
            }
        }

        public LineBreak.Format CellSeperator
        {
            get
            {
                // The cell separator shares the LineBreak.Format type with LineSeperator and falls
                // back on that type's default value.
                return SettingsContainer.ApplicationSettings.GetValue( "Defaults/CellSeperator", default(LineBreak.Format) );
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue( "Defaults/CellSeperator", value ) )
                {
                    RaisePropertyChanged( "CellSeperator" );
                }
            }
        }

        public LineBreak.Format LineSeperator
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue( "Defaults/LineSeperator", default(LineBreak.Format) );
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue( "Defaults/LineSeperator", value ) )
                {
                    RaisePropertyChanged( "LineSeperator" );
                }
            }
        }

        public bool AppendExtraLine
        {
            get
            {
                // Defaults to false; like the other application-setting properties, it notifies
                // only on a reported change.
                return SettingsContainer.ApplicationSettings.GetValue( "Defaults/AppendExtraLine", false );
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue( "Defaults/AppendExtraLine", value ) )
                {
                    RaisePropertyChanged( "AppendExtraLine" );
                }
            }
        }

        public int MaxCellSize
        {
            get
            {
                // The user settings fall back on 128 when no limit is stored.
                return SettingsContainer.UserSettings.GetValue( "File/MaxCellSize", 128 );
            }
            set
            {
                // The incoming number passes through ParserConstants.CleanMaxCellSize first, so
                // the stored value can differ from the typed one; the setter ignores SetValue's
                // result and raises no notification.
                value = ParserConstants.CleanMaxCellSize( value );
                SettingsContainer.UserSettings.SetValue( "File/MaxCellSize", value );
            }
        }

        public int MaxRecentFiles
        {
            get
            {
                // The user settings fall back on 10 recent files when no limit is stored.
                return SettingsContainer.UserSettings.GetValue( "File/MaxRecentFiles", 10 );
            }
            set
            {
                // The value is cleaned by MRUConstants.CleanMaxRecentEntries before storing, the
                // same pattern as MaxCellSize.
                value = MRUConstants.CleanMaxRecentEntries( value );
                SettingsContainer.UserSettings.SetValue( "File/MaxRecentFiles", value );
            }
        }

        public ListEntryCollection<TextFileEncoding.EncodingSupported> EncodingsSupported
        {
            get
            {
                return _listEndodings;
            }
        }

        public bool EnableEncodings
        {
            get
            {
                // Always true, so the encoding selector is never disabled by this model.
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
        /// The page has nothing to start on open; its lists load through their own source
        /// delegates.
        /// </summary>
        protected internal override void PageOpen()
        {

        }

        protected internal override void PageClose()
        {
            // Releases the settings container, after which the setting properties above can no
            // longer be used.
            base.PageClose();
        }
    }
}
