namespace DataEdit.Extensions.WPFGUI.ViewWindow.Main.Model;

/// <summary>
/// DataItem update action status.
/// </summary>
public enum UpdateAction
{
    /// <summary>
    /// No change
    /// </summary>
    None = 0,

    /// <summary>
    /// Item was added
    /// </summary>
    Add = 1,

    /// <summary>
    /// Item was removed
    /// </summary>
    Remove = 2,
}
