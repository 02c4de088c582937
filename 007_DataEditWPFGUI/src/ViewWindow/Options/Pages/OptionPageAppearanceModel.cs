/*
 * View model for the appearance options page. Most properties read and write user settings under
 * keys formed from the Appearance category name plus a path, each with a default, and several
 * setters raise change notifications only when SetValue returns true. While the page is open,
 * ViewOpen builds a small preview table and view, binds them to the grid model with a command
 * handler, and loads sample text into a text document; PageClose detaches and disposes them.
 * Lazily created commands reset groups of settings or ask the application mediator to show a font
 * chooser, storing the result when the user proceeds.
 */
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.FontManagment.Helper;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Theming.Applicator;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;
using WelmeLio.Core.WPFGUI.Theming.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using ICSharpCode.AvalonEdit.Document;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    public class OptionPageAppearanceModel : OptionPageBase
    {
        #region Fields
        /// <summary>
        /// Created empty in the constructor and exposed through ColorModes.
        /// </summary>
        private readonly ListEntryCollection<ColorMode> _listColorModes;
        /// <summary>
        /// Theme list sorted and cached by the first read of ListThemes; null until then.
        /// </summary>
        private List<ThemeItem> _listThemes;
        /// <summary>
        /// Preview table and its view exist only between ViewOpen and ViewClose; ViewClose disposes
        /// both and sets them back to null.
        /// </summary>
        private Table _tableSummary;
        private View _viewSummary;
        private WelmeLio.Core.MVVM.Helper.RelayCommand _relayCmdDefaultReset;
        private WelmeLio.Core.MVVM.Helper.RelayCommand _relayCmdGridMainReset;
        private WelmeLio.Core.MVVM.Helper.RelayCommand _relayCmdGridMainFont;
        private WelmeLio.Core.MVVM.Helper.RelayCommand _relayCmdCellEditReset;
        private WelmeLio.Core.MVVM.Helper.RelayCommand _relayCmdCellEditFont;
        /// <summary>
        /// Readonly, so bindings to GridSummary keep the same grid model across page open and
        /// close; only its DataSource and CommandHandler are swapped.
        /// </summary>
        private readonly TableViewGridModel _activityGridModel = new TableViewGridModel();
        private CellSelection _cellSelection = new CellSelection();
        /// <summary>
        /// The same document instance is exposed for the whole page life; ViewOpen only replaces
        /// its text.
        /// </summary>
        private readonly TextDocument _textDocumentSource = new TextDocument();
        #endregion

        public OptionPageAppearanceModel(WindowOptionsModel settingsContainer)
            : base(settingsContainer)
        {
            _listColorModes = new ListEntryCollection<ColorMode>();
        }

        #region Properties 
        public override string Title
        {
            get { return "Appearance Settings"; }
        }

        public TableViewGridModel GridSummary
        {
            get { return _activityGridModel; }
        }

        public CellSelection Selection
        {
            get { return _cellSelection; }
            // A null assignment is ignored, so Selection never becomes null.
            set
            {
                if (value == null)
                    return;
                SetAndNotify(ref _cellSelection, value);
            }
        }

        public TextDocument TextDocument
        {
            get { return _textDocumentSource; }
        }
        #endregion


        #region Lifecycle 
        protected internal override void PageOpen()
        {
            // ViewOpen closes any existing preview first, so a repeated open replaces the old
            // table and view rather than leaving them undisposed.
            ViewOpen();
        }
        protected internal override void PageClose()
        {
            // Preview resources are released before the base class runs its own close handling.
            ViewClose();
            base.PageClose();
        }
        #endregion


        #region DocumentMode Property
        public WindowMode DocumentMode
        {
            // Stored under the key "Appearance/WindowMode" with MultiDocument as the default; the
            // setter raises no change notification.
            get { return SettingsContainer.UserSettings.GetValue<WindowMode>(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(WindowMode), WindowMode.MultiDocument); }
            set { SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(WindowMode), value); }
        }
        #endregion

        #region ColorMode Property
        public ColorMode ColorMode
        {
            get { return SettingsContainer.UserSettings.GetValue<ColorMode>(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(ColorMode), ColorMode.FollowWindows); }
            set { SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(ColorMode), value); }
        }
        #endregion

        #region ColorTheme Property
        public string ColorTheme
        {
            // Theme is kept by name, with "Purple" as the default.
            get { return SettingsContainer.UserSettings.GetValue<string>(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(ColorTheme), @"Purple"); }
            set { SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/" + nameof(ColorTheme), value); }
        }
        #endregion

        #region MaxColumnWidth Property
        public double MaxColumnWidthPerc
        {
            get { return SettingsContainer.UserSettings.GetValue<double>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxColumnWidthPerc), 90.0d); }
            // Clamped to 10..95 before storing, e.g. 120 is stored as 95 and 3 as 10; the
            // notification is raised only when SetValue returns true.
            set
            {
                value = Math.Max(10, value);
                value = Math.Min(95, value);
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxColumnWidthPerc), value))
                    RaisePropertyChanged(nameof(MaxColumnWidthPerc));
            }
        }
        #endregion

        #region MaxColumnWidthLoad Property
        public double MaxColumnWidthLoadPerc
        {
            get { return SettingsContainer.UserSettings.GetValue<double>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxColumnWidthLoadPerc), 50.0d); }
            // Same 10..95 clamp as MaxColumnWidthPerc, but with a default of 50.
            set
            {
                value = Math.Max(10, value);
                value = Math.Min(95, value);
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxColumnWidthLoadPerc), value))
                    RaisePropertyChanged(nameof(MaxColumnWidthLoadPerc));
            }
        }
        #endregion

        #region MaxRowHeight Property
        public double MaxRowHeightPerc
        {
            get { return SettingsContainer.UserSettings.GetValue<double>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxRowHeightPerc), 20.0d); }
            // Clamped to 5..50, e.g. 60 is stored as 50 and 2 as 5; default 20.
            set
            {
                value = Math.Max(5, value);
                value = Math.Min(50, value);
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(MaxRowHeightPerc), value))
                    RaisePropertyChanged(nameof(MaxRowHeightPerc));
            }
        }
        #endregion

        #region ShowRowNumbersYes Property
        /// <summary>
        /// Yes and No are two views of one stored flag: setting ShowRowNumbersNo to true stores
        /// false, and both properties read the same key.
        /// </summary>
        public bool ShowRowNumbersYes
        {
            get { return _ShowRowNumbers; }
            set { _ShowRowNumbers = value; }
        }
        #endregion
        #region ShowRowNumbersNo Property
        public bool ShowRowNumbersNo
        {
            get { return !_ShowRowNumbers; }
            set { _ShowRowNumbers = !value; }
        }
        #endregion
        #region ShowRowNumbers Property
        /// <summary>
        /// Private backing for the Yes/No pair; on a change it raises both names so the two bound
        /// controls update together.
        /// </summary>
        private bool _ShowRowNumbers
        {
            get { return SettingsContainer.UserSettings.GetValue<bool>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/ShowRowNumbers", true); }
            set
            {
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/ShowRowNumbers", value))
                {
                    RaisePropertyChanged(nameof(ShowRowNumbersYes));
                    RaisePropertyChanged(nameof(ShowRowNumbersNo));
                }
            }
        }
        #endregion

        #region RowNumberOffset Property
        public int RowNumberOffset
        {
            get { return SettingsContainer.UserSettings.GetValue<int>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(RowNumberOffset), 1); }
            // Not clamped; when the stored value changes, the preview grid gets the new offset and
            // is refreshed so its row numbers show the new start.
            set
            {
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(RowNumberOffset), value))
                {
                    _activityGridModel.RowNumberOffset = value;
                    _activityGridModel.NotifyRefresh();
                }
            }
        }
        #endregion

        #region DefaultLineSizeMode Property
        public LineSizeMode DefaultLineSizeMode
        {
            get { return SettingsContainer.UserSettings.GetValue<LineSizeMode>(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(DefaultLineSizeMode), LineSizeMode.FixedSizeLine); }
            set { SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/Defaults/" + nameof(DefaultLineSizeMode), value); }
        }
        #endregion

        #region GridMainFontInfo Property
        public FontInfo GridMainFontInfo
        {
            // The default is produced by a factory, so a new Calibri FontInfo is built whenever no
            // value is stored.
            get { return SettingsContainer.UserSettings.GetValue(nameof(OptionEntryCategories.Appearance) + @"/GridMain/Font", () => new FontInfo(@"Calibri")); }
            set
            {
                // Both the font and its derived description are notified, because
                // GridMainFontDescription has no setter of its own to raise a change.
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/GridMain/Font", value))
                {
                    RaisePropertyChanged(nameof(GridMainFontInfo));
                    RaisePropertyChanged(nameof(GridMainFontDescription));
                }
            }
        }
        public string GridMainFontDescription
        {
            // Recomputed from GridMainFontInfo on every read.
            get { return FontInfoHelper.ToDescription(GridMainFontInfo); }
        }
        #endregion

        #region CellEditFontInfo Property
        public FontInfo CellEditFontInfo
        {
            get { return SettingsContainer.UserSettings.GetValue(nameof(OptionEntryCategories.Appearance) + @"/EditMain/Font", () => new FontInfo(@"Calibri")); }
            set
            {
                // Uses the "EditMain" key path, separate from the grid font, and notifies the
                // description as well for the same reason.
                if (SettingsContainer.UserSettings.SetValue(nameof(OptionEntryCategories.Appearance) + @"/EditMain/Font", value))
                {
                    RaisePropertyChanged(nameof(CellEditFontInfo));
                    RaisePropertyChanged(nameof(CellEditFontDescription));
                }
            }
        }
        public string CellEditFontDescription
        {
            get { return FontInfoHelper.ToDescription(CellEditFontInfo); }
        }

        #endregion

        #region Theme Property
        public List<ThemeItem> ListThemes
        {
            get
            {
                // Built once per page model: themes are ordered by accent hue, then accent
                // brightness, then accent name, so two themes with equal hue are ordered by
                // brightness.
                if (_listThemes == null)
                {
                    _listThemes = ThemeApplicator.ListThemes()
                        .OrderBy(item => item.AccentHSB.Hue)
                        .ThenBy(item => item.AccentHSB.Brightness)
                        .ThenBy(item => item.AccentName)
                        .ToList();
                }
                return _listThemes;
            }
        }
        #endregion

        #region ColorModes Property
        public ListEntryCollection<ColorMode> ColorModes
        {
            get { return _listColorModes; }
        }
        #endregion

        #region CommandDefaultReset Property
        public WelmeLio.Core.MVVM.Helper.RelayCommand CommandDefaultReset
        {
            // The command is created on first access and reused after that.
            get { return _relayCmdDefaultReset ?? (_relayCmdDefaultReset = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionDefaultReset)); }
        }

        /// <summary>
        /// Each value goes through its property setter, so clamping and notifications apply; row
        /// number settings are not touched here and are reset by the grid command.
        /// </summary>
        private void ActionDefaultReset(object objParam)
        {
            MaxColumnWidthPerc = 90.0d;
            MaxColumnWidthLoadPerc = 50.0d;
            DefaultLineSizeMode = LineSizeMode.FixedSizeLine;
            MaxRowHeightPerc = 20.0d;
        }
        #endregion

        #region CommandGridMainReset Property
        public WelmeLio.Core.MVVM.Helper.RelayCommand CommandGridMainReset
        {
            get { return _relayCmdGridMainReset ?? (_relayCmdGridMainReset = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionGridMainReset)); }
        }

        private void ActionGridMainReset(object objParam)
        {
            // The assignments go through the setters, so the RowNumberOffset change is also pushed
            // into the preview grid.
            GridMainFontInfo = new FontInfo(@"Calibri");
            this._ShowRowNumbers = true;
            this.RowNumberOffset = 1;
        }
        #endregion

        #region CommandGridMainFont Property
        public WelmeLio.Core.MVVM.Helper.RelayCommand CommandGridMainFont
        {
            get { return _relayCmdGridMainFont ?? (_relayCmdGridMainFont = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionGridMainFont)); }
        }

        private void ActionGridMainFont(object objParam)
        {
            // The dialog starts from the current grid font.
            MsgShowChooseFont msg = new MsgShowChooseFont
            {
                Title = "Choose Grid Font",
                FontInfo = this.GridMainFontInfo
            };
            // SendOne returning true means the message was handled; Proceed then tells whether the
            // user confirmed, and only both together store a new font.
            if (WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Mediator.SendOne(this, msg))
                if (msg.Proceed)
                {
                    GridMainFontInfo = new FontInfo(msg.FontInfo);
                    // Columns are sized again after the font change so the preview measures its
                    // text with the new font.
                    this._activityGridModel.AutoSizeColumns();
                }
        }
        #endregion

        #region CommandCellEditReset Property
        public WelmeLio.Core.MVVM.Helper.RelayCommand CommandCellEditReset
        {
            get { return _relayCmdCellEditReset ?? (_relayCmdCellEditReset = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionCellEditReset)); }
        }

        private void ActionCellEditReset(object objParam)
        {
            CellEditFontInfo = new FontInfo(@"Calibri");
        }
        #endregion

        #region CommandCellEditFont Property
        public WelmeLio.Core.MVVM.Helper.RelayCommand CommandCellEditFont
        {
            get { return _relayCmdCellEditFont ?? (_relayCmdCellEditFont = new WelmeLio.Core.MVVM.Helper.RelayCommand(ActionCellEditFont)); }
        }

        private void ActionCellEditFont(object objParam)
        {
            MsgShowChooseFont msg = new MsgShowChooseFont
            {
                Title = "Choose Grid Font",
                FontInfo = this.CellEditFontInfo
            };
            // The same mediator pattern as the grid font, but without resizing the preview grid.
            if (WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Mediator.SendOne(this, msg))
                if (msg.Proceed)
                    CellEditFontInfo = new FontInfo(msg.FontInfo);
        }
        #endregion


        #region Private Methods 
        private void ViewOpen()
        {
            // Clearing first releases any earlier table and view before new ones are built.
            ViewClose();
            _tableSummary = InitialisePreview();
            // The null-conditional leaves the view null if no table was built.
            _viewSummary = _tableSummary?.CreateSimpleView();

            _textDocumentSource.Text = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Congue nisi vitae suscipit tellus mauris.\n\nMauris a diam maecenas sed. Eu volutpat odio facilisis mauris. Nullam non nisi est sit amet facilisis. Habitasse platea dictumst quisque sagittis purus sit. Urna et pharetra pharetra massa massa ultricies. Varius morbi enim nunc faucibus a pellentesque sit amet porttitor. Imperdiet massa tincidunt nunc pulvinar sapien et ligula.\n\nRutrum quisque non tellus orci ac auctor augue mauris augue. In nulla posuere sollicitudin aliquam ultrices.";

            // The data source is assigned before AutoSizeColumns and SetFrozenColumn, which act on
            // the grid's current data.
            _activityGridModel.DataSource = _viewSummary;
            _activityGridModel.CommandHandler = GridCommandHandler;
            this._activityGridModel.AutoSizeColumns();
            this._activityGridModel.SetFrozenColumn(0);
        }

        /// <summary>
        /// The grid is detached before disposal so it never holds a disposed view; the view goes
        /// before the table it was created from. Calling this with nothing open only clears the
        /// grid fields.
        /// </summary>
        private void ViewClose()
        {
            _activityGridModel.CommandHandler = null;
            _activityGridModel.DataSource = null;
            if (_viewSummary != null)
            {
                _viewSummary.Dispose();
                _viewSummary = null;
            }
            if (_tableSummary != null)
            {
                _tableSummary.Dispose();
                _tableSummary = null;
            }
        }

        /// <summary>
        /// Returns false for every command and cell, so no grid command is reported as handled by
        /// this page.
        /// </summary>
        private bool GridCommandHandler(CommandAction commandAction, Cell address)
        {
            return false;
        }

        /// <summary>
        /// Builds a four-column sample table: Name and Description as text, Date as date, Number as
        /// number. Column adds are bracketed by BeginEdit and EndEdit.
        /// </summary>
        private Table InitialisePreview()
        {
            Table tableSummary = new Table();
            tableSummary.Columns.BeginEdit();
            tableSummary.Columns.Add(@"Name", TextType.Text);
            tableSummary.Columns.Add(@"Description", TextType.Text);
            tableSummary.Columns.Add(@"Date", TextType.Date);
            tableSummary.Columns.Add(@"Number", TextType.Number);
            tableSummary.Columns.EndEdit();

            Row row;

            row = tableSummary.CreateRow();
            row[@"Name"] = "One";
            // Values are stored as strings formatted with the current culture, so the preview
            // shows local date and number formats.
            row[@"Date"] = DateTime.Now.ToString(System.Globalization.CultureInfo.CurrentCulture);
            row[@"Number"] = 10.00M.ToString(System.Globalization.CultureInfo.CurrentCulture);
            tableSummary.Rows.Add(row);

            row = tableSummary.CreateRow();
            row[@"Name"] = "Two";
            // 365.25 days is about one year back; row Three uses the same span forward, and rows
            // Four and Five use 182.625 days, about half a year.
            row[@"Date"] = (DateTime.Now - TimeSpan.FromDays(365.25)).ToString(System.Globalization.CultureInfo.CurrentCulture);
            row[@"Number"] = 20.00M.ToString(System.Globalization.CultureInfo.CurrentCulture);
            tableSummary.Rows.Add(row);

            row = tableSummary.CreateRow();
            row[@"Name"] = "Three";
            row[@"Date"] = (DateTime.Now + TimeSpan.FromDays(365.25)).ToString(System.Globalization.CultureInfo.CurrentCulture);
            row[@"Number"] = 30.00M.ToString(System.Globalization.CultureInfo.CurrentCulture);
            tableSummary.Rows.Add(row);

            row = tableSummary.CreateRow();
            row[@"Name"] = "Four";
            // A two-line description and a Number cell that is not numeric give the preview a
            // multi-line cell and a non-number value.
            row[@"Description"] = "The quick brown fox jumps\nover the lazy dog.";
            row[@"Date"] = (DateTime.Now - TimeSpan.FromDays(182.625)).ToString(System.Globalization.CultureInfo.CurrentCulture);
            row[@"Number"] = "????";
            tableSummary.Rows.Add(row);

            row = tableSummary.CreateRow();
            // Row Five has a two-line Name and a negative number.
            row[@"Name"] = "Five\nSix";
            row[@"Date"] = (DateTime.Now + TimeSpan.FromDays(182.625)).ToString(System.Globalization.CultureInfo.CurrentCulture);
            row[@"Number"] = (-30.00M).ToString(System.Globalization.CultureInfo.CurrentCulture);
            tableSummary.Rows.Add(row);

            return tableSummary;
        }
        #endregion
    }
}
