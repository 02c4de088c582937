/*
 * Gives a single cell operation a processor context outside the staged row pipeline, working
 * against one ICellSource. It holds a token processor for the rule area, along with the Column and
 * Row presenters taken from it. Before each match or process call, it points those presenters at
 * the target cell and hands the call to the current CellProcessor. Output, LogTarget, Monitor and
 * both selector resolvers return null here. Assigning CellProcessor finalises the old operation
 * and initialises the new one against this context.
 */
using System;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.DataCleanRule
{
    public class ProcessorContextRule : IProcessorContext
    {
        private readonly ICellSource _viewSource;
        /// <summary>
        /// Built on the first OutputColumns read and then kept for later reads.
        /// </summary>
        private          StageColumns? _viewColumns;
        private readonly TokenProcessor _tokenProcessor;
        private readonly ColumnPresenter _columnModel;
        private readonly RowPresenter _rowModel;

        /// <summary>
        /// The active cell operation; while it is null, IsMatch returns false and ProcessValue
        /// returns an empty string.
        /// </summary>
        private ProcessorOperationCell_Base? _processorExecutor;

        public ProcessorContextRule(ICellSource viewSource)
        {
            _viewSource = viewSource;

            _tokenProcessor = TokenMacro.CreateExecution(TokenAreaClean.Rule);
            _columnModel = TokenMacro.GetTokenSource<ColumnPresenter>(_tokenProcessor, "Column");
            _rowModel = TokenMacro.GetTokenSource<RowPresenter>(_tokenProcessor, "Row");
            // The row index reads as 0 until a match or process call sets it.
            _rowModel.Index = 0;
        }

        public ICellSource ViewSource
        {
            get { return _viewSource; }
        }

        public ProcessorOperationCell_Base? CellProcessor
        {
            get { return _processorExecutor; }
            set
            {
                // Assigning the same operation again does nothing, so it is not finalised and
                // re-initialised; the static object.Equals also handles null on either side.
                if (!object.Equals(value, _processorExecutor))
                {
                    if (_processorExecutor != null)
                    {
                        // The old operation is finalised before the new one is stored and
                        // initialised, so there is never more than one initialised through this
                        // setter.
                        _processorExecutor.Finalize(this);
                    }
                    _processorExecutor = value;
                    if (_processorExecutor != null)
                    {
                        _processorExecutor.Initialise(this);
                    }
                }
            }
        }

        public StageTable? Output
        {
            get { return null; }
        }

        public DataColumnCollection<DataColumn> OutputColumns
        {
            get
            {
                if (_viewColumns == null)
                {
                    _viewColumns = new StageColumns();
                    foreach(Column column in _viewSource.Columns)
                    {
                        // Only the name and data type are copied, in the source's column order.
                        _viewColumns.Add(column.Name, column.DataType);
                    }
                }

                return _viewColumns;
            }
        }

        public int Index
        {
            get { return _rowModel.Index; }
        }

        public TokenProcessor? Processor
        {
            get { return _tokenProcessor; }
        }

        public ColumnPresenter ColumnPresenter
        {
            get { return _columnModel; }
        }

        public RowPresenter RowPresenter
        {
            get { return _rowModel; }
        }

        public ILogTarget? LogTarget
        {
            get { return null; }
        }

        public IChangeMonitor? Monitor
        {
            get { return null; }
        }

        public IRowSelector? ResolveRowSelector(Guid selectorID)
        {
            return null;
        }

        public IColumnSelector? ResolveColumnSelector(Guid selectorID)
        {
            return null;
        }

        public bool IsMatch(int columnIndex, int rowIndex, string? strSource)
        {
            if (_processorExecutor == null)
            {
                return false;
            }

            // An out-of-range column returns false, but an out-of-range row still goes on, with a
            // null row passed to the operation.
            if (!_viewSource.Columns.IsIndexInRange(columnIndex))
            {
                return false;
            }

            IColumnEx columnSource = _viewSource.Columns[columnIndex];
            ITextRow? textRow = _viewSource.Rows.IsIndexInRange(rowIndex) ? _viewSource.Rows[rowIndex] : null;

            // Presenters are set to this cell before the operation runs.
            _rowModel.Index = rowIndex;
            // The presenter's column index is one-based: a column with Ordinal 0 appears as 1.
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;

            return _processorExecutor.IsMatch(this, columnSource, textRow, strSource);
        }

        public string ProcessValue(int columnIndex, int rowIndex, string? strSource)
        {
            if (_processorExecutor == null)
            {
                return string.Empty;
            }

            if (!_viewSource.Columns.IsIndexInRange(columnIndex))
            {
                return string.Empty;
            }

            IColumnEx columnSource = _viewSource.Columns[columnIndex];
            ITextRow? textRow = _viewSource.Rows.IsIndexInRange(rowIndex) ? _viewSource.Rows[rowIndex] : null;

            _rowModel.Index = rowIndex;
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;

            return _processorExecutor.ProcessValue(this, columnSource, textRow, strSource);
        }

        /// <summary>
        /// For callers that already hold the column and row objects; no range check is made, so
        /// columnSource must be a valid column.
        /// </summary>
        public string ProcessValue(IColumnEx columnSource, ITextRow? textRow, int rowIndex, string? strSource)
        {
            if (_processorExecutor == null)
            {
                return string.Empty;
            }

            _rowModel.Index = rowIndex;
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;

            return _processorExecutor.ProcessValue(this, columnSource, textRow, strSource);
        }

        /// <summary>
        /// Updates only the column presenter and leaves the row index as it was.
        /// </summary>
        public void UpdateColumn(IColumnEx columnSource)
        {
            _columnModel.Index = columnSource.Ordinal + 1;
            _columnModel.Name = columnSource.Name;
        }
    }
}
