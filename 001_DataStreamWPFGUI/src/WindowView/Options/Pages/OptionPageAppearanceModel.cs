/*
 * View model for the appearance options page: the color mode and theme name are read from and
 * written to the user settings under "Appearance/" paths, and the list of available themes is
 * built on first access and then kept. Closing runs ViewClose and then releases the settings
 * container through the base class, so the setting properties only work between construction and
 * PageClose.
 */
using DataStream.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.Core.WPFGUI.Theming.Constant;
using System.Collections.Generic;
using System.Linq;
using DataStream.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;
using WelmeLio.Core.WPFGUI.Theming.Applicator;

namespace DataStream.WPFGUI.WindowView.Options.Pages
{
    public class OptionPageAppearanceModel : OptionPageBase
    {
        /// <summary>
        /// Created empty in the constructor with no source delegate, unlike the lists in the format
        /// page.
        /// </summary>
        private readonly ListEntryCollection<ColorMode> _listColorModes;
        private List<ThemeItem> _listThemes;

        public OptionPageAppearanceModel( ISettingsContainer settingsContainer)
            : base( settingsContainer)
        {
            _listColorModes = new ListEntryCollection<ColorMode>();
        }

        public override string Title => "Appearance Settings";

        protected internal override void PageOpen()
        {
            ViewOpen();
        }

        protected internal override void PageClose()
        {
            ViewClose();
            base.PageClose();
        }

        /// <summary>
        /// The setter ignores SetValue's result and raises no change notification.
        /// </summary>
        public ColorMode ColorMode
        {
            get
            {
                return SettingsContainer.UserSettings.GetValue<ColorMode>( "Appearance/ColorMode", default(ColorMode) );
            }
            set
            {
                SettingsContainer.UserSettings.SetValue<ColorMode>( "Appearance/ColorMode", value );
            }
        }

        public string ColorTheme
        {
            get
            {
                // "Cobalt" is the theme name returned when the store holds no theme.
                return SettingsContainer.UserSettings.GetValue<string>( "Appearance/ColorTheme", "Cobalt" );
            }
            set
            {
                SettingsContainer.UserSettings.SetValue( "Appearance/ColorTheme", value );
            }
        }

        public bool ShowColorOptions
        {
            get
            {
                // Read-only here and defaults to false, so this model only reads a stored flag and
                // never writes it.
                return SettingsContainer.UserSettings.GetValue( "Appearance/ShowColorOptions", false );
            }
        }

        public List<ThemeItem> ListThemes
        {
            get
            {
                if( _listThemes == null )
                {
                    // Sorted by accent hue, then brightness, then name, so entries with close
                    // accent colors end up next to each other; the result is cached in
                    // _listThemes, so ThemeApplicator is asked once per model.
                    _listThemes = ThemeApplicator.ListThemes()
                                                .OrderBy( item => item.AccentHSB.Hue )
                                                .ThenBy( item => item.AccentHSB.Brightness )
                                                .ThenBy( item => item.AccentName )
                                                .ToList();
                }
                return _listThemes;
            }
        }

        public ListEntryCollection<ColorMode> ColorModes => _listColorModes;

        #region Private

        /// <summary>
        /// Closing first means a repeated open always starts from the closed state.
        /// </summary>
        private void ViewOpen()
        {
            ViewClose();
        }

        private void ViewClose()
        {

        }
        #endregion
    }
}
