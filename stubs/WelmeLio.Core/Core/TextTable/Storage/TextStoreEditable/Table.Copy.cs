// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    public partial class Table
    {
        /// <summary>A separate table with copies of the columns (same IDs) and rows.</summary>
        public Table Clone()
        {
            Table copy = new Table(Columns);
            copy.Rows.InsertRows(0, Rows.Select(row => copy.CreateRow(row)).ToArray());
            return copy;
        }

        /// <summary>Makes the table a copy of another: its columns (same IDs) and rows.</summary>
        public void CopyDataFrom(Interfaces.IReportSource source)
        {
            DeleteRows(Rows.ToArray());
            Columns.SetFrom(source.Columns);
            Rows.InsertRows(0, source.Rows.Select(row => CreateRow(row)).ToArray());
        }

        /// <summary>
        /// Inserts copies of another table's rows at the index, cell by cell in column order
        /// (columns are added when the other table is wider).
        /// </summary>
        public void RowsInsert(int index, Table source)
        {
            ColumnsExpandCount(source.Columns.Count);
            List<Row> rows = new List<Row>();
            foreach (Row sourceRow in source.Rows)
            {
                Row row = CreateRow();
                for (int column = 0; column < source.Columns.Count; column++)
                {
                    row[Columns[column]] = sourceRow[source.Columns[column]];
                }
                rows.Add(row);
            }
            Rows.InsertRows(index, rows);
        }

        /// <summary>Deletes every row whose cells repeat an earlier row's, keeping the first.</summary>
        public void RemoveDuplicateRows(bool matchCase, bool ignoreSymbols)
        {
            RowAccessor accessor = new RowAccessor(Columns, matchCase, ignoreSymbols, CultureInfo.CurrentCulture);
            HashSet<RowCompRef> seen = new HashSet<RowCompRef>();
            DeleteRows(Rows.Where(row => !seen.Add(new RowCompRef(accessor, row))).ToArray());
        }
    }
}
