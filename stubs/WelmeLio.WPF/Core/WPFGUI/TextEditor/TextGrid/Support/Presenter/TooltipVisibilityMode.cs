// Replacement for the framework's presenter tooltip modes (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter); the names its callers use.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter
{
    /// <summary>When a presented cell shows its tooltip text.</summary>
    public enum TooltipVisibilityMode
    {
        /// <summary>Never.</summary>
        Disabled,

        /// <summary>Always, when there is tooltip text.</summary>
        Enabled,

        /// <summary>Only when the text does not fit the cell.</summary>
        OnOverflow
    }
}
