/*
 * Consumer side of the cell stream. ProcessQueue copies the source columns into an empty table,
 * then repeatedly pops the next in-order packet, applies its cells to the table and returns the
 * packet to the pool. When a time budget is given, it stops once the budget is used up. The result
 * tells the caller whether blocks are still queued, so it can be called again.
 */
using System;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.Shared.CellStream
{
    public class CellReceiver
    {
        private readonly Table _loadView;

        public CellReceiver(Table loadView)
        {
            _loadView = loadView;
        }

        public Table LoadTable
        {
            get
            {
                return _loadView;
            }
        }

        public bool ProcessQueue(CellPacketQueue blockQueue, TimeSpan? maxTime)
        {
            DateTime startTime = DateTime.Now;

            int processedCount = 0;

            // A table without columns (a document being opened) takes the columns of the source.
            if (_loadView.Columns.Count == 0 && blockQueue.SchemaColumns != null)
            {
                _loadView.Columns.SetFrom(blockQueue.SchemaColumns);
            }

            CellPacket dataBlock = blockQueue.PopBlock();

            while (dataBlock != null)
            {
                try
                {
                    // On failure, the error is recorded on the queue so the producer can stop, and
                    // then rethrown. The failing packet is not recycled.
                    _loadView.ApplyCellChunk(dataBlock.Store);
                }
                catch (Exception exception)
                {
                    blockQueue.ReceiverError = exception;
                    throw;
                }

                blockQueue.RecyclePacket(dataBlock);

                processedCount++;

                // The clock is checked only after a packet is applied, so at least one available
                // packet is processed even with a zero budget.
                if (maxTime.HasValue)
                {
                    TimeSpan runTime = DateTime.Now - startTime;
                    if (runTime >= maxTime.Value)
                    {
                        break;
                    }
                }

                dataBlock = blockQueue.PopBlock();
            }

            // True also when the remaining blocks are stuck behind a missing index.
            return (blockQueue.BlockCount > 0);
        }
    }
}
