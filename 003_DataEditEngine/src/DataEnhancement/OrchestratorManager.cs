/*
 * Runs a table enhancement in parallel. Initialise snapshots a descriptor and the target view;
 * Execute fixes the row range, queues one player task per required thread and starts the queue
 * thread. Tasks pull rows through NextRow and report back through Update or Error, all serialised
 * on SyncObject along with the progress counters. OnIdle reports progress and stops the queue once
 * the monitor stops running or all tasks are done. OnThreadStopped clears the per-run state, so
 * late task calls find no source and return.
 */
using System.Collections.Generic;
using System.Linq;

using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.Helper;
using DataEdit.Engine.DataEnhancement.Model;
using DataEdit.Engine.DataEnhancement.Tasks;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Threading;
using WelmeLio.Core.Architecture.Threading.Executor;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.WEB.Model;
using WelmeLio.Core.WEBEngine.Helper;

namespace DataEdit.Engine.DataEnhancement
{
    public class OrchestratorManager : ThreadQueue<IPlayerTask, ExecutorPool<IPlayerTask>>, IOrchestrator
    {
        /// <summary>
        /// Preview runs use at least 4 threads, full runs at least 8 or four per processor. With 4
        /// processors that gives 4 and 16; with one processor it gives 4 and 8.
        /// </summary>
        public OrchestratorManager(bool previewMode)
        {
            _internetEnvironmentService = WelmeLio.Core.Architecture.ZoneManager.ZoneApplication.Current.Services.TryLocate<IInternetEnvironmentService>();

            if (previewMode)
            {
                Executor.RequiredThreads = System.Math.Max(4, System.Environment.ProcessorCount);
            }
            else
            {
                Executor.RequiredThreads = System.Math.Max(8, System.Environment.ProcessorCount * 4);
            }
        }

        #region Construction

        /// <summary>
        /// Runs ConfigurationHelper.InitInternet once, before any instance is built.
        /// </summary>
        static OrchestratorManager()
        {
            ConfigurationHelper.InitInternet();
        }

        #endregion

        #region Public Interface

        public ProxyConfig ProxyConfig => _internetEnvironmentService?.ProxyConfig;

        /// <summary>
        /// Returns the copy of the descriptor's headers taken in Initialise. It is null again after
        /// the queue thread stops.
        /// </summary>
        public Dictionary<string, string> RequestHeaders
        {
            get
            {
                lock (SyncObject)
                {
                    return _requestHeaders;
                }
            }
        }

        string[] IOrchestrator.OutputPaths
        {
            get
            {
                lock (SyncObject)
                {
                    return _outputPaths;
                }
            }
        }

        public int CurrentRow
        {
            get
            {
                lock (SyncObject)
                {
                    return _currentRow;
                }
            }
        }

        public int UpdateCount
        {
            get
            {
                lock (SyncObject)
                {
                    return _updateCount;
                }
            }
        }

        public int ErrorCount
        {
            get
            {
                lock (SyncObject)
                {
                    return _errorCount;
                }
            }
        }

        #endregion

        #region IOrchestrator Interface

        /// <summary>
        /// Hands out rows one at a time under the lock, so no two tasks get the same row. For a
        /// range of 5 to 7 it gives rows 5, 6 and 7; then 5 + 3 = 8 exceeds 7 and it returns false.
        /// With SkipFilled set, a row where any output cell already holds text gets cleared token
        /// values and SkipRow, so the task does not fetch it.
        /// </summary>
        bool IOrchestrator.NextRow(QueryData queryData)
        {
            lock (SyncObject)
            {
                if (_viewUpdate == null)
                {
                    // No further source.
                    return false;
                }

                // _currentRow is an offset from _startRow, so the row read is _startRow +
                // _currentRow. The test against _endRow compares that absolute index with the
                // absolute end.
                if (_startRow + _currentRow <= _endRow)
                {
                    int rowIndex = _startRow + _currentRow;
                    Row rowCurrent = _viewUpdate.Rows[rowIndex];
                    queryData.RowIndex = rowIndex;
                    queryData.RowID = rowCurrent.ID;

                    if (_skipFilled && !IsTargetDataEmpty(rowCurrent))
                    {
                        queryData.QueryValues.Clear();
                        queryData.SkipRow = true;
                    }
                    else
                    {
                        FillQueryData(rowCurrent, _tokenMap, queryData);
                        queryData.SkipRow = false;
                    }

                    _currentRow++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes result i into the column mapped to _outputPaths[i], so resultData must follow the
        /// sorted order built in Initialise. The loop stops at the shorter array and leaves later
        /// output columns unchanged. A row whose ID is no longer found is neither written nor
        /// counted.
        /// </summary>
        void IOrchestrator.Update(ulong rowID, string[] resultData)
        {
            lock (SyncObject)
            {
                if (_viewUpdate == null)
                {
                    // No further source.
                    return;
                }
                Row rowCurrent = _viewUpdate.Rows.FindID(rowID);

                if (rowCurrent != null)
                {
                    for (int outputIndex = 0; outputIndex < _outputPaths.Length && outputIndex < resultData.Length; outputIndex++)
                    {
                        string key = _outputPaths[outputIndex];
                        rowCurrent[_outputMap[key]] = resultData[outputIndex];
                    }
                    _updateCount++;
                }
            }
        }

        /// <summary>
        /// Only counts the failure; the row's cells are not touched.
        /// </summary>
        void IOrchestrator.Error(ulong rowID, System.Exception expError)
        {
            lock (SyncObject)
            {
                if (_viewUpdate == null)
                {
                    // No further source.
                    return;
                }
                Row rowCurrent = _viewUpdate.Rows.FindID(rowID);

                if (rowCurrent != null)
                {
                    _errorCount++;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Cloning keeps later edits by the caller out of this run. _tokenMap ties template tokens
        /// to source columns and _outputMap ties result paths to target columns. _outputPaths is
        /// the sorted list of result paths, and Update relies on its index order.
        /// </summary>
        public void Initialise(ICellSource viewUpdate, EnhancementDescriptor enhancementDescriptor)
        {
            lock (SyncObject)
            {
                _enhancementDescriptor = (EnhancementDescriptor)enhancementDescriptor.Clone();
                _viewUpdate = viewUpdate;
                _skipFilled = enhancementDescriptor.SkipFilled;
                _requestHeaders = _enhancementDescriptor.RequestHeaders.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                _tokenMap = ObjectFactory.GenerateSourceMap(viewUpdate.Columns, _enhancementDescriptor.RequestUrlTemplate, _enhancementDescriptor.RequestPayloadTemplate);
                _outputMap = _enhancementDescriptor.ResultMap.ToDictionary(item => item.Key, item => item.Value);
                _outputPaths = _enhancementDescriptor.ResultMap.Keys.OrderBy(item => item).ToArray();
            }
        }

        /// <summary>
        /// Clamps the range to the view: a start of -3 becomes 0, and an end of 100 on a 50-row
        /// view becomes 49. On an empty view the end is -1, so the first NextRow returns false. The
        /// counts reset here rather than on stop, so the last run's totals stay readable.
        /// </summary>
        public void Execute(int startRow, int endRow, IMonitor monitor)
        {
            lock (SyncObject)
            {
                _monitor = monitor;
                _startRow = System.Math.Max(startRow, 0);
                _endRow = System.Math.Min(endRow, _viewUpdate.Rows.Count - 1);
                _currentRow = 0;
                _updateCount = 0;
                _errorCount = 0;
            }

            // Tasks are not given fixed slices; each one keeps asking NextRow until the range is
            // used up.
            for (int iNewTask = 0; iNewTask < Executor.RequiredThreads; iNewTask++)
            {
                IPlayerTask playerTask = ObjectFactory.CreatePlayerTask(_enhancementDescriptor);
                Task_List.Push(playerTask);
            }
            _monitor.UpdateProgress(_currentRow);

            Thread_Run();
        }

        protected override int OnIdle()
        {
            if (_monitor != null)
            {
                if (!_monitor.Running)
                {
                    Thread_Stop(); // async, so may run a bit longer.
                }
                _monitor.UpdateProgress(_currentRow);
            }

            // No queued task and no busy executor thread means every task has run out of rows or
            // quit, so the run is over.
            if (Task_List.Count == 0 && Executor.UsedThreads == 0)
            {
                Thread_Stop();
            }

            return 250;
        }

        /// <summary>
        /// Dropping the view makes NextRow, Update and Error return early for any task still
        /// finishing.
        /// </summary>
        protected override void OnThreadStopped(bool bIntended)
        {
            _monitor.UpdateProgress(_currentRow);
            lock (SyncObject)
            {
                _monitor = null;
                _viewUpdate = null;
                _startRow = 0;
                _endRow = 0;
                _currentRow = 0;
                _requestHeaders = null;
                _tokenMap = null;
                _outputMap = null;
                _outputPaths = null;
            }

            base.OnThreadStopped(bIntended);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Overwrites each token's value by key in the reused QueryData. A token with no matching
        /// column gets null.
        /// </summary>
        private void FillQueryData(Row rowCurrent, Dictionary<string, Column> tokenMap, QueryData queryData)
        {
            string cell;
            foreach (KeyValuePair<string, Column> kvpItem in tokenMap)
            {
                if (kvpItem.Value != null)
                {
                    cell = rowCurrent[kvpItem.Value];
                }
                else
                {
                    cell = null;
                }
                queryData.QueryValues[kvpItem.Key] = cell;
            }
        }

        /// <summary>
        /// True when every mapped output cell is null or empty. With no mapped outputs it is always
        /// true, so SkipFilled then skips nothing.
        /// </summary>
        private bool IsTargetDataEmpty(Row row)
        {
            foreach (KeyValuePair<string, Column> kvpItem in _outputMap)
            {
                if (!string.IsNullOrEmpty(row[kvpItem.Value]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Implementation - Data

        private EnhancementDescriptor _enhancementDescriptor;
        private IMonitor _monitor;
        private ICellSource _viewUpdate;
        private int _startRow;
        private int _endRow;
        private int _currentRow;
        private bool _skipFilled;
        private int _updateCount;
        private int _errorCount;

        // Query related
        private Dictionary<string, string> _requestHeaders;
        private Dictionary<string, Column> _tokenMap;

        // Results related
        private string[] _outputPaths;
        private Dictionary<string, Column> _outputMap;

        private readonly IInternetEnvironmentService _internetEnvironmentService;

        #endregion
    }
}
