/*
 * Replays an in-memory table as a source. OpenSchema exposes the table's columns and resets the
 * row position, and each FetchRow returns the next row's cells in column order along with the row
 * itself.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>Reads a table in memory: its columns (same IDs), then its rows in order.</summary>
    public class SourceBuffer : SourceBase
    {
        private readonly StageTable _table;
        private StageColumns _schema;
        private Int32 _next;

        public SourceBuffer(StageTable table)
        {
            _table = table;
        }

        /// <summary>
        /// Calling this again restarts reading at the first row. The header flag tells targets that
        /// column names are present.
        /// </summary>
        public override StageColumns OpenSchema()
        {
            _schema = new StageColumns();
            _schema.AddShadowCopy(_table.Columns);
            _next = 0;
            ValueBag["Include-Header"] = true;
            return _schema;
        }

        public override Boolean FetchRow(SourceData rowData)
        {
            // Reading ends once the position passes the last row, and an empty table ends at once.
            if (_next >= _table.Rows.Count)
            {
                return false;
            }
            // Cells are read by the table's own columns, in their order, so they line up with the
            // schema from OpenSchema.
            StageRow row = _table.Rows[_next++];
            List<String> cells = new List<String>(_table.Columns.Count);
            foreach (DataColumn column in _table.Columns)
            {
                cells.Add(row[column]);
            }
            // The StageRow itself is kept as the record's origin.
            rowData.Source = row;
            rowData.Cells = cells;
            return true;
        }
    }
}
