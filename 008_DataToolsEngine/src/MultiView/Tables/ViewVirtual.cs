/*
 * ViewVirtual owns a column collection and checks column and row indexes against it and against
 * RowCount, which subclasses supply. ViewVirtualTable backs the view with a stage table, so its
 * row count is the table's row count.
 */
namespace DataTools.Engine.MultiView.Tables
{
    public class ViewVirtualTable : ViewVirtual
    {
        private readonly DataApp.Shared.Engine.Exchange.Stage.StageTable _table;

        public ViewVirtualTable(DataApp.Shared.Engine.Exchange.Stage.StageTable table)
        {
            _table = table;
        }

        public ViewVirtualTable(ViewVirtualTable tableCopy)
            : base(tableCopy)
        {
            // The copy refers to the same stage table as the original.
            _table = tableCopy._table;
        }

        internal DataApp.Shared.Engine.Exchange.Stage.StageTable Table => _table;

        public override int RowCount => _table.Rows.Count;
    }

    public abstract class ViewVirtual
    {
        private readonly ColumnVirtualCollection _virtualColumns;

        protected ViewVirtual()
        {
            _virtualColumns = new ColumnVirtualCollection(this);
        }

        protected ViewVirtual(ViewVirtual tableCopy)
        {
            // Passes the source columns to the collection's copy constructor, with this view as
            // owner.
            _virtualColumns = new ColumnVirtualCollection(this, tableCopy.Columns);
        }

        public ColumnVirtualCollection Columns => _virtualColumns;

        public bool IsColumnIndexInRange(int intIndex)
        {
            return intIndex >= 0 && intIndex < _virtualColumns.Count;
        }

        public bool IsRowIndexInRange(int intIndex)
        {
            // Uses the subclass RowCount, so the range follows the backing table as it changes.
            return intIndex >= 0 && intIndex < RowCount;
        }

        public abstract int RowCount { get; }
    }
}
