using System;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    /// <summary>Hears of each change a Cleaner makes, with the rule that made it.</summary>
    public interface IChangeMonitor
    {
        /// <summary>A column was added (or changed as a whole).</summary>
        void ColumnChanged(UInt32 columnID, Guid? ruleID);

        /// <summary>A row was changed as a whole (such as removed or split).</summary>
        void RowChanged(UInt64 rowID, Guid? ruleID);

        void CellChanged(UInt32 columnID, UInt64 rowID, Guid? ruleID);
    }
}
