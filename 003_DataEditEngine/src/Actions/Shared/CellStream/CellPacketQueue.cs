/*
 * Reorders CellPacket blocks that arrive out of index order so they are handed out strictly by
 * index, and pools finished packets for reuse. Producers take a packet from CreatePacket, fill it
 * and call PushBlock. The consumer calls PopBlock, which hands out the front block only when its
 * index equals the next expected one, and then calls RecyclePacket. One lock guards all state, so
 * producers and the consumer can run on different threads. Reset empties both lists and sets the
 * expected index back to zero. SchemaColumns and ReceiverError pass the source columns and the
 * consumer's failure between the two sides.
 */
using System.Collections.Generic;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.Shared.CellStream
{
    public class CellPacketQueue
    {
        /// <summary>
        /// Index of the next block PopBlock may hand out. It rises by one per block handed out.
        /// </summary>
        private int _nextBlock = 0;
        private readonly object _scopeLock = new object();
        private readonly LinkedList<CellPacket> _blockQueue = new LinkedList<CellPacket>();
        private readonly Queue<CellPacket> _blockRecycle = new Queue<CellPacket>();

        public CellPacketQueue()
        {
        }

        public int BlockCount
        {
            get
            {
                lock (_scopeLock)
                {
                    return _blockQueue.Count;
                }
            }
        }

        /// <summary>The columns of the source being loaded.</summary>
        public ColumnCollection SchemaColumns { get; set; }

        /// <summary>The failure of the consumer, which stops the producer.</summary>
        public System.Exception ReceiverError { get; set; }

        /// <summary>A packet with room for rowCount rows of columnCount cells.</summary>
        public CellPacket CreatePacket(int index, int columnCount, int rowCount)
        {
            CellPacket packet = CreatePacket(index);
            // Each row needs one slot for its cell count plus one slot per cell. For example, 100
            // rows of 4 columns need 500 slots.
            packet.CheckSize(rowCount * (columnCount + 1));
            return packet;
        }

        public CellPacket CreatePacket(int index)
        {
            CellPacket packet;
            lock (_scopeLock)
            {
                // A reused packet keeps its old store. The CheckSize call in the overload above
                // enlarges it if needed.
                if (_blockRecycle.Count > 0)
                {
                    packet = _blockRecycle.Dequeue();
                }
                else
                {
                    packet = new CellPacket();
                }

                packet.Index = index;
            }
            return packet;
        }

        public void RecyclePacket(CellPacket dataBlock)
        {
            lock (_scopeLock)
            {
                // Setting -1 keeps a pooled packet from matching any expected index.
                dataBlock.Index = -1;
                _blockRecycle.Enqueue(dataBlock);
            }
        }

        public void Reset()
        {
            lock (_scopeLock)
            {
                _blockQueue.Clear();
                _blockRecycle.Clear();

                _nextBlock = 0;
            }
        }

        public void PushBlock(CellPacket dataBlock)
        {
            lock (_scopeLock)
            {
                if (_blockQueue.Count == 0)
                {
                    _blockQueue.AddFirst(dataBlock);
                    return;
                }

                // Ordered insertion keeps the list ascending by index, and an equal index goes
                // before the existing one. Pushing 3 into 0, 2, 5 gives 0, 2, 3, 5.
                LinkedListNode<CellPacket> pos = _blockQueue.First;
                while (pos != null)
                {
                    if (dataBlock.Index > pos.Value.Index)
                    {
                        pos = pos.Next;
                    }
                    else
                    {
                        break;
                    }
                }

                if (pos == null)
                {
                    _blockQueue.AddLast(dataBlock);
                    return;
                }

                _blockQueue.AddBefore(pos, dataBlock);
            }
        }

        public CellPacket PopBlock()
        {
            lock (_scopeLock)
            {
                if (_blockQueue.Count == 0)
                {
                    return null;
                }

                var node = _blockQueue.First;

                // Blocks are handed out without gaps. If the front block is 2 while 1 is expected,
                // this returns null even though blocks are queued.
                if (node.Value.Index == _nextBlock)
                {
                    _nextBlock++;
                    _blockQueue.Remove(node);
                    return node.Value;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
