/*
 * Streams a text source into a packet queue on a worker thread, so a consumer can fill a table
 * while loading goes on. Execute opens the adapter's source and puts its schema on the queue. It
 * then reads rows one at a time into packets sized from the column count, pushing each full packet
 * and running the row-update callback, and stores each row as its field count followed by its
 * fields. Reading pauses while too many packets are queued and stops on cancellation or on an
 * error the receiver reports. At the end any partial packet is pushed and the elapsed time and
 * cell count are recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DataEdit.Engine.Contract;

using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using TextStoreEditable = WelmeLio.Core.TextTable.Storage.TextStoreEditable;

using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Shared.CellStream;

namespace DataEdit.Engine.Actions.AsyncExchange
{
    [DisplayName("File Load")]
    public class LoadFileTableProgressiveAction : IAsynAction<LoadFileTableProgressiveParams, LoadFileTableProgressiveResult>
    {
        #region Constant

        /// <summary>
        /// Target number of cells per packet; dividing it by the column count gives the rows per
        /// packet.
        /// </summary>
        private const int BLOCK_CELL_COUNT = 10000;

        #endregion

        #region IAsyn

        public void Initialise(Monitor<LoadFileTableProgressiveParams, LoadFileTableProgressiveResult> monitor) { }

        public void Execute(Monitor<LoadFileTableProgressiveParams, LoadFileTableProgressiveResult> monitor)
        {
            ITracker trackerSelf = monitor.ResolveTracker();
            Action<ITracker> actUpdate = monitor.Parameter.CallbackRowUpdate;

            DateTime tmStart = DateTime.Now;
            // Counts field values only, not the per-row count entries, and becomes the result's
            // CellCount.
            ulong numCount = 0;

            using (ISource source = monitor.Parameter.Source.CreateSource())
            {
                TextStoreEditable.ColumnCollection columns;
                int intColumnCount = 0; // Matches schema column count

                CellPacket packet;
                CellPacketQueue packetQueue = monitor.Parameter.Target;

                List<string> lstRowFields;
                int intBlockRows; // Calculated rows in packet
                int intBlockWatermark; // Maximum number of blocks before blocking
                int intFinalRecord = 0;
                int fieldIndex;

                int intBlockFinal = 0;
                int blockCount = 0;
                int blockPos = 0;

                // The schema is set on the queue before any packet is pushed. With zero columns no
                // row is read and the result reports zero cells.
                columns = source.OpenSchema();
                packetQueue.SchemaColumns = columns;
                intColumnCount = columns.Count;

                if (intColumnCount > 0)
                {
                    // Rows per packet are kept between 10 and 500. For example, 8 columns give
                    // 1250, cut to 500; 100 columns give 100; 2000 columns give 5, raised to 10.
                    intBlockRows = BLOCK_CELL_COUNT / intColumnCount;
                    intBlockRows = Math.Max(intBlockRows, 10);
                    intBlockRows = Math.Min(intBlockRows, 500);

                    // Queue depth at which reading pauses: a tenth of the rows per packet, but at
                    // least 10. So 500 rows give 50 and 100 rows give 10.
                    intBlockWatermark = intBlockRows / 10;
                    intBlockWatermark = Math.Max(intBlockWatermark, 10);

                    packet = packetQueue.CreatePacket(intBlockFinal, intColumnCount, intBlockRows);
                    // Percentage progress is shown only when the source reports a size; otherwise
                    // the message carries no position.
                    if (source.Size > 0)
                    {
                        monitor.SetMessageTemplate("Loading <%TaskPosition%>%");
                        monitor.Initialise(100);
                    }
                    else
                        monitor.SetMessageTemplate("Loading...");

                    try
                    {
                        // Stops when the source returns null at its end, or when the task is
                        // cancelled.
                        while ((lstRowFields = source.FetchRowText()) != null && monitor.Running)
                        {
                            blockCount++;

                            // Add space for extra table information from the source such as column count for the row
                            packet.CheckSize(blockPos + lstRowFields.Count + 1);
                            ((object[])packet.Store)[blockPos] = lstRowFields.Count;
                            blockPos++;
                            // An exception raised on the consuming side is rethrown here and ends
                            // the load; the finally block still runs.
                            if (packetQueue.ReceiverError != null)
                                throw packetQueue.ReceiverError;

                            // Copy row data into block
                            for (fieldIndex = 0; fieldIndex < lstRowFields.Count; fieldIndex++)
                            {
                                ((object[])packet.Store)[blockPos] = lstRowFields[fieldIndex];
                                blockPos++;
                                numCount++;
                            }

                            // A packet closes after a fixed number of rows, whatever their field
                            // counts, because CheckSize grows the store when a row is wider.
                            if (blockCount >= intBlockRows)
                            {
                                packetQueue.PushBlock(packet);
                                actUpdate(trackerSelf);

                                blockCount = 0;
                                // Packet indices go up by one per pushed packet. The next packet
                                // is sized with the larger of the column count so far and this
                                // row's field count.
                                intBlockFinal++;

                                // Estimate the column count is matches this row possibly increasing it
                                intColumnCount = Math.Max(intColumnCount, lstRowFields.Count);

                                // Create a new block
                                packet = packetQueue.CreatePacket(intBlockFinal, intColumnCount, intBlockRows);
                                blockPos = 0;

                                // Every 1000 packets, a non-blocking, non-compacting generation 2
                                // collection is requested.
                                if (intBlockFinal % 1000 == 0)
                                    GC.Collect(2, GCCollectionMode.Forced, false, false);
                            }

                            intFinalRecord++;

                            // For example, position 250 of size 1000 reports 25.
                            if (source.Size > 0 && source.Position > 0)
                            {
                                int intProgressEstimated = (int)((decimal)source.Position / (decimal)source.Size * 100);
                                monitor.UpdateProgress(intProgressEstimated);
                            }

                            // Waits in 15 ms steps while the queue holds more packets than the
                            // watermark. It still rethrows receiver errors and gives up on
                            // cancellation.
                            while (packetQueue.BlockCount > intBlockWatermark && monitor.Running)
                            {
                                if (packetQueue.ReceiverError != null)
                                    throw packetQueue.ReceiverError;
                                System.Threading.Thread.Sleep(15);
                            }
                        }
                    }
                    finally
                    {
                        // No point storing empty row data, when the data would be marked as fetched fully
                        // Deal with remaining partial block at the end
                        if (blockCount > 0 && monitor.Running)
                        {
                            // Runs even when an exception ends the loop, but a cancelled load
                            // pushes nothing more. Trim cuts the packet down to the rows actually
                            // written.
                            packet.Trim(blockCount);
                            packetQueue.PushBlock(packet);
                            actUpdate(trackerSelf);
                        }
                    }
                }
            }

            // Also built when no columns were found. The configuration comes from the adapter, not
            // from the opened source.
            monitor.Result = new LoadFileTableProgressiveResult()
            {
                Configuration = monitor.Parameter.Source.Configuration,

                LoadTime = DateTime.Now - tmStart,
                CellCount = numCount
            };
            monitor.SetMessageTemplate("Loaded");
        }

        public void Abandon() { }

        #endregion
    }
}
