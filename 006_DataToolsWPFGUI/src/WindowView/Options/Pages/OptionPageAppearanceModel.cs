/*
 * Backs the appearance page of the options window, reading and writing the colour mode and colour
 * theme in the user settings cache of the owning WindowOptionsModel. The theme list for the picker
 * is built on first read and kept for the life of the page. WindowOptionsModel calls PageOpen when
 * the page becomes current and PageClose when it is replaced.
 */
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.Theming.Applicator;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;
using WelmeLio.Core.WPFGUI.Theming.Constant;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
using System.Security.Policy;
using WelmeLio.Core.Text.Extensions;

namespace DataTools.WPFGUI.WindowView.Options.Pages
{
    public class OptionPageAppearanceModel : Shared.OptionPageBase
    {
        /// <summary>
        /// Created with no source delegate, unlike the lists on the format page.
        /// </summary>
        private readonly ListEntryCollection<ColorMode> _listColorModes;
        /// <summary>
        /// Stays null until ListThemes is first read.
        /// </summary>
        private List<ThemeItem> _listThemes;
        public OptionPageAppearanceModel(WindowOptionsModel settingsContainer)
            : base(settingsContainer)
        {
            _listColorModes = new ListEntryCollection<ColorMode>();
        }
        #region Overrides

        public override string Title
        {
            get
            {
                return "Appearance Settings";
            }
        }
        protected internal override void PageOpen()
        {
            this.ViewOpen();
        }
        protected internal override void PageClose()
        {
            this.ViewClose();
            base.PageClose();
        }



        #endregion
        #region Settings Only

        /// <summary>
        /// In the default argument, ColorMode.Light resolves to the enum type even though the
        /// property has the same name. The value is stored per user under "Appearance/ColorMode",
        /// defaults to Light, and the setter raises no PropertyChanged.
        /// </summary>
        public WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode ColorMode
        {
            get
            {
                return this.SettingsContainer.UserSettings.GetValue<WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode>("Appearance/ColorMode", ColorMode.Light);
            }
            set
            {
                this.SettingsContainer.UserSettings.SetValue<WelmeLio.Core.WPFGUI.Theming.Constant.ColorMode>("Appearance/ColorMode", value);
            }
        }

        public string ColorTheme
        {
            get
            {
                // Falls back to "Blue" when the user settings hold no theme.
                return this.SettingsContainer.UserSettings.GetValue<string>("Appearance/ColorTheme", "Blue");
            }
            set
            {
                this.SettingsContainer.UserSettings.SetValue<string>("Appearance/ColorTheme", value);
            }
        }
        #endregion
        #region Misc

        /// <summary>
        /// Built once per page instance and sorted by accent hue, then brightness, then name. For
        /// example, two themes with hue 210 are ordered by brightness, and the one with the lower
        /// brightness comes first.
        /// </summary>
        public List<ThemeItem> ListThemes
        {
            get
            {
                if (_listThemes == null)
                {
                    _listThemes = WelmeLio.Core.WPFGUI.Theming.Applicator.ThemeApplicator.ListThemes()
                        .OrderBy(item => item.AccentHSB.Hue)
                        .ThenBy(item => item.AccentHSB.Brightness)
                        .ThenBy(item => item.AccentName)
                        .ToList();
                }
                return _listThemes;
            }

        }
        public ListEntryCollection<ColorMode> ColorModes
        {
            get
            {
                return _listColorModes;
            }
        }
       
        #endregion
        #region Functions

        private void ViewOpen()
        {

            // Calls ViewClose before the page opens.
            this.ViewClose();
        }
        private void ViewClose()
        {

        }

        #endregion
    }
}
