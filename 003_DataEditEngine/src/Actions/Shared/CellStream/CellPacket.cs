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
    }
}
