/*
 * Consumer side of the row stream. ProcessQueue pops in-order RowPackets, appends the first Count
 * rows of each to the manual view and returns the packet to the pool. It stops early when maxTime
 * is given and used up, and returns true while blocks are still queued.
 */
using System;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Shared.RowStream
{
    public class RowReceiver
    {
        private readonly ViewManual _loadView;

        public RowReceiver(ViewManual loadView)
        {
            _loadView = loadView;
        }

        public ViewManual LoadViewManual
        {
            get
            {
                return _loadView;
            }
        }

        public bool ProcessQueue(RowPacketQueue blockQueue, TimeSpan? maxTime = null)
        {
            DateTime startTime = DateTime.Now;

            int processedCount = 0;
            RowPacket dataBlock = blockQueue.PopBlock();

            while (dataBlock != null)
            {
                // Block 0 starts a new load, so the view is reset first and the new rows replace
                // the old ones instead of adding to them.
                if (dataBlock.Index == 0)
                {
                    _loadView.ResetView();
                }

                _loadView.AppendLoadView(dataBlock.Store, dataBlock.Count);

                blockQueue.RecyclePacket(dataBlock);

                processedCount++;

                // Checked after each packet, so at least one available packet is appended even
                // with a zero budget.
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

            return (blockQueue.BlockCount > 0);
        }
    }
}
