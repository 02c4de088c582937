/*
 * Previews an edit of the selected cells. While the effect is applied, every simple cell inside
 * the selection bounds is drawn in italics showing the pending text instead of its own content.
 * The text is stored here, and the whole grid is invalidated whenever it changes so the preview is
 * repainted.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects
{
    using System;

    public class CellEditEffect : ICellPresentEffect
    {
        private string _selectText = string.Empty;

        private readonly GridViewModel _gridModel;

        public CellEditEffect(GridViewModel gridModel)
        {
            _gridModel = gridModel;
        }

        public string SelectText
        {
            get => _selectText;
            set
            {
                // Equal text is ignored, so repeated assignments of the same value do not redraw
                // the whole grid.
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
            if (cellPresenter is not CellPresenterCellSimple cpch)
                return;

            if (!_gridModel.GridView.Selection.Bounds.Contains(cellPresenter.Column, cellPresenter.Row))
                return;

            cpch.CellText = _selectText;
            cpch.IsItalic = true;
        }
    }
}
