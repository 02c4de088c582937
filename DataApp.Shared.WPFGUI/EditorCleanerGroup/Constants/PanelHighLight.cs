using System;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants
{
    /// <summary>
    /// How an editor section is shown; the flags combine.
    /// </summary>
    [Flags]
    public enum PanelHighLight
    {
        None = 0,
        Selected = 1,
        Highlight = 2,
        Primary = 4,
    }
}
