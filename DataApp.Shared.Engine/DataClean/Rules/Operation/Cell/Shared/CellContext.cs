using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
    /// <summary>Where a cell rule is working: the row (1 based), the column and the row's other cells.</summary>
    public class CellContext
    {
        public CellContext(Int64 rowNumber, String columnName, Func<String, String> cellOfColumn, Random random)
        {
            RowNumber = rowNumber;
            ColumnName = columnName;
            CellOfColumn = cellOfColumn;
            Random = random;
        }

        public Int64 RowNumber { get; }

        public String ColumnName { get; }

        /// <summary>The value of the named column in this row (null when there is none).</summary>
        public Func<String, String> CellOfColumn { get; }

        public Random Random { get; }
    }
}
