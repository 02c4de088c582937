/*
 * Highlights the cells that a compiled filter would match, as a preview on the grid. For each
 * simple cell whose row and column indices lie inside the view, the row, its index and the column
 * are passed to the filter's IsPreviewMatch. A hit sets the background to the highlight colour, or
 * to its muted form when Muted is set. The colour scheme comes from the application's visual
 * service, or from a newly created scheme when that service is not a DataEditAppVisualService.
 */
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects
{
    public class FilterHighlightEffect : ICellPresentEffect
    {
        private readonly View _viewSource;
        private readonly GridSchemeHighlight _gridSchemeHighlight;
        private bool _muted;
        private IFilterCompiled _filterCompiled;

        public FilterHighlightEffect(View viewSource)
        {
            _viewSource = viewSource;
            _gridSchemeHighlight = (ZoneManager.ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
        }

        public IFilterCompiled Filter
        {
            get => _filterCompiled;
            set
            {
                // Neither Filter nor Muted invalidates the grid, so a change shows only when cells
                // are next drawn.
                if (Equals(value, _filterCompiled))
                    return;
                _filterCompiled = value;
            }
        }

        public bool Muted
        {
            get => _muted;
            set => _muted = value;
        }

        public void Apply(ICellPresenter cellPresenter)
        {
            if (cellPresenter is not CellPresenterCellSimple cpch)
                return;
            // These index checks protect the view lookups below when a cell is drawn beyond the
            // view's current rows or columns.
            if (!_viewSource.Columns.IsIndexInRange(cpch.Column))
                return;
            if (!_viewSource.Rows.IsIndexInRange(cpch.Row))
                return;
            //
            if (_IsAnyMatch(_viewSource.Rows[cpch.Row], cpch.Row, _viewSource.Columns[cpch.Column]))
                cpch.BackgroundColor = _muted ? _gridSchemeHighlight.HighlightColorMuted : _gridSchemeHighlight.HighlightColor;
        }

        private bool _IsAnyMatch(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row rowSource, int rowIndex, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column)
        {
            // When no filter is assigned, no cell is highlighted.
            if (_filterCompiled is null)
                return false;
            return _filterCompiled.IsPreviewMatch(rowSource, rowIndex, column);
        }
    }
}
