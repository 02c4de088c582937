/*
 * Executor for the CSV repair operation. Its constructor copies the definition's template and two
 * flags into its own fields, so later edits to the definition do not change an executor that
 * already exists.
 */
using DataTools.Engine.Operation.Definition;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_CSVRepair : OperationExecutor_Base
    {
        private string _fileNameTemplate;
        private bool _createRootObject;
        private bool _compactFormat = true;

        internal OperationExecutor_CSVRepair(OperationContext operationContext, OperationDefinition_CSVRepair ruleCopy) : base(operationContext)
        {
            _fileNameTemplate = ruleCopy.FileNameTemplate;
            _createRootObject = ruleCopy.CreateRootObject;
            _compactFormat = ruleCopy.CompactFormat;
        }
        
        /// <summary>
        /// The same text as the repair definition's TypeName.
        /// </summary>
        public override string Name => "Repair CSV File";

        public override void Execute(ITaskMonitor monitor)
        {
        }
    }
}
