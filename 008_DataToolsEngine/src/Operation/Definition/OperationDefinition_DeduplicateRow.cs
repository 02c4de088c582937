using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Definition
{
	/// <summary>
	///  Removes duplicate rows from a text file
	/// </summary>
	/// <remarks>
	///  Input:
	///    1. Text file with set schema
	///    2. Destination path and target schema (if different)
	///    3. Set of columns to use as identity for duplication
	///  Output:
	///    * File emitted for output same as input but without duplicate rows
	/// </remarks>

	public class OperationDefinition_DeduplicateRow
			: OperationDefinition_Base
	{
		// Files
		private string _fileNameSource = string.Empty;
		/// <summary>
		/// Both delimiter rules and both column sets are created once and are never replaced, so
		/// callers may keep references to them.
		/// </summary>
		private readonly Shared.DelimitersRuleSource _delimitersSourceSource;

		private string _fileNameOutput = string.Empty;
		private readonly Shared.DelimitersRuleOutput _delimitersOutput;

		private readonly ColumnRefCollection _columnsKey;
		private readonly ColumnRefCollection _columnsOutput;
		// Key settings
		private bool _keyIgnoreCase = true;
		private bool _keyIgnoreWhiteSpace = true;
		private bool _keyIgnorePunctuation;
		private bool _keyIgnoreDiacritics;

		//
		// INITIALIZATION CODE
		//

		public OperationDefinition_DeduplicateRow()
		{
			_delimitersSourceSource = new Shared.DelimitersRuleSource(this);
			_delimitersOutput = new Shared.DelimitersRuleOutput(this);
			_columnsKey = new ColumnRefCollection(this);
			_columnsOutput = new ColumnRefCollection(this);
		}

		private OperationDefinition_DeduplicateRow(
				OperationDefinition_DeduplicateRow ruleCopy)
				: base(ruleCopy)
		{
			// File
			_fileNameSource = ruleCopy._fileNameSource;
			// The copy constructor rebuilds the child objects with this instance as owner, so a
			// clone does not share them with the original.
			_delimitersSourceSource =
					new Shared.DelimitersRuleSource(this,
					ruleCopy._delimitersSourceSource);
			_fileNameOutput = ruleCopy._fileNameOutput;
			_delimitersOutput =
					new Shared.DelimitersRuleOutput(this,
							ruleCopy._delimitersOutput);
			// Columns
			_columnsKey = new ColumnRefCollection(this, ruleCopy._columnsKey);
			_columnsOutput = new ColumnRefCollection(this, ruleCopy._columnsOutput);
			// Key logic
			_keyIgnoreCase = ruleCopy._keyIgnoreCase;
			_keyIgnoreWhiteSpace = ruleCopy._keyIgnoreWhiteSpace;
			_keyIgnorePunctuation = ruleCopy._keyIgnorePunctuation;
			_keyIgnoreDiacritics = ruleCopy._keyIgnoreDiacritics;
		}
		#region Definition properties

		[XmlIgnore]
		public override string TypeName
		{
			get { return "Remove Duplicate Rows"; }
		}

		public string FileNameSource
		{
			get { return _fileNameSource; }
			set
			{
				// Null is stored as empty, so path checks never see null.
				value = string.IsNullOrEmpty(value) ? string.Empty : value;
				if (SetAndNotifyChanging(ref _fileNameSource, value, "FileNameSource",
						NotifyBeforeChange, NotifyAfterChange))
				{
					// Reset all columns
					_columnsKey.Clear();
					_columnsOutput.Clear();
				}
			}
		}

		public Shared.DelimitersRuleSource DelimitersSourceSource
		{
			get { return _delimitersSourceSource; }
		}

		public string FileNameOutput
		{
			get { return _fileNameOutput; }
			set
			{
				value = string.IsNullOrEmpty(value) ? string.Empty : value;
				SetAndNotifyChanging(ref _fileNameOutput, value, "FileNameOutput",
						NotifyBeforeChange, NotifyAfterChange);
			}
		}

		public Shared.DelimitersRuleOutput DelimetersOutput
		{
			get { return _delimitersOutput; }
		}

		/// <summary>
		/// Not serialized as properties; they must be saved or rebuilt in some other way.
		/// </summary>
		[XmlIgnore]
		public ColumnRefCollection ColumnsKey
		{
			get { return _columnsKey; }
		}

		[XmlIgnore]
		public ColumnRefCollection ColumnsOutput
		{
			get { return _columnsOutput; }
		}

		public bool KeyIgnoreCase
		{
			get { return _keyIgnoreCase; }
			set
			{
				SetAndNotifyChanging(ref _keyIgnoreCase, value, "KeyIgnoreCase",
						NotifyBeforeChange, NotifyAfterChange);
			}
		}

		public bool KeyIgnoreWhiteSpace
		{
			get { return _keyIgnoreWhiteSpace; }
			set
			{
				SetAndNotifyChanging(ref _keyIgnoreWhiteSpace, value, "KeyIgnoreWhiteSpace",
						NotifyBeforeChange, NotifyAfterChange);
			}
		}

		public bool KeyIgnorePunctuation
		{
			get { return _keyIgnorePunctuation; }
			set
			{
				SetAndNotifyChanging(ref _keyIgnorePunctuation, value, "KeyIgnorePunctuation",
						NotifyBeforeChange, NotifyAfterChange);
			}
		}

		public bool KeyIgnoreDiacritics
		{
			get { return _keyIgnoreDiacritics; }
			set
			{
				SetAndNotifyChanging(ref _keyIgnoreDiacritics,
						value,
						"KeyIgnoreDiacritics",
						NotifyBeforeChange,
						NotifyAfterChange);
			}
		}
		#endregion

		/// <summary>
		///  Checks the current definition state and tells whether executor should run.
		/// </summary>
		/// <returns>TRUE if the rule is ready to run</returns>
		public override bool CanExecute()
		{
			// At least one key column and one output column are needed.
			if (_columnsKey.Count == 0 || _columnsOutput.Count == 0)
			{ return false; }
			// Source and output file paths need to be different
			HashSet<string> setPath = new HashSet<string>(new string[]
			{
				_fileNameSource,
				_fileNameOutput
			}, StringComparer.CurrentCultureIgnoreCase);

			// With a case-insensitive set, a count below 2 means the source and output paths
			// match; an empty path is also rejected.
			if (setPath.Count != 2 || setPath.Contains(string.Empty))
			{ return false; }
			// Source file must be set
			return File.Exists(_fileNameSource);
		}

		/// <summary>
		///  Produces a deep copy of the job rule
		/// </summary>
		/// <returns>JobRule Definition</returns>
		public override object Clone()
		{
			// A deep copy through the private copy constructor; the delimiters and columns get new
			// owners.
			return new OperationDefinition_DeduplicateRow(this);
		}

		/// <summary>
		///  Provides an executor
		/// </summary>
		public override OperationExecutor_Base CreateOperation(OperationContext operationContext)
		{
			return new OperationExecutor_DeduplicateRow(operationContext, this);
		}
	}
}
