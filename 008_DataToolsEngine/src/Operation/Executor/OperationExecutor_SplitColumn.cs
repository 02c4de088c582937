/*
 * Executor for the vertical CSV split. It takes a snapshot of the definition's file name template
 * and two flags when constructed, so later changes to the definition leave this executor
 * unchanged.
 */
using DataTools.Engine.Operation.Definition;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_SplitColumn : OperationExecutor_Base
    {
        private string _fileNameTemplate;
        private bool _createRootObject;
        private bool _compactFormat = true;

        internal OperationExecutor_SplitColumn(OperationContext operationContext, OperationDefinition_SplitColumn ruleCopy) : base(operationContext)
        {
            _fileNameTemplate = ruleCopy.FileNameTemplate;
            _createRootObject = ruleCopy.CreateRootObject;
            _compactFormat = ruleCopy.CompactFormat;
        }
        
        /// <summary>
        /// Matches the TypeName text of the split definition.
        /// </summary>
        public override string Name => "Split CSV File Vertically";

        public override void Execute(ITaskMonitor monitor)
        {
        }
    }}
