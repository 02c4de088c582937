/*
 * Passes through the values of one stage-table column. It reads the row at the given index from
 * the table of the owning ViewVirtualTable. It returns an empty string when the column is in no
 * such view or the index is out of range.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.MultiView.Tables;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.Engine.MultiView.Columns
{
    public class ColumnVirtualTable : ColumnVirtual
    {
        private readonly IDataColumn _column ;

        public ColumnVirtualTable(IDataColumn column)
        {
            _column = column;
        }

        internal ColumnVirtualTable(ColumnVirtualTable columnCopy)
            : base(columnCopy)
        {
            _column = columnCopy._column;
        }

        public override string Name => _column.Name;
        public override uint ID => _column.ID;

        public override string GetValue(int rowIndex)
        {
            // ViewVirtualJoin derives from ViewVirtualTable, so under a join view this cast also
            // succeeds and reads the left table.
            StageTable table = GetTable<ViewVirtualTable>()?.Table;

            if (table == null)
            {
                return string.Empty;
            }

            if (table.Rows.IsIndexInRange(rowIndex))
            {
                return table.Rows[rowIndex][_column];
            }

            return string.Empty;
        }
    }
}
