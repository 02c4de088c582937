/*
 * Keeps a per-key counter in a RaptorDB index.
 */
using System;
using WelmeLio.Core.Data.Document.MGIndex;
using System.Text;

namespace DataTools.Engine.Index
{
    /// <summary>
    /// RowKey -> IncrementNumber
    /// </summary>
    public class IndexKeyStore : IndexConstructor<IndexDefinitionStore>
    {
        private readonly string _indexFileName;

        internal IndexKeyStore(IndexDefinitionStore indexDefinition, string indexFileName) : base(indexDefinition)
        {
            _indexFileName = indexFileName;
        }

        /// <summary>
        /// Returns 0 the first time a key is seen and one more than the stored value after that, so
        /// three calls with the same key give 0, 1 and 2. The new value is always written back.
        /// Stored data shorter than four bytes counts as 0, so that call returns 1.
        /// </summary>
        public int FetchIncrement(RaptorDB<Guid> dbIndex, Guid rowKey)
        {
            int intValue = 0;
            if (dbIndex.Get(rowKey, out byte[] binaryData))
            {
                if (binaryData.Length >= sizeof(int))
                {
                    intValue = BitConverter.ToInt32(binaryData, 0);
                }
                intValue++;
            }
            dbIndex.Set(rowKey, BitConverter.GetBytes(intValue));
            return intValue;
        }
    }
}
