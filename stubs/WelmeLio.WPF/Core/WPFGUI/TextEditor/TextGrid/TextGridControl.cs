// Replacement for the framework's text grid control (WelmeLio.Core.WPFGUI.TextEditor.TextGrid): a plain grid that
// asks its model (the DataContext) to present each header and cell; called members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid
{
    /// <summary>
    /// Shows a TextGridModelSimple (its DataContext): a header row, row headers and up to
    /// MaxRowsShown rows of cells, each filled in by the model's Present methods, laid out by its
    /// font size, row height mode and column widths. A click selects a cell, column or row
    /// (GridSelection; a drag or Shift+arrows a block) and is passed to the model as a command, as is
    /// a click on a header's command area; a double click (or F2) opens the cell or column editor,
    /// whose Enter commits and Escape cancels; the selected block's corner handle drags a fill; a
    /// header's edge sets the column's width. The rows and columns in sight are told in VisibleRange.
    /// </summary>
    public class TextGridControl : ContentControl, ITextGridView
    {
        public const int MaxRowsShown = 1000;

        public static readonly DependencyProperty GridSelectionProperty = DependencyProperty.Register(
            nameof(GridSelection), typeof(CellSelection), typeof(TextGridControl),
            new FrameworkPropertyMetadata(new CellSelection(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TextGridControl)d).InvalidateAll()));

        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register(
            nameof(VisibleRange), typeof(CellRect), typeof(TextGridControl),
            new FrameworkPropertyMetadata(CellRect.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly ScrollViewer _scroll = new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly Popup _editorPopup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };
        private readonly TextBox _editor = new TextBox { MinWidth = 120 };
        private readonly Dictionary<Cell, FrameworkElement> _cells = new Dictionary<Cell, FrameworkElement>();
        private TextGridModelSimple _model;
        private TextGridColorScheme _colorScheme = new TextGridColorScheme();
        private Cell _editCell = Cell.Empty;
        private Cell _anchorCell = Cell.Empty;
        private CellRect _dragFillSource = CellRect.Empty;

        public TextGridControl()
        {
            Content = _scroll;
            Focusable = true;
            _editorPopup.Child = _editor;
            _editor.TextChanged += (sender, e) => _model?.EditingValueChanged(this);
            _editor.KeyDown += Editor_KeyDown;
            // clicking away from the open editor keeps what was typed
            _editorPopup.Closed += (sender, e) => HideEditor(true);
            DataContextChanged += (sender, e) => Attach(e.NewValue as TextGridModelSimple);
            _scroll.ScrollChanged += (sender, e) => UpdateVisibleRange();
        }

        /// <summary>The rows and columns in sight (told to the model's view through a binding).</summary>
        public CellRect VisibleRange
        {
            get => (CellRect)GetValue(VisibleRangeProperty);
            set => SetValue(VisibleRangeProperty, value);
        }

        public TextGridColorScheme ColorScheme
        {
            get => _colorScheme;
            set
            {
                _colorScheme = value ?? new TextGridColorScheme();
                InvalidateAll();
            }
        }

        public CellSelection GridSelection
        {
            get => (CellSelection)GetValue(GridSelectionProperty);
            set => SetValue(GridSelectionProperty, value);
        }

        public string EditingCellValue
        {
            get => _editor.Text;
            set => _editor.Text = value ?? string.Empty;
        }

        public int TopRowVisible => VisibleRange.IsEmpty() ? 0 : VisibleRange.TopRow;

        public int BottomRowVisible => VisibleRange.IsEmpty() ? Math.Min(_model?.RowCount ?? 0, MaxRowsShown) - 1 : VisibleRange.BottomRow;

        /// <summary>Works out the rows and columns the scroll position shows.</summary>
        private void UpdateVisibleRange()
        {
            var grid = _scroll.Content as Grid;
            if (grid == null || grid.RowDefinitions.Count < 2 || grid.ColumnDefinitions.Count < 2)
            {
                VisibleRange = CellRect.Empty;
                return;
            }
            double top = _scroll.VerticalOffset, bottom = top + _scroll.ViewportHeight;
            double left = _scroll.HorizontalOffset, right = left + _scroll.ViewportWidth;
            int topRow = -1, bottomRow = -1, leftColumn = -1, rightColumn = -1;
            for (int index = 1; index < grid.RowDefinitions.Count; index++)
            {
                RowDefinition row = grid.RowDefinitions[index];
                if (row.Offset + row.ActualHeight > top && row.Offset < bottom)
                {
                    topRow = topRow < 0 ? index - 1 : topRow;
                    bottomRow = index - 1;
                }
            }
            for (int index = 1; index < grid.ColumnDefinitions.Count; index++)
            {
                ColumnDefinition column = grid.ColumnDefinitions[index];
                if (column.Offset + column.ActualWidth > left && column.Offset < right)
                {
                    leftColumn = leftColumn < 0 ? index - 1 : leftColumn;
                    rightColumn = index - 1;
                }
            }
            VisibleRange = topRow < 0 || leftColumn < 0 ? CellRect.Empty : new CellRect(topRow, bottomRow, leftColumn, rightColumn);
        }

        /// <summary>The width a column is laid out at (NaN when it is not shown).</summary>
        internal double GetShownColumnWidth(int column)
        {
            var grid = _scroll.Content as Grid;
            if (grid == null || column < 0 || column + 1 >= grid.ColumnDefinitions.Count)
            {
                return double.NaN;
            }
            return grid.ColumnDefinitions[column + 1].ActualWidth;
        }

        public void InvalidateAll()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(InvalidateAll));
                return;
            }
            Build();
        }

        public void ScrollIntoView(Cell cell)
        {
            var key = new Cell(Math.Max(cell.Column, 0), Math.Max(cell.Row, 0));
            if (_cells.TryGetValue(key, out var element))
            {
                element.BringIntoView();
            }
        }

        public void ShowCellEditor(bool overWrite)
        {
            var bounds = GridSelection?.Bounds ?? CellRect.Empty;
            if (_model == null || bounds.BottomRow < bounds.TopRow)
            {
                return;
            }
            var cell = new Cell(bounds.LeftColumn, bounds.TopRow);
            var text = _model.BeginCellEdit(this, cell.Row, cell.Column);
            OpenEditor(cell, overWrite ? string.Empty : text);
        }

        public void ShowColumnEditor()
        {
            var bounds = GridSelection?.Bounds ?? CellRect.Empty;
            if (_model == null || bounds.RightColumn < bounds.LeftColumn)
            {
                return;
            }
            var cell = Cell.ColumnCell(bounds.LeftColumn);
            OpenEditor(cell, _model.BeginColumnEdit(this, cell.Column));
        }

        public void HideEditor(bool commit)
        {
            if (_editCell.IsEmpty || _model == null)
            {
                return;
            }

            var cell = _editCell;
            _editCell = Cell.Empty;
            _editorPopup.IsOpen = false;
            _model.IsEditing = false;
            if (cell.IsColumnHead)
            {
                if (commit)
                {
                    _model.CommitColumnEdit(this, cell.Column, _editor.Text);
                }
                else
                {
                    _model.CancelColumnEdit(this, cell.Column);
                }
            }
            else if (commit)
            {
                _model.CommitCellEdit(this, cell.Row, cell.Column, _editor.Text);
            }
            else
            {
                _model.CancelCellEdit(this, cell.Row, cell.Column);
            }
        }

        private void Attach(TextGridModelSimple model)
        {
            if (_model != null)
            {
                _model.DetachView(this);
            }
            _model = model;
            _model?.AttachView(this);
            Build();
        }

        private void OpenEditor(Cell cell, string text)
        {
            _editCell = cell;
            _model.IsEditing = true;
            _editor.Text = text ?? string.Empty;
            _editorPopup.PlacementTarget = _cells.TryGetValue(cell.IsColumnHead ? new Cell(cell.Column, -1) : cell, out var element) ? element : this;
            _editorPopup.IsOpen = true;
            _editor.Focus();
            _editor.SelectAll();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                HideEditor(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                HideEditor(false);
                e.Handled = true;
            }
        }

        /// <summary>Lays out the headers and cells the model presents.</summary>
        private void Build()
        {
            _cells.Clear();
            var grid = new Grid { Background = new SolidColorBrush(_colorScheme.Background) };
            _scroll.Content = grid;
            if (_model == null)
            {
                return;
            }

            int columns = Math.Max(0, _model.ColumnCount);
            int rows = Math.Min(Math.Max(0, _model.RowCount), MaxRowsShown);
            bool rowHeaders = _model.GetRowHeaderVisible();
            double maxWidth = ActualWidth > 0 ? ActualWidth * _model.GetMaxColumnWidthPerc() : double.PositiveInfinity;
            var bounds = GridSelection?.Bounds ?? CellRect.Empty;

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int column = 0; column < columns; column++)
            {
                double width = _model.GetManualColumnWidth(column);
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width),
                    MaxWidth = maxWidth
                });
            }
            for (int row = 0; row <= rows; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var corner = new CellPresenterGridHeader(CellState.Normal);
            _model.Present(corner);
            Place(grid, corner, 0, 0, true, rowHeaders ? Visibility.Visible : Visibility.Collapsed);

            for (int column = 0; column < columns; column++)
            {
                var header = new CellPresenterColumnHeader(column, CellState.Normal);
                _model.Present(header);
                _cells[new Cell(column, -1)] = Place(grid, header, 0, column + 1, true, Visibility.Visible);
            }

            for (int row = 0; row < rows; row++)
            {
                var header = new CellPresenterRowHeader(row, CellState.Normal);
                _model.Present(header);
                Place(grid, header, row + 1, 0, true, rowHeaders ? Visibility.Visible : Visibility.Collapsed);

                for (int column = 0; column < columns; column++)
                {
                    bool selected = row >= bounds.TopRow && row <= bounds.BottomRow && column >= bounds.LeftColumn && column <= bounds.RightColumn;
                    var cell = new CellPresenterCellText(row, column, selected ? CellState.Selected : CellState.Normal);
                    _model.Present(cell);
                    var element = Place(grid, cell, row + 1, column + 1, false, Visibility.Visible);
                    if (selected && cell.BackgroundColor == null)
                    {
                        ((Border)element).Background = new SolidColorBrush(_colorScheme.Selection);
                    }
                    if (row == bounds.BottomRow && column == bounds.RightColumn)
                    {
                        AddFillHandle((Border)element, bounds);
                    }
                    _cells[new Cell(column, row)] = element;
                }
            }
        }

        private FrameworkElement Place(Grid grid, CellPresenterBase presenter, int gridRow, int gridColumn, bool header, Visibility visibility)
        {
            var text = new TextBlock
            {
                Text = header ? presenter.CellText ?? string.Empty : LineText(presenter.CellText ?? string.Empty),
                Margin = new Thickness(4, 1, 4, 1),
                TextTrimming = TextTrimming.CharacterEllipsis,
                FontStyle = presenter.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                FontSize = _model.GetFontSize(),
                FontWeight = header ? FontWeights.SemiBold : FontWeights.Normal,
                TextAlignment = presenter.LeftAlign ? TextAlignment.Left : TextAlignment.Right,
                Foreground = new SolidColorBrush(presenter.TextColor ?? (header ? _colorScheme.HeaderForeground : _colorScheme.Foreground))
            };
            if (!header)
            {
                SizeLines(text);
            }
            var border = new Border
            {
                Child = text,
                Visibility = visibility,
                BorderBrush = new SolidColorBrush(_colorScheme.GridLine),
                BorderThickness = new Thickness(0, 0, 1, 1),
                Background = new SolidColorBrush(presenter.BackgroundColor ?? (header ? _colorScheme.HeaderBackground : _colorScheme.Background)),
                ToolTip = presenter.ToolTipVisibility != TooltipVisibilityMode.Disabled && !string.IsNullOrEmpty(presenter.ToolTipText) ? presenter.ToolTipText : null
            };
            if (presenter.ToolTipVisibility == TooltipVisibilityMode.OnOverflow)
            {
                // shown only when the text does not fit the cell
                border.ToolTipOpening += (sender, e) =>
                {
                    text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    e.Handled = text.DesiredSize.Width <= text.ActualWidth;
                };
            }
            Grid.SetRow(border, gridRow);
            Grid.SetColumn(border, gridColumn);
            grid.Children.Add(border);

            var address = new Cell(presenter.Column, presenter.Row);
            var parameter = presenter.ClickParameter;
            border.MouseLeftButtonDown += (sender, e) => Cell_Click(address, parameter, e);
            if (address.IsColumnHead || address.IsRowHead)
            {
                AddCommandArea(border, presenter, address, parameter);
            }
            return border;
        }

        /// <summary>
        /// A header's command area (the sort mark of a column, the record mark of a row): clicked, the
        /// model is told (Press, AreaClicked; with Ctrl also MultiSelect, Toggle), e.g. to sort by the
        /// column or show the row's record; a click elsewhere on a header selects its column or row.
        /// </summary>
        private void AddCommandArea(Border headerBorder, CellPresenterBase presenter, Cell address, object parameter)
        {
            string mark = "\u203A";
            if (presenter is CellPresenterColumnHeader columnHeader)
            {
                mark = columnHeader.SortImage.Contains("up") ? "\u25B2" : columnHeader.SortImage.Contains("down") ? "\u25BC" : "\u21C5";
            }
            var area = new TextBlock
            {
                Text = mark,
                Margin = new Thickness(2, 1, 2, 1),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new SolidColorBrush(_colorScheme.HeaderForeground),
                Cursor = Cursors.Hand
            };
            area.MouseLeftButtonDown += (sender, e) =>
            {
                e.Handled = true;
                if (_model == null)
                {
                    return;
                }
                bool handled = false;
                CommandAction action = CommandAction.Press | CommandAction.AreaClicked;
                if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                {
                    action |= CommandAction.MultiSelect | CommandAction.Toggle;
                }
                _model.HandleCommand(this, action, address, parameter, ref handled);
                Focus();
            };
            var text = headerBorder.Child;
            headerBorder.Child = null;
            var host = new DockPanel();
            if (address.IsColumnHead)
            {
                var sizer = MakeColumnSizer(address.Column);
                DockPanel.SetDock(sizer, Dock.Right);
                host.Children.Add(sizer);
            }
            DockPanel.SetDock(area, Dock.Right);
            host.Children.Add(area);
            host.Children.Add(text);
            headerBorder.Child = host;
        }

        /// <summary>The grip at a column header's right edge: dragged, it sets the column's width, which the model is told.</summary>
        private FrameworkElement MakeColumnSizer(int column)
        {
            var sizer = new Thumb { Width = 4, Cursor = Cursors.SizeWE, Opacity = 0 };
            sizer.DragDelta += (sender, e) =>
            {
                var grid = _scroll.Content as Grid;
                if (grid == null || column + 1 >= grid.ColumnDefinitions.Count)
                {
                    return;
                }
                ColumnDefinition definition = grid.ColumnDefinitions[column + 1];
                definition.Width = new GridLength(Math.Max(12, definition.ActualWidth + e.HorizontalChange));
            };
            sizer.DragCompleted += (sender, e) =>
            {
                var grid = _scroll.Content as Grid;
                if (_model != null && grid != null && column + 1 < grid.ColumnDefinitions.Count && grid.ColumnDefinitions[column + 1].Width.IsAbsolute)
                {
                    _model.ColumnWidthChanged(column, grid.ColumnDefinitions[column + 1].Width.Value);
                }
            };
            return sizer;
        }

        /// <summary>A cell's text as the row height mode shows it: one-line modes show its first line.</summary>
        private string LineText(string text)
        {
            switch (_model.GetRowHeightMode())
            {
                case LineSizeMode.Single:
                case LineSizeMode.Line:
                case LineSizeMode.FixedSize:
                case LineSizeMode.FixedSizeLine:
                case LineSizeMode.Size:
                case LineSizeMode.SizeToContent:
                    int end = text.IndexOfAny(new[] { '\r', '\n' });
                    return end < 0 ? text : text.Substring(0, end);
                default:
                    return text;
            }
        }

        /// <summary>
        /// Lays a cell's text out by the row height mode: wrapped, or all its lines; a row is never
        /// taller than the model's share of the grid's height.
        /// </summary>
        private void SizeLines(TextBlock text)
        {
            LineSizeMode mode = _model.GetRowHeightMode();
            if (mode == LineSizeMode.Wrap)
            {
                text.TextWrapping = TextWrapping.Wrap;
            }
            if (ActualHeight > 0)
            {
                text.MaxHeight = Math.Max(text.FontSize * 1.5, ActualHeight * _model.GetMaxRowHeightPerc());
            }
        }

        private void Cell_Click(Cell address, object parameter, MouseButtonEventArgs e)
        {
            if (_model == null)
            {
                return;
            }

            bool handled = false;
            if (e.ClickCount > 1)
            {
                _model.HandleCommand(this, CommandAction.DoubleClick, address, parameter, ref handled);
                if (!handled)
                {
                    if (address.IsColumnHead)
                    {
                        GridSelection = CellSelection.ColumnRange(address.Column, 1);
                        ShowColumnEditor();
                    }
                    else if (address.IsCell)
                    {
                        ShowCellEditor(false);
                    }
                }
                return;
            }

            // Ctrl adds to the current choice (e.g. a further sort column) and follows a cell's link
            bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (control && address.IsCell && parameter != null)
            {
                _model.HandleCommand(this, CommandAction.ExecContent, address, parameter, ref handled);
                if (handled)
                {
                    return;
                }
            }
            if (address.IsCell)
            {
                _model.HandleCommand(this, control ? CommandAction.Press | CommandAction.MultiSelect : CommandAction.Press, address, parameter, ref handled);
            }
            if (!handled)
            {
                if (address.IsCell)
                {
                    GridSelection = CellSelection.FromCell(address.Column, address.Row);
                    // a drag from here selects the block up to the cell the mouse is over
                    _anchorCell = address;
                    CaptureMouse();
                }
                else if (address.IsColumnHead)
                {
                    GridSelection = CellSelection.ColumnRange(address.Column, 1);
                }
                else if (address.IsRowHead)
                {
                    GridSelection = CellSelection.RowRange(address.Row, 1);
                }
            }
            Focus();
        }

        /// <summary>
        /// The handle at the bottom-right corner of the selected block: dragged, it fills the cells it
        /// covers by repeating the block (the model previews and commits the fill).
        /// </summary>
        private void AddFillHandle(Border cellBorder, CellRect source)
        {
            var text = cellBorder.Child;
            cellBorder.Child = null;
            var handle = new Border
            {
                Width = 6,
                Height = 6,
                Background = new SolidColorBrush(_colorScheme.Foreground),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom,
                Cursor = Cursors.Cross
            };
            handle.MouseLeftButtonDown += (sender, e) =>
            {
                e.Handled = true;
                if (_model != null && _model.BeginDragFill(this, source))
                {
                    _dragFillSource = source;
                    CaptureMouse();
                }
            };
            var host = new Grid();
            host.Children.Add(text);
            host.Children.Add(handle);
            cellBorder.Child = host;
        }

        /// <summary>The data cell under a point of the control (Cell.Empty when there is none).</summary>
        private Cell CellAt(Point point)
        {
            var grid = _scroll.Content as Grid;
            if (grid == null)
            {
                return Cell.Empty;
            }
            Point inGrid = TranslatePoint(point, grid);
            int row = -1, column = -1;
            for (int index = 1; index < grid.RowDefinitions.Count; index++)
            {
                RowDefinition definition = grid.RowDefinitions[index];
                if (inGrid.Y >= definition.Offset && inGrid.Y < definition.Offset + definition.ActualHeight)
                {
                    row = index - 1;
                    break;
                }
            }
            for (int index = 1; index < grid.ColumnDefinitions.Count; index++)
            {
                ColumnDefinition definition = grid.ColumnDefinitions[index];
                if (inGrid.X >= definition.Offset && inGrid.X < definition.Offset + definition.ActualWidth)
                {
                    column = index - 1;
                    break;
                }
            }
            return row < 0 || column < 0 ? Cell.Empty : new Cell(column, row);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed || (_anchorCell.IsEmpty && _dragFillSource.IsEmpty()))
            {
                return;
            }
            Cell cell = CellAt(e.GetPosition(this));
            if (cell.IsEmpty)
            {
                return;
            }
            // the block from the anchor (or the fill's source) to the cell under the mouse
            CellRect from = _dragFillSource.IsEmpty() ? new CellRect(_anchorCell) : _dragFillSource;
            var range = new CellRect(Math.Min(from.TopRow, cell.Row), Math.Max(from.BottomRow, cell.Row),
                Math.Min(from.LeftColumn, cell.Column), Math.Max(from.RightColumn, cell.Column));
            if (range != GridSelection?.Bounds)
            {
                GridSelection = CellSelection.CellRange(range);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            _anchorCell = Cell.Empty;
            if (!_dragFillSource.IsEmpty())
            {
                CellRect source = _dragFillSource;
                _dragFillSource = CellRect.Empty;
                _model?.CommitDragFill(this, source, GridSelection?.Bounds ?? source);
            }
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape && !_dragFillSource.IsEmpty())
            {
                CellRect source = _dragFillSource;
                _dragFillSource = CellRect.Empty;
                _model?.CancelDragFill(this, source);
                GridSelection = CellSelection.CellRange(source);
                ReleaseMouseCapture();
                e.Handled = true;
                return;
            }
            if (_model != null && _editCell.IsEmpty && MoveSelection(e.Key, (Keyboard.Modifiers & ModifierKeys.Shift) != 0))
            {
                e.Handled = true;
                return;
            }
            if (e.Key == Key.F2 && _model != null)
            {
                ShowCellEditor(false);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The arrow keys move the selected cell (Shift: stretch the selected block from its first
        /// cell); true when the key was one of them.
        /// </summary>
        private bool MoveSelection(Key key, bool extend)
        {
            int rowStep = key == Key.Up ? -1 : key == Key.Down ? 1 : 0;
            int columnStep = key == Key.Left ? -1 : key == Key.Right ? 1 : 0;
            if (rowStep == 0 && columnStep == 0)
            {
                return false;
            }
            CellRect bounds = GridSelection?.Bounds ?? CellRect.Empty;
            int rows = Math.Min(_model.RowCount, MaxRowsShown), columns = _model.ColumnCount;
            if (rows == 0 || columns == 0)
            {
                return true;
            }
            if (bounds.IsEmpty())
            {
                GridSelection = CellSelection.FromCell(0, 0);
                return true;
            }
            int anchorRow = Math.Max(0, bounds.TopRow), anchorColumn = Math.Max(0, bounds.LeftColumn);
            int row = Math.Max(0, Math.Min(rows - 1, (extend ? bounds.BottomRow : anchorRow) + rowStep));
            int column = Math.Max(0, Math.Min(columns - 1, (extend ? bounds.RightColumn : anchorColumn) + columnStep));
            GridSelection = extend
                ? CellSelection.CellRange(new CellRect(Math.Min(anchorRow, row), Math.Max(anchorRow, row), Math.Min(anchorColumn, column), Math.Max(anchorColumn, column)))
                : CellSelection.FromCell(column, row);
            ScrollIntoView(new Cell(column, row));
            return true;
        }
    }
}
