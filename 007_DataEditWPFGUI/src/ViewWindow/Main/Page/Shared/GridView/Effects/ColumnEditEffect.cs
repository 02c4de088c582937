/*
 * Presentation effect that previews a new column name in italics on the header of every column
 * covered by the current selection. Setting SelectText stores the name and invalidates the whole
 * grid model. Apply then replaces the header text only for column-header presenters inside the
 * selection.
 */
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects
{
    public class ColumnEditEffect : ICellPresentEffect
    {
        #region Members

        private readonly GridView.Shared.GridViewModel _gridModel;

        /// <summary>
        /// Holds the preview name; while it is empty, selected headers are shown blank and in
        /// italics.
        /// </summary>
        private string _selectText = string.Empty;

        #endregion

        #region Constructors    

        public ColumnEditEffect(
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
                // Assigning the same name again does nothing, which avoids a needless full
                // invalidation.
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
            if (cellPresenter is not CellPresenterColumnHeader cellText)
            {
                return;
            }

            // Only the column is checked, so any header whose column falls within the selection's
            // column span qualifies, whatever rows the selection covers.
            if (!_gridModel.GridView.Selection.Bounds.ContainsColumn(cellPresenter.Column))
            {
                return;
            }
            cellText.ColumnName = _selectText;
            cellText.IsItalic = true;
        }

        #endregion

    }
}
