// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// One key of a row sort: the column, the type its text is compared as, and the direction.
    /// </summary>
    public class RowSortProperty
    {
        public RowSortProperty(Column column, TextType sortType, SortDirection direction)
        {
            Column = column;
            SortType = sortType;
            Direction = direction;
        }

        public Column Column { get; }

        public TextType SortType { get; }

        public SortDirection Direction { get; }
    }
}
