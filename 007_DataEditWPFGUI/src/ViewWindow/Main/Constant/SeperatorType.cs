/*
 * Separator choice: specific text, a tab, or a line break.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum SeperatorType
    {
        Specific,
        Tab,
        LineBreak
    }
}
