/*
 * Holds the settings for splitting one CSV file. These settings are the source file with its
 * delimiter rule, a SplitShape_Base object, the output file with its rule, the output column list
 * and three key comparison flags. The split shape is tied to this definition through SetOwner: the
 * setter detaches the old shape and attaches the new one. Changing the source file name clears the
 * output columns. CanExecute checks the columns, the shape and the file names before
 * CreateOperation hands this object to OperationExecutor_SplitRow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Definition
{
    public class OperationDefinition_SplitRow : OperationDefinition_Base
    {
        private readonly DelimitersRuleSource _delimitersSourceSource;
        /// <summary>
        /// The shape stays null until it is assigned, and CanExecute fails while it is null.
        /// </summary>
        private SplitShape_Base _splitShape = null;
        private readonly DelimitersRuleOutput _delimitersOutput;
        private readonly ColumnRefCollection _columnsOutput;
        /// <summary>
        /// Whitespace is ignored by default, while punctuation and diacritics are compared unless
        /// set. There is no case flag here.
        /// </summary>
        private bool _keyIgnoreWhiteSpace = true;
        private bool _keyIgnorePunctuation;
        private bool _keyIgnoreDiacritics;
        private string _fileNameSource = string.Empty;
        private string _fileNameOutput = string.Empty;

        public OperationDefinition_SplitRow()
        {
            _delimitersSourceSource = new DelimitersRuleSource(this);
            _delimitersOutput = new DelimitersRuleOutput(this);
            _columnsOutput = new ColumnRefCollection(this);
        }

        private OperationDefinition_SplitRow(OperationDefinition_SplitRow ruleCopy) : base(ruleCopy)
        {
            _fileNameSource = ruleCopy._fileNameSource;
            // Delimiter rules are rebuilt with this copy as parent rather than taken from the
            // source instance.
            _delimitersSourceSource = new DelimitersRuleSource(this, ruleCopy._delimitersSourceSource);
            _fileNameOutput = ruleCopy._fileNameOutput;
            _delimitersOutput = new DelimitersRuleOutput(this, ruleCopy._delimitersOutput);
            // The output column list is rebuilt the same way, with this copy as its parent.
            _columnsOutput = new ColumnRefCollection(this, ruleCopy._columnsOutput);
            _keyIgnoreWhiteSpace = ruleCopy._keyIgnoreWhiteSpace;
            _keyIgnorePunctuation = ruleCopy._keyIgnorePunctuation;
            _keyIgnoreDiacritics = ruleCopy._keyIgnoreDiacritics;
        }

        // Abstract Base Definition
        [XmlIgnore]
        public override string TypeName { get { return "Split CSV File Horizontally"; } }

        // Menu Definition
        public string FileNameSource
        {
            get { return _fileNameSource; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                // The output columns are cleared only when SetAndNotifyChanging returns true, so
                // assigning a name it does not report as changed keeps them.
                if (this.SetAndNotifyChanging(ref _fileNameSource, value, nameof(FileNameSource), NotifyBeforeChange, NotifyAfterChange))
                {
                    _columnsOutput.Clear();
                }
            }
        }

        public DelimitersRuleSource DelimitersSourceSource
        {
            get { return _delimitersSourceSource; }
        }

        public SplitShape_Base SplitShape
        {
            get { return _splitShape; }
            // object.Equals makes assigning the same shape, or null over null, do nothing.
            // Otherwise, the before-notification gets the old shape, and the old shape's owner is
            // set to null. Then the new shape is stored and given this as owner, and the
            // property-changed event and the after-notification follow with the new shape.
            // Detaching first keeps a replaced shape from still naming this definition as its
            // owner.
            set { if (!object.Equals(_splitShape, value)) { NotifyBeforeChange(nameof(SplitShape), _splitShape); if (_splitShape != null) _splitShape.SetOwner(null); _splitShape = value; if (_splitShape != null) _splitShape.SetOwner(this); RaisePropertyChanged(nameof(SplitShape)); NotifyAfterChange(nameof(SplitShape), _splitShape); } }
        }

        // Output Start
        public string FileNameOutput
        {
            get { return _fileNameOutput; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                this.SetAndNotifyChanging(ref _fileNameOutput, value, nameof(FileNameOutput), NotifyBeforeChange, NotifyAfterChange);
            }
        }

        public DelimitersRuleOutput DelimetersOutput
        {
            get { return _delimitersOutput; }
        }

        /// <summary>
        /// XmlSerializer skips the output column list, so it is not written out with the file names
        /// and flags.
        /// </summary>
        [XmlIgnore]
        public ColumnRefCollection ColumnsOutput
        {
            get { return _columnsOutput; }
        }

        public bool KeyIgnoreWhiteSpace
        {
            get { return _keyIgnoreWhiteSpace; }
            set { this.SetAndNotifyChanging(ref _keyIgnoreWhiteSpace, value, nameof(KeyIgnoreWhiteSpace), NotifyBeforeChange, NotifyAfterChange); }
        }

        public bool KeyIgnorePunctuation
        {
            get { return _keyIgnorePunctuation; }
            set { this.SetAndNotifyChanging(ref _keyIgnorePunctuation, value, nameof(KeyIgnorePunctuation), NotifyBeforeChange, NotifyAfterChange); }
        }

        public bool KeyIgnoreDiacritics
        {
            get { return _keyIgnoreDiacritics; }
            set { this.SetAndNotifyChanging(ref _keyIgnoreDiacritics, value, nameof(KeyIgnoreDiacritics), NotifyBeforeChange, NotifyAfterChange); }
        }

        public override bool CanExecute()
        {
            if (_columnsOutput.Count <= 0) return false;
            if (_splitShape == null) return false;
            // The shape must pass its own CanExecute as well as being set.
            if (!_splitShape.CanExecute()) return false;

            // Source "in.csv" and output "IN.CSV" collapse to one entry under the current-culture
            // ignore-case comparison, so the count is 1 and the check fails. An empty, unset name
            // also fails.
            HashSet<string> fileNames = new HashSet<string>(new[] { this._fileNameSource, this._fileNameOutput }, StringComparer.CurrentCultureIgnoreCase);
            if (fileNames.Count != 2 || fileNames.Contains(string.Empty)) return false;
            // Only the source must exist on disk; the output file may be absent.
            if (!File.Exists(_fileNameSource)) return false;

            return true;
        }

        public override object Clone()
        {
            return new OperationDefinition_SplitRow(this);
        }

        public override OperationExecutor_Base CreateOperation(OperationContext operationContext)
        {
            return new OperationExecutor_SplitRow(operationContext, this);
        }
    }
}
