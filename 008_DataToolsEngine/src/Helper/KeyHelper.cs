/*
 * Extension methods that reduce key values to one Guid with a ColumnKeyToGUID. Each overload
 * resets the constructor, appends values in order and then reads the key, so the constructor holds
 * per-call state and interleaved calls on one instance would mix their values.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Index;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Collections.Generic;

namespace DataTools.Engine.Helper
{
    public static class KeyHelper
    {
        /// <summary>
        /// Values are appended in the order the sequence yields them.
        /// </summary>
        public static Guid MakeKey(this ColumnKeyToGUID keyConstructor, IEnumerable<string> enumKeyValues)
        {
            keyConstructor.Reset();
            foreach (string strValue in enumKeyValues)
            {
                keyConstructor.Append(strValue);
            }
            return keyConstructor.GetKey();
        }
        /// <summary>
        /// Walks the columns by position and appends the cell of each column whose ID is in
        /// setInclude, in column order rather than set order. The loop stops at the shorter of
        /// column count and cell count, so with 5 columns and 3 cells only the first 3 columns can
        /// contribute.
        /// </summary>
        public static Guid MakeKey(this ColumnKeyToGUID keyConstructor, IDataColumnCollection stageColumns, HashSet<uint> setInclude, SourceData rowData)
        {
            keyConstructor.Reset();
            for (int colIndex = 0; colIndex < stageColumns.Count && colIndex < rowData.Cells.Count; colIndex++)
            {
                IDataColumn stageColumn = stageColumns[colIndex];
                if (setInclude.Contains(stageColumn.ID))
                {
                    string strValue = rowData.Cells[colIndex];
                    keyConstructor.Append(strValue);
                }
            }
            return keyConstructor.GetKey();
        }
        /// <summary>
        /// Same as the SourceData overload, but reads each value through the row's column indexer,
        /// so no cell-count bound applies.
        /// </summary>
        public static Guid MakeKey(this ColumnKeyToGUID keyConstructor, IDataColumnCollection stageColumns, HashSet<uint> setInclude, StageRow leftRow)
        {
            keyConstructor.Reset();
            for (int colIndex = 0; colIndex < stageColumns.Count; colIndex++)
            {
                IDataColumn stageColumn = stageColumns[colIndex];
                if (setInclude.Contains(stageColumn.ID))
                {
                    string strValue = leftRow[stageColumn];
                    keyConstructor.Append(strValue);
                }
            }
            return keyConstructor.GetKey();
        }
    }
}
