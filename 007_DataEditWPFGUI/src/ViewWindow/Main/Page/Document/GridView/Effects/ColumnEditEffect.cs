/*
 * Previews a rename of the selected columns. Every column header whose column lies in the
 * selection bounds shows the pending name in italics. Changing the name invalidates the whole grid
 * so the headers are repainted with it.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects
{
    public class ColumnEditEffect : ICellPresentEffect
    {
        private string _selectText = string.Empty;

        private readonly GridViewModel _gridModel;

        public ColumnEditEffect(GridViewModel gridModel)
        {
            _gridModel = gridModel;
        }

        public string SelectText
        {
            get => _selectText;
            set
            {
                if (!Equals(_selectText, value))
                {
                    _selectText = value;

                    // Force redraw
                    _gridModel.InvalidateAll();
                }
            }
        }

        public void Apply(ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterColumnHeader cpch)
                return;

            // Only the column range is checked, so a selection covering any rows marks its whole
            // columns.
            if (!_gridModel.GridView.Selection.Bounds.ContainsColumn(cellPresenter.Column))
                return;

            cpch.ColumnName = _selectText;
            cpch.IsItalic = true;
        }
    }
}
