/*
 * Backs the File Settings options page by reading and writing UserSettings keys under "File/".
 * Defaults are 128 for the cell size, true for change prompts and 10 for each recent list. Numeric
 * setters pass the value through a cleaning helper before it is stored. The change-prompt flag is
 * also offered as a Yes/No pair of inverse booleans.
 */
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;
using WelmeLio.Core.Text.Parsing.Constant;
using WelmeLio.Core.WPFGUI.Common;


namespace DataEdit.WPFGUI.ViewWindow.Options.Pages;

public class OptionPageFileModel : OptionPageBase
{
    public OptionPageFileModel(ISettingsContainer settingsContainer) : base(settingsContainer)
    {
    }

    public override string Title => "File Settings";

    protected internal override void PageOpen()
    {
    }

    protected internal override void PageClose() => base.PageClose();

    public int MaxCellSize
    {
        get => SettingsContainer.UserSettings.GetValue("File/MaxCellSize", 128);
        set
        {
            // CleanMaxCellSize normalises the input first, so the stored value can differ from the
            // one typed; no change notification is raised.
            value = ParserConstants.CleanMaxCellSize(value);
            SettingsContainer.UserSettings.SetValue("File/MaxCellSize", value);
        }
    }

    public bool PromptFileChange
    {
        get => SettingsContainer.UserSettings.GetValue("File/PromptFileChange", true);
        set
        {
            // The Yes and No views both derive from this flag, so both are notified together.
            if (SettingsContainer.UserSettings.SetValue("File/PromptFileChange", value))
            {
                RaisePropertyChanged(nameof(PromptFileChangeYes));
                RaisePropertyChanged(nameof(PromptFileChangeNo));
            }
        }
    }

    public bool PromptFileChangeYes
    {
        get => PromptFileChange;
        set => PromptFileChange = value;
    }

    public bool PromptFileChangeNo
    {
        get => !PromptFileChange;
        // Setting No to true stores false, which keeps the pair mutually exclusive.
        set => PromptFileChange = !value;
    }

    public int MaxRecentLocations
    {
        get => SettingsContainer.UserSettings.GetValue("File/MaxRecentLocations", 10);
        set
        {
            // Both recent-entry limits share the same cleaning rule from MRUConstants.
            value = MRUConstants.CleanMaxRecentEntries(value);
            SettingsContainer.UserSettings.SetValue("File/MaxRecentLocations", value);
        }
    }
    public int MaxRecentFiles
    {
        get => SettingsContainer.UserSettings.GetValue("File/MaxRecentFiles", 10);
        set
        {
            value = MRUConstants.CleanMaxRecentEntries(value);
            SettingsContainer.UserSettings.SetValue("File/MaxRecentFiles", value);
        }
    }
}
