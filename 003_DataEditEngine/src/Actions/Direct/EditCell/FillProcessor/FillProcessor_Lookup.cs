using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class to lookup a value in a dictionary
	/// </summary>
	public class FillProcessor_Lookup : IFillProcessor
	{
		#region Fields
		/// <summary>
		/// The column is found by ID in Initialise; if it is null, every row yields null.
		/// </summary>
		private Column _columnSource;
		private readonly uint _columnID;
		private readonly Dictionary<string, string> _lookupTable;
		private readonly string _notFound;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="lookupTable">Look up table</param>
		public FillProcessor_Lookup(uint columnID, Dictionary<string, string> lookupTable, string notFound)
		{
			_columnID = columnID;
			_lookupTable = lookupTable;
			_notFound = notFound;
		}

		#region IFillProcessor Implementation
		/// <summary>
		/// Get the name of the source column used by this processor, or null if unknown/dynamic
		/// </summary>
		public string SourceColumnName => _columnSource?.Name;

		/// <summary>
		/// Initialise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Initialise(View viewOperate, int intStartRow, int intEndRow)
		{
			_columnSource = viewOperate.Columns.FindID(_columnID);
		}

		/// <summary>
		/// Process a row
		/// </summary>
		/// <param name="viewOperate">View</param>
		/// <param name="columnIndex">Column</param>
		/// <param name="rowIndex">Row to process</param>
		/// <returns>The text produced at the given row or null for no text</returns>
		public string ProcessRow(View viewOperate, int columnIndex, int rowIndex)
		{
			if (_columnSource == null)
				return null;
			if (viewOperate.Rows.IsIndexInRange(rowIndex) == false)
				return null;

			// Get item to find
			string lookup = viewOperate.Rows[rowIndex][_columnSource];
			// Empty or null keys are never looked up and give no text, even when fallback text is
			// set.
			if (String.IsNullOrEmpty(lookup) == true)
				return null;

			// Keys are compared using the dictionary's own comparer as passed in, so case
			// sensitivity is decided by the caller.
			if (_lookupTable.TryGetValue(lookup, out string result))
				return result;

			// A null fallback leaves unmatched rows with no text, while an empty string still
			// writes an empty value.
			if (_notFound != null)
				return _notFound;

			// No match and no fallback text
			return null;
		}

		/// <summary>
		/// Finalise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Finalise(View viewOperate)
		{
			_columnSource = null;
		}
		#endregion
	}
}
