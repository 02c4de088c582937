/*
 * Holds the settings for stacking several CSV files one under another. These settings are a list
 * of source file references, one delimiter rule shared by every source, how header rows are placed
 * and how columns line up across files, the output file with its rule, and four comparison flags.
 * Every property setter goes through SetAndNotifyChanging with the before and after notifications.
 * Clone builds a new instance with its own file list and rules. CreateOperation passes this object
 * to OperationExecutor_MergeRow once CanExecute allows it.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Definition
{
    public class OperationDefinition_MergeRow : OperationDefinition_Base
    {
        /// <summary>
        /// The numeric values are set explicitly, so reordering the members does not change which
        /// number means which mode.
        /// </summary>
        public enum HeaderMode
        {
            SingleTopUseFirst = 0,
            SingleTopCombine = 1,
            MultipleInline = 2,
            None = 3,
        }

        public enum HeaderAlignment
        {
            Index = 0,
            Name = 1
        }

        private readonly FileReferenceCollection _fileList;
        /// <summary>
        /// With no initializer, a new definition starts at SingleTopUseFirst (value 0), while
        /// alignment starts at Name.
        /// </summary>
        private HeaderMode _headerMode;
        private HeaderAlignment _headerAlign = HeaderAlignment.Name;
        private readonly DelimitersRuleSource _delimitersShared;
        private readonly DelimitersRuleOutput _delimitersOutput;
        private string _fileNameOutput = string.Empty;
        /// <summary>
        /// Case and whitespace are ignored by default; punctuation and diacritics are not.
        /// </summary>
        private bool _ignoreCase = true;
        private bool _ignoreWhiteSpace = true;
        private bool _ignorePunctuation;
        private bool _ignoreDiacritics;

        public OperationDefinition_MergeRow()
        {
            _fileList = new FileReferenceCollection(this);
            _delimitersShared = new DelimitersRuleSource(this);
            _delimitersOutput = new DelimitersRuleOutput(this);
        }

        private OperationDefinition_MergeRow(OperationDefinition_MergeRow ruleCopy) : base(ruleCopy)
        {
            // The file list is rebuilt from the source's list with this copy as parent element.
            _fileList = new FileReferenceCollection(this, ruleCopy._fileList);
            _headerMode = ruleCopy._headerMode;
            _headerAlign = ruleCopy._headerAlign;
            _delimitersShared = new DelimitersRuleSource(this, ruleCopy._delimitersShared);
            _fileNameOutput = ruleCopy._fileNameOutput;
            // The output rule is rebuilt the same way, so the copy and the source do not hold the
            // same rule object.
            _delimitersOutput = new DelimitersRuleOutput(this, ruleCopy._delimitersOutput);
            _ignoreCase = ruleCopy._ignoreCase;
            _ignoreWhiteSpace = ruleCopy._ignoreWhiteSpace;
            _ignorePunctuation = ruleCopy._ignorePunctuation;
            _ignoreDiacritics = ruleCopy._ignoreDiacritics;
        }

        // Abstract Base Definition
        [XmlIgnore]
        public override string TypeName { get { return "Merge CSV Files Vertically"; } }

        // Menu Definition
        [XmlIgnore]
        public FileReferenceCollection FileList { get { return _fileList; } }
        public HeaderAlignment HeaderAlign
        {
            get { return this._headerAlign; }
            set { this.SetAndNotifyChanging(ref this._headerAlign, value, nameof(HeaderAlign), NotifyBeforeChange, NotifyAfterChange); }
        }
        public HeaderMode HeaderPosition
        {
            get { return this._headerMode; }
            set { this.SetAndNotifyChanging(ref _headerMode, value, nameof(HeaderPosition), NotifyBeforeChange, NotifyAfterChange); }
        }

        public DelimitersRuleSource DelimitersShared { get { return _delimitersShared; } }

        public string FileNameOutput
        {
            get { return _fileNameOutput; }
            set
            {
                // Null becomes an empty string, so the stored name is never null.
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                this.SetAndNotifyChanging(ref _fileNameOutput, value, nameof(FileNameOutput), NotifyBeforeChange, NotifyAfterChange);
            }
        }
        public DelimitersRuleOutput DelimetersOutput { get { return _delimitersOutput; } }

        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { this.SetAndNotifyChanging(ref _ignoreCase, value, nameof(IgnoreCase), NotifyBeforeChange, NotifyAfterChange); }
        }
        public bool IgnoreWhiteSpace
        {
            get { return _ignoreWhiteSpace; }
            set { this.SetAndNotifyChanging(ref _ignoreWhiteSpace, value, nameof(IgnoreWhiteSpace), NotifyBeforeChange, NotifyAfterChange); }
        }
        public bool IgnorePunctuation
        {
            get { return _ignorePunctuation; }
            set { this.SetAndNotifyChanging(ref _ignorePunctuation, value, nameof(IgnorePunctuation), NotifyBeforeChange, NotifyAfterChange); }
        }
        public bool IgnoreDiacritics
        {
            get { return _ignoreDiacritics; }
            set { this.SetAndNotifyChanging(ref _ignoreDiacritics, value, nameof(IgnoreDiacritics), NotifyBeforeChange, NotifyAfterChange); }
        }

        public override bool CanExecute()
        {
            // IsNullOrWhiteSpace also rejects an output name made only of spaces, which the setter
            // stores unchanged.
            if (string.IsNullOrWhiteSpace(_fileNameOutput)) return false;
            if (_fileList.Count == 0) return false;

            // Each file reference must pass its own CanExecute, and no reference may match the
            // output name ignoring case. For example, with "Data.csv" in the list and output
            // "data.csv", the check fails.
            if (_fileList.Any(fr => !fr.CanExecute() || string.Equals(fr.FileName, _fileNameOutput, StringComparison.CurrentCultureIgnoreCase))) return false;

            return true;
        }

        public override object Clone()
        {
            return new OperationDefinition_MergeRow(this);
        }

        public override OperationExecutor_Base CreateOperation(OperationContext operationContext)
        {
            return new OperationExecutor_MergeRow(operationContext, this);
        }
    }
}
