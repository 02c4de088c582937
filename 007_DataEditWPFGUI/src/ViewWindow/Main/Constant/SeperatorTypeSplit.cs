/*
 * Split separator: plain text, regular expression, tab or line break.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum SeperatorTypeSplit
    {
        Text,
        Regular_Expression,
        Tab,
        LineBreak
    }
}
