using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    /// <summary>Counts the columns, rows and cells a Cleaner changed (a row counts once however many of its cells changed).</summary>
    public class ChangeMonitorCount : IChangeMonitor
    {
        private readonly HashSet<UInt32> _columns = new HashSet<UInt32>();
        private readonly HashSet<UInt64> _rows = new HashSet<UInt64>();

        public Int32 ColumnChange => _columns.Count;

        public Int32 RowChange => _rows.Count;

        public Int32 CellChange { get; private set; }

        public void ColumnChanged(UInt32 columnID, Guid? ruleID)
        {
            _columns.Add(columnID);
        }

        public void RowChanged(UInt64 rowID, Guid? ruleID)
        {
            _rows.Add(rowID);
        }

        public void CellChanged(UInt32 columnID, UInt64 rowID, Guid? ruleID)
        {
            _rows.Add(rowID);
            CellChange++;
        }
    }
}
