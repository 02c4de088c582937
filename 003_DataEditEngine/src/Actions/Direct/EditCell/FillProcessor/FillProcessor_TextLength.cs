using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class counts the number of characters in a column
	/// </summary>
	public class FillProcessor_TextLength : IFillProcessor
	{
		#region Fields
		private readonly uint _columnID;
		/// <summary>
		/// An unknown column, an out-of-range row and empty text all give "0", never null, so every
		/// target cell gets a number.
		/// </summary>
		private const string TEXT_ZERO = "0";
		private Column _columnSource;
		#endregion

		#region Constructor
		public FillProcessor_TextLength(uint columnID)
		{
			_columnID = columnID;
		}
		#endregion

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
				return TEXT_ZERO;
			if (viewOperate.Rows.IsIndexInRange(rowIndex) == false)
				return TEXT_ZERO;

			// Get text and length
			string content = viewOperate.Rows[rowIndex][_columnSource];
			if (string.IsNullOrEmpty(content))
				return TEXT_ZERO;
			// Length counts UTF-16 code units, so a character outside the BMP counts as 2.
			return content.Length.ToString();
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
