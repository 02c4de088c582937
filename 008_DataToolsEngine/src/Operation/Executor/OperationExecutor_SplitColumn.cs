using DataTools.Engine.Operation.Definition;
using WelmeLio.Core.Architecture.Interface;

namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_SplitColumn : OperationExecutor_Base
    {
        private string _fileNameTemplate;
        private bool _createRootObject;
        private bool _compactFormat = true;

        /// <summary>
        /// Settings are copied from the definition at creation time. Later edits to the definition
        /// do not change this executor.
        /// </summary>
        internal OperationExecutor_SplitColumn(OperationDefinition_SplitColumn ruleCopy) : base(ruleCopy)
        {
            _fileNameTemplate = ruleCopy.FileNameTemplate;
            _createRootObject = ruleCopy.CreateRootObject;
            _compactFormat = ruleCopy.CompactFormat;
        }
        
        public override void Execute(IMonitor monitor, OperationContext operationContext)
        {
        }
    }}
