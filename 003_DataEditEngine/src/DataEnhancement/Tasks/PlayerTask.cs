/*
 * Runs one worker's share of an enhancement. It pulls rows from the orchestrator that manages it,
 * fetches each unskipped row through its endpoint, and reports results or errors back by row ID.
 * _objLock guards the endpoint and the processing flag, because Abandon can close the endpoint
 * from another thread while Execute is looping. The loop sees that the endpoint is gone at its
 * next row and leaves.
 */
using System;
using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Threading;

namespace DataEdit.Engine.DataEnhancement.Tasks
{
    internal class PlayerTask : IPlayerTask, ITask
    {
        internal PlayerTask(IEndPoint endPoint, IPlayer player)
        {
            _endPoint = endPoint;
            _player = player;
        }

        void ITask.Execute(ITaskManager tmManager, ITaskExecutor teExecutor)
        {
            IOrchestrator orchestrator = tmManager as IOrchestrator;
            QueryData queryData = new QueryData();
            string result;
            string[] resultList;
            // Counts consecutive failures: a success resets it, and skipped rows leave it
            // unchanged.
            int retryCount = 0;

            lock (_objLock)
            {
                _processingRows = true;
                _endPoint?.Initialise(orchestrator, _player);
            }

            while (true)
            {
                if (!orchestrator.NextRow(queryData))
                {
                    // No further data, so exit. 
                    break;
                }

                lock (_objLock)
                {
                    if (_endPoint == null)
                    {
                        break;
                    }
                }

                if (!queryData.SkipRow)
                {
                    // Reset for each row. Because result is an out argument, the log shows
                    // whatever Fetch assigned before it threw, or empty.
                    result = string.Empty;
                    try
                    {
                        resultList = _endPoint.Fetch(queryData, out result);
                        orchestrator.Update(queryData.RowID, resultList);
                        retryCount = 0;
                    }
                    catch (Exception ex)
                    {
                        LogMessageBuilder logMessage = new LogMessageBuilder("Fill API Task", MessageType.Warning);
                        logMessage.Write("Row: ");
                        logMessage.Write(queryData.RowIndex);
                        logMessage.Write(" [");
                        logMessage.Write(result);
                        logMessage.Write("]");
                        logMessage.WriteSeparatorLine();
                        logMessage.WriteException(ex);
                        AppLog.Output.Write(logMessage);
                        orchestrator.Error(queryData.RowID, ex);
                        // An error does not end the loop; the orchestrator counts the failed row
                        // and the next row is fetched.
                        ++retryCount;
                    }

                    // With a limit of 10, the task quits on the eleventh failure in a row and
                    // leaves the remaining rows to other tasks.
                    if (retryCount > MAX_CONSECUTIVE_ERRORS)
                    {
                        AppLog.Output.WriteWarning($"Over {MAX_CONSECUTIVE_ERRORS} consecutive errors - exiting.", "Fill API Task");
                        break;
                    }
                }
            }

            Close();
        }

        public bool IsExecuting()
        {
            lock (_objLock)
            {
                return _processingRows;
            }
        }

        void ITask.Abandon()
        {
            Close();
        }

        /// <summary>
        /// Clears the flag and closes the endpoint at most once, since the endpoint is set to null
        /// after closing.
        /// </summary>
        private void Close()
        {
            lock (_objLock)
            {
                _processingRows = false;
                if (_endPoint != null)
                {
                    _endPoint.Close();
                    _endPoint = null;
                }
            }
        }

        private IEndPoint _endPoint;
        private readonly IPlayer _player;
        private readonly object _objLock = new object();
        private bool _processingRows;

        private const int MAX_CONSECUTIVE_ERRORS = 10;
    }
} 
