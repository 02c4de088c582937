/*
 * Backs the Default Settings options page. Each property reads its value from a settings store
 * under a "Defaults/..." key, falling back to a default, and writes back through SetValue, raising
 * change notification only when SetValue returns true. Encoding, separator and extra-line defaults
 * live in ApplicationSettings, while the auto-detect switches for files and clipboard live in
 * UserSettings. The two ListEntryCollection fields supply the drop-down choices for encoding and
 * line separator. Each ...Enabled property mirrors its parent Enable switch, so bindings for the
 * dependent options can track it.
 */
using DataApp.Shared.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Extensions;

using DataApp.Shared.Engine.FormatList.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages;

public class OptionPageDefaultsModel : OptionPageBase
{
    /// <summary>
    /// Choice list for the Encoding drop-down; it is filled through the factory given in the
    /// constructor and exposed unchanged by EncodingsSupported.
    /// </summary>
    private readonly ListEntryCollection<TextFileEncoding.EncodingSupported> _listEndodings;
    private readonly ListEntryCollection<LineBreak.Format> _listLineSeperators;

    public OptionPageDefaultsModel(ISettingsContainer settingsContainer) : base(settingsContainer)
    {
        // Each collection receives a delegate rather than a ready list, so its entries come from
        // DropDownLists whenever the collection invokes it.
        _listEndodings = new(()=> DropDownLists.GetTextFileEncoding(false));
        _listLineSeperators = new(()=> DropDownLists.GetLineSeperators());
    }

    public override string Title => "Default Settings";

    public TextFileEncoding.EncodingSupported Encoding
    {
        // Falls back to UTF8 when no value is stored under the key.
        get => SettingsContainer.ApplicationSettings.GetValue("Defaults/Encoding", TextFileEncoding.EncodingSupported.UTF8);

        set
        {
            // Notification is raised only when SetValue returns true.
            if (SettingsContainer.ApplicationSettings.SetValue("Defaults/Encoding", value))
            {
                RaisePropertyChanged(nameof(Encoding));
            }
        }
    }

    public LineBreak.Format CellSeperator
    {
        // Shares the LineBreak.Format type and the CRLF default with LineSeperator but is stored
        // under its own key.
        get => SettingsContainer.ApplicationSettings.GetValue("Defaults/CellSeperator", LineBreak.Format.CRLF);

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
        get => SettingsContainer.ApplicationSettings.GetValue("Defaults/LineSeperator", LineBreak.Format.CRLF);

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
        // Defaults to false, so no extra line is appended unless the user turns this on.
        get => SettingsContainer.ApplicationSettings.GetValue("Defaults/AppendExtraLine", false);

        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Defaults/AppendExtraLine", value))
            {
                RaisePropertyChanged(nameof(AppendExtraLine));
            }
        }
    }
    #region Auto Detect
    public bool AutoDetectFileEnable
    {
        // UserSettings, not ApplicationSettings, holds this value and the other auto-detect
        // values.
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/Enable", true);

        set
        {
            // A change here raises notification for the two dependent ...Enabled properties, which
            // read this value back.
            if (SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/Enable", value))
            {
                RaisePropertyChanged(nameof(AutoDetectFileUseProfileOpenCloseEnabled));
                RaisePropertyChanged(nameof(AutoDetectFileUseProfileEscapeEnabled));
            }
        }
    }

    public bool AutoDetectFileUseProfileOpenClose
    {
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/UseProfileOpenClose", true);

        // Writes without raising notification, and the return value of SetValue is not used.
        set => SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/UseProfileOpenClose", value);
    }

    public bool AutoDetectFileUseProfileOpenCloseEnabled => AutoDetectFileEnable;

    public bool AutoDetectFileUseProfileEscape
    {
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/UseProfileEscape", false);

        set => SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/UseProfileEscape", value);
    }

    public bool AutoDetectFileUseProfileEscapeEnabled => AutoDetectFileEnable;

    public string AutoDetectFileExtensions
    {
        // Defaults to "csv" when nothing is stored.
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectFile/Extensions", "csv");

        set => SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectFile/Extensions", value);
    }

    public bool AutoDetectClipboardEnable
    {
        // The fallback is computed: clipboard detection starts enabled only when the local list
        // separator is a comma, so "," gives true and ";" gives false.
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/Enable", DataProfileHelper.LocalListSeparator == ",");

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
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileOpenClose", true);

        set => SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectClipboard/UseProfileOpenClose", value);
    }

    public bool AutoDetectClipboardUseProfileOpenCloseEnabled => AutoDetectClipboardEnable;

    public bool AutoDetectClipboardUseProfileEscape
    {
        get => SettingsContainer.UserSettings.GetValue("Defaults/AutoDetectClipboard/UseProfileEscape", false);

        set => SettingsContainer.UserSettings.SetValue("Defaults/AutoDetectClipboard/UseProfileEscape", value);
    }

    public bool AutoDetectClipboardUseProfileEscapeEnabled => AutoDetectClipboardEnable;

    #endregion

    public ListEntryCollection<TextFileEncoding.EncodingSupported> EncodingsSupported => _listEndodings;

    /// <summary>
    /// Always true, so the encoding choice is never disabled from this page.
    /// </summary>
    public bool EnableEncodings => true;
        
    public ListEntryCollection<LineBreak.Format> LineSeperators => _listLineSeperators;

    /// <summary>
    /// Nothing to prepare on open, because every property reads the settings store on each access.
    /// </summary>
    protected internal override void PageOpen()
    {

    }

    protected internal override void PageClose() => base.PageClose();
}
