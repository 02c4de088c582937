// Replacement for the framework's text-grid presenters (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter); called members only.
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter
{
    /// <summary>Why a cell is being presented: to draw it, or only to measure its size.</summary>
    public enum CellState
    {
        Normal,
        Selected,
        Measurement
    }

    /// <summary>
    /// What a model fills in for one cell or header: the text and its look, the identities of the
    /// row and column shown (any id type), a tooltip and the parameter passed when it is clicked.
    /// </summary>
    public abstract class CellPresenterBase : ICellPresenter
    {
        protected CellPresenterBase(int row, int column, CellState cellStatus)
        {
            Row = row;
            Column = column;
            CellStatus = cellStatus;
        }

        public int Row { get; }

        public int Column { get; }

        public CellState CellStatus { get; }

        public object RowID { get; set; }

        public object ColumnID { get; set; }

        public string CellText { get; set; } = string.Empty;

        /// <summary>The text shown (the same as CellText).</summary>
        public string Text
        {
            get => CellText;
            set => CellText = value;
        }

        public Color? BackgroundColor { get; set; }

        public Color? TextColor { get; set; }

        public bool IsItalic { get; set; }

        public bool LeftAlign { get; set; } = true;

        public string ToolTipText { get; set; } = string.Empty;

        public TooltipVisibilityMode ToolTipVisibility { get; set; } = TooltipVisibilityMode.Disabled;

        /// <summary>The key of an image shown beside the text.</summary>
        public string IconImage { get; set; } = string.Empty;

        public object ClickParameter { get; set; }
    }

    /// <summary>A data cell.</summary>
    public class CellPresenterCellSimple : CellPresenterBase
    {
        public CellPresenterCellSimple(int row, int column, CellState cellStatus)
            : base(row, column, cellStatus)
        {
        }
    }

    /// <summary>A data cell shown as text.</summary>
    public class CellPresenterCellText : CellPresenterCellSimple
    {
        public CellPresenterCellText(int row, int column, CellState cellStatus)
            : base(row, column, cellStatus)
        {
        }
    }

    /// <summary>A column header: the column's name and sort mark.</summary>
    public class CellPresenterColumnHeader : CellPresenterBase
    {
        public CellPresenterColumnHeader(int column, CellState cellStatus)
            : base(-1, column, cellStatus)
        {
        }

        public string ColumnName
        {
            get => CellText;
            set => CellText = value;
        }

        /// <summary>The key of the sort image ("" for none).</summary>
        public string SortImage { get; set; } = string.Empty;
    }

    /// <summary>A row header: the row's name (usually its number).</summary>
    public class CellPresenterRowHeader : CellPresenterBase
    {
        public CellPresenterRowHeader(int row, CellState cellStatus)
            : base(row, -1, cellStatus)
        {
        }

        public string RowName
        {
            get => CellText;
            set => CellText = value;
        }
    }

    /// <summary>The corner above the row headers.</summary>
    public class CellPresenterGridHeader : CellPresenterBase
    {
        public CellPresenterGridHeader(CellState cellStatus)
            : base(-1, -1, cellStatus)
        {
        }
    }
}
