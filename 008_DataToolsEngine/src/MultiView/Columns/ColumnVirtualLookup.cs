/*
 * Shows a value from the right side of a join. For a left-table row index, the owning
 * ViewVirtualJoin finds the matching right row through its key index, and this column's value is
 * read from that row. The result is an empty string when the column is not in a join view, the
 * index is out of range, or no right row matches.
 */
using DataTools.Engine.MultiView.Columns;
using DataTools.Engine.MultiView.Tables;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.Engine.MultiView.Columns
{
    public class ColumnVirtualLookup : ColumnVirtual
    {
        private readonly IDataColumn _column;

        public ColumnVirtualLookup(IDataColumn column)
        {
            _column = column;
        }

        internal ColumnVirtualLookup(ColumnVirtualLookup columnCopy)
            : base(columnCopy)
        {
            _column = columnCopy._column;
        }

        public override string Name => _column.Name;
        public override uint ID => _column.ID;

        public override string GetValue(int rowIndex)
        {
            // GetTable yields null unless the owning view is a ViewVirtualJoin.
            var table = GetTable<ViewVirtualJoin>();
            var leftTable = table?.Table;
            
            if (leftTable == null)
            {
                return string.Empty;
            }

            if (leftTable.Rows.IsIndexInRange(rowIndex))
            {
                DataApp.Shared.Engine.Exchange.Stage.StageRow joinedRow = table.ResolveJoined(leftTable.Rows[rowIndex]);

                if (joinedRow != null)
                {
                    // The value is read from the joined right row, not the left row.
                    return joinedRow[_column];
                }
            }

            return string.Empty;
        }
    }
}
