// Replacement for the framework's text-grid row height modes (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant); the names its callers use.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant
{
    /// <summary>
    /// How the grid sizes its rows: one line, several lines, wrapped text, a fixed size or the
    /// content's height.
    /// </summary>
    public enum LineSizeMode
    {
        Single,
        Line,
        Multi,
        MultiLine,
        Lines,
        Wrap,
        Size,
        FixedSize,
        FixedSizeLine,
        AutoFit,
        AutoHeight,
        SizeToContent,
        SizeToContentMultiline,
        RowSpacingAdd
    }
}
