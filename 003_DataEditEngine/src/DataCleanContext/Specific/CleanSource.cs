/*
 * Lets the cleaning pipeline read rows from an editable View and write results back into it.
 * OpenSchema resets the row cursor and returns the view's columns, and FetchRow copies the next
 * row's cells into a reused buffer. ApplyRowChanges writes the staged output back at the cursor,
 * deleting or inserting rows and moving the cursor to match. The ApplyColumnChanges methods match
 * the table's columns to a target collection by ID, adding or renaming, deleting, and reordering.
 * _rowNumber is the only cursor, so OpenSchema must come before FetchRow, and ApplyRowChanges must
 * follow the FetchRow of the same row.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.DataCleanContext.Specific;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataEdit.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.DataCleanContext.Specific
{
    public class CleanSource : ICleanSource, IDisposable
    {
        private readonly View _viewSource;
        /// <summary>
        /// Index of the current row in the view; OpenSchema sets it to -1 so the first FetchRow
        /// lands on 0.
        /// </summary>
        private int _rowNumber;
        
        /// <summary>
        /// Reused for every row; rowData.Cells refers to this same list, so values a caller keeps
        /// are overwritten by the next FetchRow.
        /// </summary>
        private readonly List<string?> _rowBuffer = new List<string?>();

        public CleanSource(View viewSource)
        {
            _viewSource = viewSource;
        }

        public void Dispose()
        {
        }

        public StageColumns OpenSchema()
        {
            _rowNumber = -1;
            return FetchSchema();
        }

        public void ApplyColumnChanges_Add(DataColumnCollection<DataColumn> columns)
        {
            try
            {
                Table tableSource = _viewSource.Source;

                // Column edits are batched between BeginEdit and EndEdit, and the finally block
                // runs EndEdit even if an insert throws.
                tableSource.Columns.BeginEdit();

                for (int column = 0; column < columns.Count; column++)
                {
                    DataColumn columnSource = columns[column];
                    Column? columnTarget = tableSource.Columns.FindID(columnSource.ID);
                    if (columnTarget == null)
                    {
                        // A missing column is inserted at its position in the target collection; a
                        // column that already exists keeps its place, because only
                        // ApplyColumnChanges_Align reorders.
                        columnTarget = tableSource.Columns.InsertCopy(column, columnSource);
                    }

                    // Name and type are overwritten for every target column, whether it was just
                    // inserted or already present.
                    columnTarget.Name = columnSource.Name;
                    columnTarget.DataType = columnSource.DataType;
                }
            }
            finally
            {
                _viewSource.Source.Columns.EndEdit();
            }
        }

        public bool FetchRow(StageColumns sourceSchema, SourceData rowData)
        {
            _rowNumber++;

            if (_rowNumber < _viewSource.Rows.Count)
            {
                int indexCell = 0;
                Row rowSource = _viewSource.Rows[_rowNumber];

                _rowBuffer.Clear();

                // Cells are read in schema order, so Cells[i] matches sourceSchema[i] whatever
                // order the view's columns are in.
                while (indexCell < sourceSchema.Count)
                {
                    _rowBuffer.Add(rowSource[sourceSchema[indexCell]]);
                    indexCell++;
                }

                // Source is cleared, so only Cells carries the row values.
                rowData.Source = null;
                rowData.Cells = _rowBuffer;
                return true;
            }
            return false;
        }

        public void ApplyRowChanges(DataColumnCollection<DataColumn> columns, DataStage dataStage)
        {
            StageTable table = dataStage.Output;
            Row targetRow;

            // The number of staged output rows decides the edit: 0 deletes the current row, 1
            // updates it in place, and more adds rows after it.
            switch(dataStage.Output.Rows.Count)
            {
                case 0:
                    _viewSource.Rows.RemoveAt(_rowNumber);
                    // Steps the cursor back so the next FetchRow lands on the row that moved into
                    // this slot; deleting row 4 leaves _rowNumber at 3, and the next fetch reads
                    // the old row 5, now at index 4.
                    _rowNumber -= 1;
                    break;
                case 1:
                    targetRow = _viewSource.Rows[_rowNumber];
                    UpdateTargetRow(columns, table.Rows[0], targetRow);
                    break;
                default:
                    for (int row = 0; row < table.Rows.Count; row++)
                    {
                        if (row == 0)
                        {
                            targetRow = _viewSource.Rows[_rowNumber];
                        }
                        else
                        {
                            // Each extra row is inserted into the table at the advanced cursor,
                            // which then rests on it; for 3 output rows at row 2, rows are
                            // inserted at 3 and 4 and _rowNumber ends at 4, so the next FetchRow
                            // does not revisit them.
                            _rowNumber += 1;
                            targetRow = _viewSource.Source.CreateRow();
                            _viewSource.Source.Rows.Insert(_rowNumber, targetRow);
                        }
                        UpdateTargetRow(columns, table.Rows[row], targetRow);
                    }
                    break;
            }
        }

        public void ApplyColumnChanges_Remove(DataColumnCollection<DataColumn> columns)
        {
            Table tableSource = _viewSource.Source;

            int index = 0;
            List<Column> deleteColumns = new List<Column>();

            while (index < tableSource.Columns.Count)
            {
                // Table columns whose ID is absent from the target are gathered first and deleted
                // together after the scan, so no index shifts during the loop.
                if (!columns.ContainsID(tableSource.Columns[index].ID))
                {
                    deleteColumns.Add(tableSource.Columns[index]);
                }
                index++;
            }

            _viewSource.ColumnsDelete(deleteColumns);
        }

        public void ApplyColumnChanges_Align(DataColumnCollection<DataColumn> columns)
        {
            try
            {
                Table tableSource = _viewSource.Source;

                tableSource.Columns.BeginEdit();

                for (int column = 0; column < columns.Count; column++)
                {
                    DataColumn columnSource = columns[column];
                    Column? columnTarget = tableSource.Columns.FindID(columnSource.ID);

                    if (columnTarget != null)
                    {
                        // A column found in the table is moved to its index in the target
                        // collection; target IDs that are not in the table are skipped.
                        columnTarget.MoveItemTo(column);
                    }
                }
            }
            finally
            {
                _viewSource.Source.Columns.EndEdit();
            }
        }




        /// <summary>
        /// The schema is built from the view's columns through AddShadowCopy, in the view's order.
        /// </summary>
        private StageColumns FetchSchema()
        {
            StageColumns fields = new StageColumns();

            for(int index = 0; index < _viewSource.Columns.Count; index++)
            {
                fields.AddShadowCopy(_viewSource.Columns[index]);
            }
            return fields;
        }


        /// <summary>
        /// Values are copied by matching column IDs; output columns with no table counterpart are
        /// ignored, and table columns not in columnsSource keep their old values.
        /// </summary>
        private void UpdateTargetRow(DataColumnCollection<DataColumn> columnsSource, StageRow rowSource, Row rowTarget)
        {
            Table tableTarget = _viewSource.Source;

            for (int column = 0; column < columnsSource.Count; column++)
            {
                DataColumn columnSource = columnsSource[column];
                Column? columnTarget = tableTarget.Columns.FindID(columnSource.ID);

                if (columnTarget != null)
                {
                    rowTarget[columnTarget] = rowSource[columnSource];
                }
            }
        }
    }
}
