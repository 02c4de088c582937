// Replacement for the framework's multi-line text effects (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects); called members only.
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects
{
    /// <summary>Shows column names that hold more than one line in the given text colour.</summary>
    public class MultiLineEffectColumn : ICellPresentEffect
    {
        private readonly Color _textColor;

        public MultiLineEffectColumn(Color textColor)
        {
            _textColor = textColor;
        }

        public void Apply(ICellPresenter cellPresenter)
        {
            if (cellPresenter is CellPresenterColumnHeader header && MultiLine.Holds(header.CellText))
            {
                header.TextColor = _textColor;
            }
        }
    }

    /// <summary>Shows cells that hold more than one line in the given text colour.</summary>
    public class MultiLineEffectCell : ICellPresentEffect
    {
        private readonly Color _textColor;

        public MultiLineEffectCell(Color textColor)
        {
            _textColor = textColor;
        }

        public void Apply(ICellPresenter cellPresenter)
        {
            if (cellPresenter is CellPresenterCellSimple cell && MultiLine.Holds(cell.CellText))
            {
                cell.TextColor = _textColor;
            }
        }
    }

    internal static class MultiLine
    {
        public static bool Holds(string text)
        {
            return text != null && (text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0);
        }
    }
}
