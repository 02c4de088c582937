/*
 * Records, for each column ID, row ID and (column, row) pair, the list of rule IDs reported
 * through the IChangeMonitor callbacks, and answers lookups through the column and row objects'
 * IDs. Each callback appends to a list in one of three dictionaries, so lists keep report order
 * and duplicates: a rule that changes a cell twice appears twice. A key never reported gives an
 * empty list, not null. Clear empties all three dictionaries so one instance can record a fresh
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    /// <summary>Keeps which rules changed each column, row and cell, for showing a Cleaner's changes.</summary>
    public class ChangeMonitorTrack : IChangeMonitor
    {
        private readonly Dictionary<UInt32, List<Guid?>> _columns = new Dictionary<UInt32, List<Guid?>>();
        private readonly Dictionary<UInt64, List<Guid?>> _rows = new Dictionary<UInt64, List<Guid?>>();
        /// <summary>
        /// The tuple key keeps one list per cell, so the same row under two columns has two
        /// separate lists.
        /// </summary>
        private readonly Dictionary<(UInt32, UInt64), List<Guid?>> _cells = new Dictionary<(UInt32, UInt64), List<Guid?>>();

        public void ColumnChanged(UInt32 columnID, Guid? ruleID)
        {
            Add(_columns, columnID, ruleID);
        }

        public void RowChanged(UInt64 rowID, Guid? ruleID)
        {
            Add(_rows, rowID, ruleID);
        }

        public void CellChanged(UInt32 columnID, UInt64 rowID, Guid? ruleID)
        {
            Add(_cells, (columnID, rowID), ruleID);
        }

        /// <summary>The rules that changed the column, in the order they did.</summary>
        public IReadOnlyList<Guid?> GetColumnChange(IColumnEx column)
        {
            return Get(_columns, column.ID);
        }

        public IReadOnlyList<Guid?> GetRowChange(ITextRow row)
        {
            return Get(_rows, row.ID);
        }

        public IReadOnlyList<Guid?> GetCellChange(IColumnEx column, ITextRow row)
        {
            return Get(_cells, (column.ID, row.ID));
        }

        /// <summary>
        /// Duplicates are counted, and a cell never reported gives 0.
        /// </summary>
        public Int32 GetCellChangeCount(IColumnEx column, ITextRow row)
        {
            return GetCellChange(column, row).Count;
        }

        public void Clear()
        {
            _columns.Clear();
            _rows.Clear();
            _cells.Clear();
        }

        private static void Add<TKey>(Dictionary<TKey, List<Guid?>> changes, TKey key, Guid? ruleID)
        {
            // The list is created on the first report for a key and then appended to in place.
            if (!changes.TryGetValue(key, out List<Guid?> rules))
            {
                rules = new List<Guid?>();
                changes.Add(key, rules);
            }
            rules.Add(ruleID);
        }

        private static IReadOnlyList<Guid?> Get<TKey>(Dictionary<TKey, List<Guid?>> changes, TKey key)
        {
            // The stored list itself is returned, so a caller holding it sees later reports for
            // that key.
            return changes.TryGetValue(key, out List<Guid?> rules) ? rules : (IReadOnlyList<Guid?>)Array.Empty<Guid?>();
        }
    }
}
