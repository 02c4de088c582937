/*
 * Presentation effect that colours text cells matched by a compiled filter's preview test, so
 * matches stand out in the grid. It maps each presenter's row and column indexes into the source
 * View and asks the filter whether that row and column match. A match sets the background to the
 * highlight colour, or to the muted colour when Muted is set. The highlight scheme is read once,
 * in the constructor.
 */
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;

using DataEdit.Engine.FilterFrame.Compiled.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects
{
    public class FilterHighlightEffect : ICellPresentEffect
    {
        #region Members

        /// <summary>
        /// The view whose Rows and Columns collections the presenter's row and column indexes are
        /// resolved against.
        /// </summary>
        private readonly View _viewSource;

        /// <summary>
        /// Taken from the application's visual service when that service is a
        /// DataEditAppVisualService with a scheme; otherwise a default scheme is created.
        /// </summary>
        private readonly GridSchemeHighlight _gridSchemeHighlight;

        private bool _muted;

        /// <summary>
        /// While this is null, no cell is highlighted.
        /// </summary>
        private IFilterCompiled? _filterCompiled;

        #endregion

        #region Constructors

        public FilterHighlightEffect(View viewSource)
        {
            _viewSource = viewSource;
            _gridSchemeHighlight = (ApplicationInstance.Current.Services
                .Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight
                    ?? GridSchemeHighlight.CreateSchema();
        }

        #endregion

        #region Properties

        public IFilterCompiled? Filter
        {
            get => _filterCompiled;

            set
            {
                // Assigning a new filter only stores it; nothing in this class repaints the grid
                // afterwards.
                if (!Equals(value, _filterCompiled))
                {
                    _filterCompiled = value;
                }
            }
        }

        public bool Muted
        {
            get => _muted;

            // Like Filter, changing this only affects cells drawn after the change.
            set
            {
                _muted = value;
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

            // Presenter indexes outside the view, such as a row past the last one, are skipped, so
            // the indexers below stay in range.
            if (!_viewSource.Columns.IsIndexInRange(cellText.Column))
            {
                return;
            }

            if (!_viewSource.Rows.IsIndexInRange(cellText.Row))
            {
                return;
            }

            // The row index is passed along with the row object so that the filter can test by
            // position as well.
            if (_IsAnyMatch(
                    _viewSource.Rows[cellText.Row],
                    cellText.Row,
                    _viewSource.Columns[cellText.Column]))
            {
                // Only matching cells are touched; for other cells, whatever background earlier
                // effects set is left as it is.
                cellText.BackgroundColor = _muted ? _gridSchemeHighlight.HighlightColorMuted : _gridSchemeHighlight.HighlightColor;
            }
        }

        #endregion

        #region Support Functions

        private bool _IsAnyMatch(
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row rowSource, 
            int rowIndex,
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column)
        {
            if (_filterCompiled == null)
            {
                return false;
            }

            return _filterCompiled.IsPreviewMatch(rowSource, rowIndex, column);
        }

        #endregion
    }
}
