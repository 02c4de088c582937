/*
 * Builds a file-backed index that groups source rows by a key. BuildIndex reads each row from the
 * definition's source and derives a Guid key from the key columns. Under that key, in a RaptorDB
 * file, it stores a serialised headless table holding every row that shares the key. Fetch reads
 * such a table back and Store writes one, both through the binary form of StageTableHeadless.
 * IndexColumns stays null until BuildIndex has opened the source schema.
 */
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Helper;
using WelmeLio.Core.Data.Document.MGIndex;
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Model;

namespace DataTools.Engine.Index
{
    public class IndexConstructorStore : IndexConstructor<IndexDefinitionStore>
    {
        private readonly string _indexFileName;
        /// <summary>
        /// Set from the source schema in BuildIndex; stored tables are read back against these
        /// columns.
        /// </summary>
        private StageColumnCollection _indexColumns;

        internal IndexConstructorStore(IndexDefinitionStore indexDefinition, string indexFileName) : base(indexDefinition)
        {
            _indexFileName = indexFileName;
        }

        public StageColumnCollection IndexColumns
        {
            get { return _indexColumns; }
        }

        public void BuildIndex(Func<bool> funcRowCycle)
        {
            int rowCount = 0;

            // The index file and the source are both disposed when the loop ends or throws.
            using (RaptorDB<Guid> dbIndex = RaptorDB<Guid>.Open(_indexFileName, false))
            {
                using (ISource sourceInterface = Definition.SourceDescriptor.CreateSource(null))
                {
                    bool boolRunning = true;
                    SourceData rowData = new SourceData();

                    rowCount = 0;

                    _indexColumns = sourceInterface.OpenSchema();
                    // FetchRow runs before boolRunning is checked, so after the callback returns
                    // false one more row is read but not stored.
                    while ((sourceInterface.FetchRow(rowData)) && (boolRunning))
                    {
                        // The key column IDs from the definition are matched against the schema's
                        // column order to pick the key cells.
                        Guid rowKey = KeyHelper.MakeKey(KeyConstructor, _indexColumns, Definition.KeyColumnsIDs, rowData);

                        // Fetch returns the table already stored for the key, or a new one is made,
                        // so every row sharing a key is appended to that key's table.
                        StageTableHeadless stageTable = Fetch(dbIndex, rowKey, _indexColumns) ?? new StageTableHeadless(_indexColumns);
                        stageTable.AddRow(rowData);
                        // The whole table for the key is serialised and written again after each
                        // row is appended.
                        Store(dbIndex, rowKey, stageTable);

                        rowCount++;
                        // Asked after each stored row; returning false ends the loop.
                        boolRunning = funcRowCycle();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the key is absent; otherwise it deserialises the stored bytes using
        /// the given columns.
        /// </summary>
        public StageTableHeadless Fetch(RaptorDB<Guid> dbIndex, Guid rowKey, StageColumnCollection stageColumns)
        {
            if (dbIndex.Get(rowKey, out byte[] binaryData))
            {
                using (MemoryStream streamBuffer = new MemoryStream(binaryData))
                {
                    using (BinaryReader readerStream = new BinaryReader(streamBuffer))
                    {
                        return new StageTableHeadless(readerStream, stageColumns);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Yields a fresh empty table for a new key and null for a key already present.
        /// </summary>
        public StageTableHeadless FetchUnique(RaptorDB<Guid> dbIndex, Guid rowKey, StageColumnCollection stageColumns)
        {
            // Checks presence only, so no stored bytes are read.
            if (!dbIndex.Contains(rowKey))
            {
                return new StageTableHeadless(stageColumns);
            }
            return null;
        }
        /// <summary>
        /// The table is written to memory first, and the full byte array is then stored under the
        /// key.
        /// </summary>
        private void Store(RaptorDB<Guid> dbIndex, Guid rowKey, StageTableHeadless stageTable)
        {
            using (MemoryStream streamBuffer = new MemoryStream())
            {
                using (BinaryWriter writerStream = new BinaryWriter(streamBuffer))
                {
                    stageTable.WriteBinary(writerStream);
                    dbIndex.Set(rowKey, streamBuffer.ToArray());
                }
            }
        }
    }
}
