// Replacement for the framework's presenter-state helper (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper); called members only.
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper
{
    public static class CellStateHelper
    {
        /// <summary>True when the cell is presented only to measure it (a sample, not real data).</summary>
        public static bool IsMeasurement(this CellState cellState)
        {
            return cellState == CellState.Measurement;
        }
    }
}
