/*
 * Builds an in-memory index from a stage table. Each row is stored under the Guid made from its
 * key columns, with the normalization settings of the index definition.
 */
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataTools.Engine.Helper;
using DataApp.Shared.Engine.Exchange.Stage;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;

namespace DataTools.Engine.Index
{
    public class IndexConstructorBuffer : IndexConstructor<IndexDefinition>
    {
        private readonly StageTable _table;

        internal IndexConstructorBuffer(IndexDefinition indexDefinition, StageTable table)
            : base(indexDefinition)
        {
            _table = table;
        }

        public Dictionary<Guid, StageRow> BuildIndex(Func<bool> funcRowCycle)
        {
            var indexBuffer = new Dictionary<Guid, StageRow>();

            bool canCycle = true;

            // funcRowCycle runs after each row, including the last. If it returns false, the loop
            // stops before the next row. For example, if it returns false after row 0, only row 0
            // is indexed. If the table has rows, the first one is always indexed.
            for (int intRow = 0; intRow < _table.Rows.Count && canCycle; intRow++, canCycle = funcRowCycle.Invoke())
            {
                StageRow row = _table.Rows[intRow];
                Guid key = KeyHelper.MakeKey(KeyConstructor, _table.Columns, Definition.KeyColumnsIDs, row);

                // When rows share a key, the later row overwrites the earlier one, so the last row
                // wins.
                indexBuffer[key] = row;
            }

            return indexBuffer;
        }
    }
}
