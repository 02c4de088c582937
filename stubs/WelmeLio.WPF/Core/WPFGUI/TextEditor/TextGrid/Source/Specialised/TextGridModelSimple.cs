// Replacement for the framework's text-grid model base (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised); called members only.
using System.Collections.Generic;
using System.Linq;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised
{
    /// <summary>
    /// The model behind a text grid: it gives the grid its size and presents each cell and header
    /// on request (the Present* methods, then the effect lists on top), and it is told about
    /// edits, drag fills, width changes and commands. Layout requests (frozen rows and columns,
    /// sizes, fonts, row height, scrolling, editors) are kept here and passed on to the grids that
    /// show the model (the attached views).
    /// </summary>
    public class TextGridModelSimple : BaseComponentViewModel, IFastGridModel
    {
        private readonly List<ITextGridView> _views = new List<ITextGridView>();
        private int _holdNotify;
        private bool _pendingNotify;
        private int? _frozenColumns;
        private int? _frozenRows;
        private bool _rowHeaderVisible = true;
        private double _maxColumnWidthPerc = 0.9;
        private double _maxRowHeightPerc = 0.2;
        private LineSizeMode _rowHeightMode = LineSizeMode.FixedSize;
        private double _fontSize = 12;
        private Dictionary<object, double> _columnWidths = new Dictionary<object, double>();

        public TextGridModelSimple()
        {
        }

        public TextGridModelSimple(ZoneBase modelZone)
            : base(modelZone)
        {
        }

        public TextGridModelSimple(IViewModel parent)
            : base(parent)
        {
        }

        public virtual int ColumnCount => 0;

        public virtual int RowCount => 0;

        /// <summary>Added to the row index when rows are numbered (e.g. 1 to number from one).</summary>
        public int RowNumberOffset { get; set; } = 1;

        public PresentEffectCollection GridHeaderEffects { get; } = new PresentEffectCollection();

        public PresentEffectCollection ColumnHeaderEffects { get; } = new PresentEffectCollection();

        public PresentEffectCollection RowHeaderEffects { get; } = new PresentEffectCollection();

        public PresentEffectCollection CellEffects { get; } = new PresentEffectCollection();

        /// <summary>Removes every effect laid over the headers and cells.</summary>
        public void ClearAllEffects()
        {
            GridHeaderEffects.Clear();
            ColumnHeaderEffects.Clear();
            RowHeaderEffects.Clear();
            CellEffects.Clear();
        }

        /// <summary>The grids that show the model.</summary>
        public IReadOnlyList<ITextGridView> Views => _views;

        /// <summary>Set by a grid while its cell or column editor is open.</summary>
        public bool IsEditing { get; internal set; }

        /// <summary>Raised when the grids should show the model again (NotifyRefresh and layout changes).</summary>
        public event System.EventHandler LayoutChanged;

        #region Presentation

        public virtual void PresentGridHeader(CellPresenterGridHeader presenter)
        {
        }

        public virtual void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            presenter.ColumnName = (presenter.Column + 1).ToString();
        }

        /// <summary>Numbers the row (RowNumberOffset added); a measurement gets a sample number.</summary>
        public virtual void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            presenter.RowName = presenter.CellStatus == CellState.Measurement
                ? new string('0', System.Math.Max(3, (RowCount + RowNumberOffset).ToString().Length))
                : (presenter.Row + RowNumberOffset).ToString();
        }

        public virtual void PresentCell(CellPresenterCellSimple presenter)
        {
        }

        /// <summary>Presents a text cell; by default as a simple cell.</summary>
        public virtual void PresentCell(CellPresenterCellText presenter)
        {
            PresentCell((CellPresenterCellSimple)presenter);
        }

        /// <summary>Presents a cell and lays the cell effects over it (called by the grid).</summary>
        public void Present(CellPresenterCellText presenter)
        {
            PresentCell(presenter);
            CellEffects.Apply(presenter);
        }

        public void Present(CellPresenterColumnHeader presenter)
        {
            PresentColumnHeader(presenter);
            ColumnHeaderEffects.Apply(presenter);
        }

        public void Present(CellPresenterRowHeader presenter)
        {
            PresentRowHeader(presenter);
            RowHeaderEffects.Apply(presenter);
        }

        public void Present(CellPresenterGridHeader presenter)
        {
            PresentGridHeader(presenter);
            GridHeaderEffects.Apply(presenter);
        }

        #endregion

        #region Views and notification

        public virtual void AttachView(ITextGridView view)
        {
            if (!_views.Contains(view))
            {
                _views.Add(view);
            }
        }

        public virtual void DetachView(ITextGridView view)
        {
            _views.Remove(view);
        }

        /// <summary>The data changed: the grids show it again (held back while HoldNotify is in force).</summary>
        public void NotifyRefresh()
        {
            if (_holdNotify > 0)
            {
                _pendingNotify = true;
                return;
            }
            LayoutChanged?.Invoke(this, System.EventArgs.Empty);
            InvalidateAll();
        }

        /// <summary>Rows were added or removed: the grids show the new row count.</summary>
        public void NotifyAddedRows()
        {
            NotifyRefresh();
        }

        /// <summary>The columns were moved, shown or hidden.</summary>
        public void NotifyColumnArrangeChanged()
        {
            NotifyRefresh();
        }

        public void InvalidateAll()
        {
            foreach (var view in _views.ToList())
            {
                view.InvalidateAll();
            }
        }

        public void HoldNotify()
        {
            _holdNotify++;
        }

        /// <summary>Ends a HoldNotify; true when a refresh held back meanwhile was now sent.</summary>
        public bool ReleaseNotify()
        {
            if (_holdNotify > 0)
            {
                _holdNotify--;
            }
            if (_holdNotify == 0 && _pendingNotify)
            {
                _pendingNotify = false;
                NotifyRefresh();
                return true;
            }
            return false;
        }

        #endregion

        #region Editing, drag fill, commands

        /// <summary>Opens a cell edit; returns the text to edit.</summary>
        public virtual string BeginCellEdit(ITextGridView view, int row, int column)
        {
            IsEditing = true;
            return string.Empty;
        }

        public virtual void CommitCellEdit(ITextGridView view, int row, int column, string value)
        {
            IsEditing = false;
        }

        public virtual void CancelCellEdit(ITextGridView view, int row, int column)
        {
            IsEditing = false;
        }

        /// <summary>Opens a column-name edit; returns the text to edit.</summary>
        public virtual string BeginColumnEdit(ITextGridView view, int column)
        {
            IsEditing = true;
            return string.Empty;
        }

        public virtual void CommitColumnEdit(ITextGridView view, int column, string value)
        {
            IsEditing = false;
        }

        public virtual void CancelColumnEdit(ITextGridView view, int column)
        {
            IsEditing = false;
        }

        /// <summary>The text in the open editor changed (read it from view.EditingCellValue).</summary>
        public virtual void EditingValueChanged(ITextGridView view)
        {
        }

        /// <summary>A drag fill from the source block starts; false refuses it.</summary>
        public virtual bool BeginDragFill(ITextGridView view, CellRect source)
        {
            return false;
        }

        public virtual void CommitDragFill(ITextGridView view, CellRect source, CellRect target)
        {
        }

        public virtual void CancelDragFill(ITextGridView view, CellRect source)
        {
        }

        /// <summary>The user changed a column's width.</summary>
        public virtual void ColumnWidthChanged(int column, double newColumnWidth)
        {
        }

        /// <summary>The user acted on a cell or header; set handled when the model dealt with it.</summary>
        public virtual void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
        }

        #endregion

        #region Layout

        public int? GetFrozenColumns() => _frozenColumns;

        public int? GetFrozenRows() => _frozenRows;

        public void SetFrozenColumn(int? columns)
        {
            _frozenColumns = columns;
            NotifyRefresh();
        }

        public void SetFrozenRow(int? rows)
        {
            _frozenRows = rows;
            NotifyRefresh();
        }

        public bool GetRowHeaderVisible() => _rowHeaderVisible;

        /// <summary>Shows or hides the row headers; true when that changed.</summary>
        public bool SetRowHeaderVisible(bool visible)
        {
            return SetLayout(ref _rowHeaderVisible, visible);
        }

        public double GetMaxColumnWidthPerc() => _maxColumnWidthPerc;

        public bool SetMaxColumnWidthPerc(double maxWidthPerc)
        {
            return SetLayout(ref _maxColumnWidthPerc, maxWidthPerc);
        }

        public double GetMaxRowHeightPerc() => _maxRowHeightPerc;

        public bool SetMaxRowHeightPerc(double maxHeightPerc)
        {
            return SetLayout(ref _maxRowHeightPerc, maxHeightPerc);
        }

        public LineSizeMode GetRowHeightMode() => _rowHeightMode;

        public bool SetRowHeightMode(LineSizeMode lineSizeMode)
        {
            return SetLayout(ref _rowHeightMode, lineSizeMode);
        }

        /// <summary>The font size in device-independent pixels.</summary>
        public double GetFontSize() => _fontSize;

        public bool SetFontSize(double fontSize)
        {
            return SetLayout(ref _fontSize, fontSize);
        }

        /// <summary>The font size in points (3/4 of a device-independent pixel).</summary>
        public double GetFontSizePoints() => _fontSize * 72.0 / 96.0;

        public bool SetFontSizePoints(double points)
        {
            return SetFontSize(points * 96.0 / 72.0);
        }

        /// <summary>A column's width set by hand (by the ID its header presents), NaN when it has none.</summary>
        public double GetManualColumnWidth(int column)
        {
            var header = new CellPresenterColumnHeader(column, CellState.Measurement);
            PresentColumnHeader(header);
            return header.ColumnID != null && _columnWidths.TryGetValue(header.ColumnID, out double width) ? width : double.NaN;
        }

        /// <summary>A column's width: the one set by hand, else the one a grid showing the model laid it out at (NaN: not shown).</summary>
        public double GetColumnWidth(int column)
        {
            double width = GetManualColumnWidth(column);
            if (!double.IsNaN(width))
            {
                return width;
            }
            return Views.OfType<TextGridControl>().Select(grid => grid.GetShownColumnWidth(column)).FirstOrDefault(double.NaN);
        }

        /// <summary>Sets the widths of columns by hand, by column ID (the others are sized to their content).</summary>
        public void ManualSizeColumns(IDictionary<uint, double> columnWidths)
        {
            _columnWidths = (columnWidths ?? new Dictionary<uint, double>()).ToDictionary(item => (object)item.Key, item => item.Value);
            NotifyRefresh();
        }

        /// <summary>Sizes the columns to their content (all columns, or those without a width set by hand).</summary>
        public void AutoSizeColumns(bool allColumns = true)
        {
            if (allColumns)
            {
                _columnWidths.Clear();
            }
            NotifyRefresh();
        }

        public void AutoSizeRows()
        {
            NotifyRefresh();
        }

        /// <summary>The first and last rows the grids show; null when no grid shows the model.</summary>
        public int? GetTopRowVisible() => Views.OfType<TextGridControl>().Select(g => (int?)g.TopRowVisible).FirstOrDefault();

        public int? GetBottomRowVisible() => Views.OfType<TextGridControl>().Select(g => (int?)g.BottomRowVisible).FirstOrDefault();

        /// <summary>Scrolls the grids so that the cell (or its row or column) is shown.</summary>
        public void ScrollModelIntoView(Cell cell)
        {
            foreach (var grid in Views.OfType<TextGridControl>())
            {
                grid.ScrollIntoView(cell);
            }
        }

        public void ShowColumnEditor()
        {
            foreach (var grid in Views.OfType<TextGridControl>())
            {
                grid.ShowColumnEditor();
            }
        }

        public void ShowCellEditor(bool overWrite)
        {
            foreach (var grid in Views.OfType<TextGridControl>())
            {
                grid.ShowCellEditor(overWrite);
            }
        }

        public void HideEditor(bool overWrite)
        {
            foreach (var grid in Views.OfType<TextGridControl>())
            {
                grid.HideEditor(overWrite);
            }
        }

        private bool SetLayout<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            NotifyRefresh();
            return true;
        }

        #endregion
    }
}
