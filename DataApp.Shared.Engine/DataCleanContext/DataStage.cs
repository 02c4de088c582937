using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext
{
    /// <summary>
    /// Where an editor's rows are cleaned: the source columns, and the output (its columns are
    /// the source columns plus those the Cleaners add; its rows what the current source row
    /// became: none when removed, several when split).
    /// </summary>
    public class DataStage
    {
        private readonly StageTable _output = new StageTable();
        private readonly Dictionary<UInt32, DataColumn> _columnMap = new Dictionary<UInt32, DataColumn>();

        public StageColumns SourceColumns { get; private set; } = new StageColumns();

        public StageTable Output => _output;

        /// <summary>Each source column's output column, by source column ID.</summary>
        public IDictionary<UInt32, DataColumn> ColumnMap => _columnMap;

        public void UpdateSourceColumns(StageColumns sourceColumns)
        {
            SourceColumns = sourceColumns;
            _output.Clear();
            _output.Columns.Clear();
            _output.Columns.AddShadowCopy(sourceColumns);
            _columnMap.Clear();
            foreach (DataColumn column in sourceColumns)
            {
                _columnMap[column.ID] = _output.Columns.FindID(column.ID);
            }
        }

        /// <summary>Makes the source row the one output row.</summary>
        public void SetSourceRow(SourceData rowData)
        {
            _output.Clear();
            StageRow row = _output.CreateRow();
            for (Int32 i = 0; i < SourceColumns.Count && i < rowData.Cells.Count; i++)
            {
                row[_columnMap[SourceColumns[i].ID]] = rowData.Cells[i];
            }
            _output.Rows.Add(row);
        }
    }
}
