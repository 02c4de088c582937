/*
 * Copying helpers for stage tables. AddRow appends a raw source row to a headless table by
 * position. AddColumns copies selected source columns into a target collection and returns a
 * source-to-target column map. CopyRowData then uses that map to move values from a source row
 * into a target row, so it expects a map built by AddColumns over the same source columns.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using System.Collections.Generic;

namespace DataTools.Engine.Helper
{
    public static class TableHelper
    {
        /// <summary>
        /// The row is added to the table before it is filled. Cells are copied by position up to
        /// the shorter of column count and cell count, so extra cells are dropped and missing ones
        /// are left unset.
        /// </summary>
        public static void AddRow(this StageTableHeadless previewTable, SourceData rowData)
        {
            StageRow workingRow = previewTable.CreateRow();
            previewTable.Rows.Add(workingRow);
            for (int colIndex = 0; colIndex < previewTable.Columns.Count && colIndex < rowData.Cells.Count; colIndex++)
            {
                workingRow[colIndex] = rowData.Cells[colIndex];
            }
        }

        /// <summary>
        /// Copies only the columns whose ID is in setSourceColumnIDs, in source order. For example,
        /// source IDs 1, 2 and 3 with the set {1, 3} add two new columns and return a two-entry
        /// map.
        /// </summary>
        public static Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> AddColumns(this StageColumnCollection stageColumnsTarget, StageColumnCollection stageColumnsSource, HashSet<uint> setSourceColumnIDs)
        {
            Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> mapSourceTarget = new Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn>();
            for (int tableIndex = 0; tableIndex < stageColumnsSource.Count; tableIndex++)
            {
                WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn stageColumnSource = stageColumnsSource[tableIndex];
                if (setSourceColumnIDs.Contains(stageColumnSource.ID))
                {
                    WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn stageColumnTarget = stageColumnsTarget.AddNewCopy(stageColumnSource);
                    mapSourceTarget.Add(stageColumnSource,stageColumnTarget);
                }
            }
            return mapSourceTarget;
        }

        /// <summary>
        /// Source columns absent from the map are skipped, so only the columns chosen in AddColumns
        /// are written to the target row.
        /// </summary>
        public static void CopyRowData(StageColumnCollection stageColumnsSource, StageRow rowSource, Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> mapSourceTarget, StageRow rowTarget)
        {
            for (int tableIndex = 0; tableIndex < stageColumnsSource.Count; tableIndex++)
            {
                WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn stageColumnSource = stageColumnsSource[tableIndex];

                if (mapSourceTarget.TryGetValue(stageColumnSource, out WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn stageColumnTarget))
                {
                    rowTarget[stageColumnTarget] = rowSource.GetValue(stageColumnSource);
                }
            }
        }
    }
}
