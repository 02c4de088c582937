/*
 * Holds the settings for merging two CSV files side by side on key columns. These settings are a
 * left and a right source file with their delimiter rules, an output file with its rule, the
 * column list for each side, the pairings of left and right key columns, and four key comparison
 * flags. Setting either source file name clears that side's columns and every pairing, so nothing
 * from the previous file is kept. CanExecute checks these settings before CreateOperation hands
 * this object to OperationExecutor_MergeColumn. Clone copies everything into a new instance whose
 * rule objects and collections have the copy as parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core;

namespace DataTools.Engine.Operation.Definition
{
    public class OperationDefinition_MergeColumn : OperationDefinition_Base
    {
        private readonly DelimitersRuleSource _delimitersSourceLeft;
        private readonly DelimitersRuleSource _delimitersSourceRight;
        private readonly DelimitersRuleOutput _delimitersOutput;
        private readonly ColumnMapCollection _columnMap;
        private readonly ColumnRefCollection _columnsLeft;
        private readonly ColumnRefCollection _columnsRight;
        /// <summary>
        /// Key comparison ignores case and whitespace by default, while punctuation and diacritics
        /// are compared unless their flags are set.
        /// </summary>
        private bool _keyIgnoreCase = true;
        private bool _keyIgnorePunctuation;
        private bool _keyIgnoreWhiteSpace = true;
        private bool _keyIgnoreDiacritics;
        /// <summary>
        /// File names are never null, because each setter turns null into an empty string, which
        /// CanExecute treats as unset.
        /// </summary>
        private string _fileNameLeft = string.Empty;
        private string _fileNameRight = string.Empty;
        private string _fileNameOutput = string.Empty;

        public OperationDefinition_MergeColumn()
        {
            // Each rule object and collection is created with this instance as its parent element.
            _delimitersSourceLeft = new DelimitersRuleSource(this);
            _delimitersSourceRight = new DelimitersRuleSource(this);
            _delimitersOutput = new DelimitersRuleOutput(this);
            _columnMap = new ColumnMapCollection(this);
            _columnsLeft = new ColumnRefCollection(this);
            _columnsRight = new ColumnRefCollection(this);
        }

        private OperationDefinition_MergeColumn(OperationDefinition_MergeColumn ruleCopy) : base(ruleCopy)
        {
            _fileNameLeft = ruleCopy._fileNameLeft;
            // Delimiter rules are rebuilt from the source's rules with this copy as parent, so the
            // copy does not hold the source's rule objects.
            _delimitersSourceLeft = new DelimitersRuleSource(this, ruleCopy._delimitersSourceLeft);
            _fileNameRight = ruleCopy._fileNameRight;
            _delimitersSourceRight = new DelimitersRuleSource(this, ruleCopy._delimitersSourceRight);
            _fileNameOutput = ruleCopy._fileNameOutput;
            _delimitersOutput = new DelimitersRuleOutput(this, ruleCopy._delimitersOutput);
            // The key pairings are copied in order, each as a new pairing owned by this copy.
            _columnMap = new ColumnMapCollection(this, ruleCopy._columnMap);
            // The column lists are rebuilt the same way, with this copy as their parent.
            _columnsLeft = new ColumnRefCollection(this, ruleCopy._columnsLeft);
            _columnsRight = new ColumnRefCollection(this, ruleCopy._columnsRight);
            _keyIgnoreCase = ruleCopy._keyIgnoreCase;
            _keyIgnoreWhiteSpace = ruleCopy._keyIgnoreWhiteSpace;
            _keyIgnorePunctuation = ruleCopy._keyIgnorePunctuation;
            _keyIgnoreDiacritics = ruleCopy._keyIgnoreDiacritics;
        }

        // Abstract Base Definition
        [System.Xml.Serialization.XmlIgnore]
        public override string TypeName { get { return "Merge CSV Files Horizontally"; } }

        // Menu Definition
        public string FileNameLeft
        {
            get { return _fileNameLeft; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                // The lists are cleared only when SetAndNotifyChanging returns true. The pairings
                // must go along with the left columns, since each pairing refers to a left column.
                if (this.SetAndNotifyChanging(ref _fileNameLeft, value, nameof(FileNameLeft), NotifyBeforeChange, NotifyAfterChange))
                {
                    _columnMap.Clear();
                    _columnsLeft.Clear();
                }
            }
        }

        public DelimitersRuleSource DelimitersSourceLeft
        {
            get { return _delimitersSourceLeft; }
        }

        public string FileNameRight
        {
            get { return _fileNameRight; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value;
                // Same rule as FileNameLeft, but here the right columns are cleared and the left
                // columns are kept.
                if (this.SetAndNotifyChanging(ref _fileNameRight, value, nameof(FileNameRight), NotifyBeforeChange, NotifyAfterChange))
                {
                    _columnMap.Clear();
                    _columnsRight.Clear();
                }
            }
        }
        public DelimitersRuleSource DelimitersSourceRight
        {
            get { return _delimitersSourceRight; }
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
        /// XmlSerializer skips the column lists and the pairings, so they are not written out with
        /// the file names and flags.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ColumnRefCollection ColumnsLeft
        {
            get { return _columnsLeft; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ColumnRefCollection ColumnsRight
        {
            get { return _columnsRight; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ColumnMapCollection ColumnMap
        {
            get { return _columnMap; }
        }

        public bool KeyIgnoreCase
        {
            get { return _keyIgnoreCase; }
            set { this.SetAndNotifyChanging(ref _keyIgnoreCase, value, nameof(KeyIgnoreCase), NotifyBeforeChange, NotifyAfterChange); }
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
            if (_columnsLeft.Count <= 0) return false;
            if (_columnsRight.Count <= 0) return false;
            // At least one pairing must have both sides set; half-filled pairings are allowed but
            // do not count toward this.
            if (_columnMap.Count(map => map.ColumnLeft != null && map.ColumnRight != null) <= 0) return false;

            // The set compares names ignoring case under the current culture, so duplicates
            // collapse. For example, left "a.csv", right "A.CSV" and output "b.csv" give a count
            // of 2 and the check fails. An unset name is empty, so it fails the Contains test.
            HashSet<string> fileNames = new HashSet<string>(new[] { this._fileNameLeft, this._fileNameRight, this._fileNameOutput }, StringComparer.CurrentCultureIgnoreCase);
            if (fileNames.Count != 3 || fileNames.Contains(string.Empty)) return false;
            // Only the two sources must exist on disk; the output file may be absent.
            if (!File.Exists(_fileNameLeft)) return false;
            if (!File.Exists(_fileNameRight)) return false;

            return true;
        }

        public override object Clone()
        {
            return new OperationDefinition_MergeColumn(this);
        }

        public override OperationExecutor_Base CreateOperation(OperationContext operationContext)
        {
            return new OperationExecutor_MergeColumn(operationContext, this);
        }
    }
}
