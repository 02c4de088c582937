// Replacement for the framework's text-grid view contract (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface); called members only.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface
{
    /// <summary>A grid control showing a model: redrawn on request, with the value being edited.</summary>
    public interface ITextGridView
    {
        /// <summary>Presents every visible cell again.</summary>
        void InvalidateAll();

        /// <summary>The text in the cell or column editor while an edit is open.</summary>
        string EditingCellValue { get; set; }
    }
}
