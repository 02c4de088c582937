using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class counts the number of characters in a column
	/// </summary>
	public class FillProcessor_CharacterCount : IFillProcessor
	{
		#region Fields
		/// <summary>
		/// The column is stored by ID, not by index, and looked up again in Initialise, so the
		/// column is still found after columns are reordered.
		/// </summary>
		private readonly uint _columnID;
		private Column _columnSource;
		#endregion

		#region Constructor
		public FillProcessor_CharacterCount(uint columnID)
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
			// FindID may not find the column, and ProcessRow then indexes the row with whatever it
			// returned. Initialise must run before ProcessRow.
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
			// No range or null check is made here, unlike in the other processors, so the row
			// index must be valid.
			return viewOperate.Rows[rowIndex][_columnSource].CharacterCount().ToString();
		}

		/// <summary>
		/// Finalise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Finalise(View viewOperate)
		{
			// Drops the column reference so the processor holds nothing from the view between
			// fills.
			_columnSource = null;
		}
		#endregion
	}
}
