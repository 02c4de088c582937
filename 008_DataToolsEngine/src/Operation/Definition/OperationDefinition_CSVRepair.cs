/*
 * Definition of the CSV repair operation. It holds an output file name template and two flags, and
 * reports itself executable only when the template is not blank. Clone copies all settings through
 * a private copy constructor. The executor factory hands the current settings to a new executor,
 * which keeps its own copies.
 */
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;
using DataTools.Engine.Operation.Interface;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition
{
    public class OperationDefinition_CSVRepair : OperationDefinition_Base
    {
        private string _fileNameTemplate;
        private bool _createRootObject;
        /// <summary>
        /// Compact output is on by default.
        /// </summary>
        private bool _compactFormat = true;

        public OperationDefinition_CSVRepair()
        {
        }

        /// <summary>
        /// Copies the base name plus all three settings into the new instance.
        /// </summary>
        private OperationDefinition_CSVRepair(OperationDefinition_CSVRepair ruleCopy)
            : base(ruleCopy)
        {
            _fileNameTemplate = ruleCopy._fileNameTemplate;
            _createRootObject = ruleCopy._createRootObject;
            _compactFormat = ruleCopy._compactFormat;
        }

        [XmlIgnore]
        public override string TypeName { get { return "Repair CSV File"; } }

        #region Properties

        public string FileNameTemplate
        {
            get { return _fileNameTemplate; }
            set
            {
                // The template is the only setting CanExecute depends on, so the cache is
                // refreshed only when this setter reports a change.
                if (SetAndNotifyChanging(ref _fileNameTemplate, value, nameof(FileNameTemplate), NotifyBeforeChange))
                    RefreshExecutable();
            }
        }

        public bool CreateRootObject
        {
            get { return _createRootObject; }
            set
            {
                // Only the before-change callback is passed, so these flags raise a Changing event
                // but no Changed event.
                SetAndNotifyChanging(ref _createRootObject, value, nameof(CreateRootObject), NotifyBeforeChange);
            }
        }

        public bool CompactFormat
        {
            get { return _compactFormat; }
            set
            {
                SetAndNotifyChanging(ref _compactFormat, value, nameof(CompactFormat), NotifyBeforeChange);
            }
        }

        #endregion

        public override bool CanExecute()
        {
            // Whitespace counts as missing. For example, "  " makes the definition not executable,
            // while "out.csv" makes it executable.
            return !string.IsNullOrWhiteSpace(_fileNameTemplate);
        }

        public override object Clone()
        {
            return new OperationDefinition_CSVRepair(this);
        }

        public override OperationExecutor_Base CreateOperation(OperationContext operationContext)
        {
            // The executor reads the settings once, at construction; later edits to this
            // definition do not reach it.
            return new OperationExecutor_CSVRepair(operationContext, this);
        }
    }
}
