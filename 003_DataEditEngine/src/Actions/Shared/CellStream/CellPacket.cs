using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;

namespace DataEdit.Engine.Actions.Shared.CellStream
{
    /// <summary>
    /// A reusable chunk of cell data with a sequence index, used to apply cells to a table in
    /// order.
    /// </summary>
    public class CellPacket
    {
        private int _index;
        private readonly CellChunk _dataStore;

        internal CellPacket()
        {
            _dataStore = new CellChunk();
        }

        public int Index
        {
            get
            {
                return _index;
            }
            // Set only by CellPacketQueue. It is -1 while the packet sits in the recycle pool.
            internal set
            {
                _index = value;
            }
        }

        public CellChunk Store
        {
            get
            {
                return _dataStore;
            }
        }

        /// <summary>
        /// Makes room for at least size slots (a cell count before each row, then its cells).
        /// </summary>
        public void CheckSize(int size)
        {
            _dataStore.CheckSize(size);
        }

        /// <summary>
        /// Ends the packet after rowCount rows, so slots left from an earlier use are not read.
        /// </summary>
        public void Trim(int rowCount)
        {
            object[] store = (object[])_dataStore;
            int position = 0;
            for (int row = 0; row < rowCount && position < store.Length && store[position] is int cellCount; row++)
            {
                position += cellCount + 1;
            }
            if (position < store.Length)
            {
                store[position] = null;
            }
        }
    }
}
