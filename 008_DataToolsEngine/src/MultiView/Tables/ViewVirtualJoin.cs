/*
 * A view over a left stage table that also holds an index of right rows keyed by Guid.
 * ResolveJoined builds the left row's key from its key columns with the given ColumnKeyToGUID and
 * looks it up in that index. A left and right row match only when both keys were made from the
 * same normalized text, so the key constructor must use the same settings as the one that built
 * the index.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Stage;
using System.Collections.Concurrent;
using DataTools.Engine.Helper;
using DataTools.Engine.Index;
using DataTools.Engine.MultiView.Tables;

namespace DataTools.Engine.MultiView.Tables
{
    public class ViewVirtualJoin : ViewVirtualTable
    {
        private readonly HashSet<uint> _tableLeftKeyColumns;
        private readonly ColumnKeyToGUID _keyConstructor;
        private readonly Dictionary<Guid, StageRow> _indexRight;

        public ViewVirtualJoin(StageTable tableLeft, HashSet<uint> tableLeftKeyColumns, ColumnKeyToGUID keyConstructor, Dictionary<Guid, StageRow> indexRight)
            :base(tableLeft)
        {
            _tableLeftKeyColumns = tableLeftKeyColumns;
            _keyConstructor = keyConstructor;
            _indexRight = indexRight;
        }

        public ViewVirtualJoin(ViewVirtualJoin tableCopy) 
            : base(tableCopy)
        {
            // The copy shares the key columns, the key constructor and the right-row index with
            // the original.
            _tableLeftKeyColumns = tableCopy._tableLeftKeyColumns;
            _keyConstructor = tableCopy._keyConstructor;
            _indexRight = tableCopy._indexRight;
        }

        internal StageRow ResolveJoined(StageRow leftRow)
        {
            // Keys are built from the left table's columns, so the left key columns must be IDs in
            // that table.
            Guid key = KeyHelper.MakeKey(_keyConstructor, Table.Columns, _tableLeftKeyColumns, leftRow);

            if (_indexRight.TryGetValue(key, out StageRow rightRow))
            {
                return rightRow;
            }

            // No match gives null, which ColumnVirtualLookup turns into an empty string.
            return null;
        }
    }
}
