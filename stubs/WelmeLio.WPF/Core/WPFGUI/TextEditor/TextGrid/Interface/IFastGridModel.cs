// Replacement for the framework's text-grid model contract (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface); called members only.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface
{
    /// <summary>
    /// What a grid tells of its columns' layout.
    /// </summary>
    public interface IFastGridModel
    {
        int ColumnCount { get; }

        double GetColumnWidth(int column);
    }
}
