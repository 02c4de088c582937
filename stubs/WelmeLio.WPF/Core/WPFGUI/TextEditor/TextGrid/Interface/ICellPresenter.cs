// Replacement for the framework's text-grid presenter contracts (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface); called members only.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface
{
    /// <summary>What the grid asks a model to fill in for one cell or header: its place.</summary>
    public interface ICellPresenter
    {
        int Row { get; }

        int Column { get; }
    }

    /// <summary>A change laid over presented cells (highlight, italic, replaced text...).</summary>
    public interface ICellPresentEffect
    {
        void Apply(ICellPresenter cellPresenter);
    }
}
