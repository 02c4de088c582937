/*
 * Cell presentation effect that shows pending edit text in italics in every text cell inside the
 * current selection. Apply rewrites each qualifying presenter as it is drawn. The SelectText
 * setter asks the shared grid model to invalidate everything, so the preview can follow the text
 * as it changes.
 */
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects
{
    public class CellEditEffect : ICellPresentEffect
    {
        #region Members

        private readonly GridView.Shared.GridViewModel _gridModel;

        /// <summary>
        /// This text replaces the displayed content of selected cells. It starts empty, so until it
        /// is set, selected cells are shown blank and in italics.
        /// </summary>
        private string _selectText = string.Empty;

        #endregion

        #region Constructors    

        public CellEditEffect(
            GridView.Shared.GridViewModel gridModel)
        {
            _gridModel = gridModel;
        }

        #endregion

        #region Properties   

        public string SelectText
        {
            get => _selectText;

            set
            {
                // The grid is invalidated only when the text really changes, which avoids a full
                // repaint when the same string is assigned again.
                if (!Equals(_selectText, value))
                {
                    _selectText = value;
                    _gridModel.InvalidateAll();
                }
            }
        }

        #endregion

        #region Implement ICellPresentEffect

        public void Apply(
            ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterCellText cellText)
            {
                return;
            }

            // Note the argument order: column first, then row. Example: if the bounds span columns
            // 1 to 2 and rows 3 to 5, the cell at column 2, row 4 is rewritten, and the cell at
            // column 3, row 4 is left unchanged.
            if (!_gridModel.GridView.Selection.Bounds.Contains(cellPresenter.Column, cellPresenter.Row))
            {
                return;
            }
            cellText.CellText = _selectText;
            cellText.IsItalic = true;
        }

        #endregion

    }
}
