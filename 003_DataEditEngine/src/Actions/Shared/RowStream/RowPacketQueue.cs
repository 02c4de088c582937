/*
 * Reorders RowPacket blocks so the consumer receives them strictly by index, and pools finished
 * packets for reuse. Producers call CreatePacket and PushBlock. The consumer calls PopBlock, which
 * hands out the front block only when its index is the next expected one, and then RecyclePacket.
 * One lock guards both lists and the counter, so producers and the consumer can run on different
 * threads.
 */
using System.Collections.Generic;

namespace DataEdit.Engine.Actions.Shared.RowStream
{
    public class RowPacketQueue
    {
        /// <summary>
        /// Next index PopBlock may hand out. It starts at zero and is set back to zero by Reset.
        /// </summary>
        private int _nextBlock = 0;
        private readonly object _scopeLock = new object();
        private readonly LinkedList<RowPacket> _blockQueue = new LinkedList<RowPacket>();
        private readonly Queue<RowPacket> _blockRecycle = new Queue<RowPacket>();

        public RowPacketQueue()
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

        public RowPacket CreatePacket(int index, int count)
        {
            RowPacket packet;
            lock (_scopeLock)
            {
                if (_blockRecycle.Count > 0)
                {
                    // A pooled packet keeps its array size and any Count lowered by an earlier
                    // Trim. The count argument is used only for new packets: a packet made with
                    // 500 and trimmed to 120 comes back with Count 120 even when 500 is asked for.
                    packet = _blockRecycle.Dequeue();
                }
                else
                {
                    packet = new RowPacket(count);
                }

                packet.Index = index;
            }
            return packet;
        }

        public void RecyclePacket(RowPacket dataBlock)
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

        public void PushBlock(RowPacket dataBlock)
        {
            lock (_scopeLock)
            {
                if (_blockQueue.Count == 0)
                {
                    _blockQueue.AddFirst(dataBlock);
                    return;
                }

                // Walks to the first node whose index is not lower, keeping the list ascending.
                // Pushing 3 into 0, 2, 5 gives 0, 2, 3, 5.
                LinkedListNode<RowPacket> pos = _blockQueue.First;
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

        public RowPacket PopBlock()
        {
            lock (_scopeLock)
            {
                if (_blockQueue.Count == 0)
                {
                    return null;
                }

                var node = _blockQueue.First;

                // Only the exact next index is handed out. A gap makes this return null until the
                // missing block is pushed.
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
