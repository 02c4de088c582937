/*
 * Presentation effect that previews a drag-fill: each text cell in the fill region shows its
 * would-be text in italics. For every text cell it checks, through DragFillMapper, whether the
 * cell lies in the area between the fixed source rectangle and the current selection bounds. It
 * then asks the grid model for the text to show there.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

using DataEdit.Engine.Mapper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects
{
    public class DragFillEffect : ICellPresentEffect
    {
        private readonly GridView.Shared.GridViewModel _gridModel;

        private readonly ITextGridView _gridView;

        /// <summary>
        /// The rectangle the fill is dragged from. It is fixed for the effect's lifetime, while the
        /// selection it is compared against changes as the user drags.
        /// </summary>
        private readonly CellRect _source;

        public DragFillEffect(
            GridView.Shared.GridViewModel gridModel,
            ITextGridView gridView,
            CellRect source)
        {
            _gridModel = gridModel;
            _gridView = gridView;
            _source = source;
        }

        public void Apply(
            ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterCellText cellText)
            {
                return;
            }

            // GridSelection is read from the concrete TextGridControl, so with any other
            // ITextGridView implementation this effect changes nothing.
            if (_gridView is not TextGridControl textGridControl)
            {
                return;
            }

            if (!DragFillMapper.IsFillCell(
                    _source,
                    textGridControl.GridSelection.Bounds,
                    cellPresenter.Row,
                    cellPresenter.Column))
            {
                return;
            }

            // If the grid model cannot produce a fill value for the cell, the cell keeps its real
            // text and normal style.
            if (!_gridModel.TryDragFillText(
                    _source,
                    cellPresenter.Row,
                    cellPresenter.Column,
                    out var text))
            {
                return;
            }

            cellText.CellText = text;
            cellText.IsItalic = true;
        }
    }
}
