/*
 * A numbered batch of rows in a fixed-size array. Count says how many leading slots hold rows.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.Shared.RowStream
{
    public class RowPacket
    {
        private int _index;
        private int _count;
        private readonly Row[] _dataStore;

        internal RowPacket(int count)
        {
            _count = count;
            _dataStore = new Row[_count];
        }

        public int Index
        {
            get
            {
                return _index;
            }
            internal set
            {
                _index = value;
            }
        }

        public int Count
        {
            get
            {
                return _count;
            }
        }

        public Row[] Store
        {
            get
            {
                return _dataStore;
            }
        }

        public void Trim(int count)
        {
            // Trim can only lower Count. With a capacity of 500, Trim(120) leaves 120, and
            // Trim(600) changes nothing.
            if (count < _count)
            {
                _count = count;
            }
        }
    }
}
