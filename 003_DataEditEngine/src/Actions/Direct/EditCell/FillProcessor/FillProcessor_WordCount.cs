using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class counts the number of words in a column
	/// </summary>
	public class FillProcessor_WordCount : IFillProcessor
	{
		#region Fields
		private readonly uint _columnID;
		private Column _columnSource;
		#endregion

		#region Constructor
		public FillProcessor_WordCount(uint columnID)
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
				return string.Empty;
			if (viewOperate.Rows.IsIndexInRange(rowIndex) == false)
				return string.Empty;

			// WordCount is called directly on the cell text, so a null cell goes straight into the
			// extension.
			return viewOperate.Rows[rowIndex][_columnSource].WordCount().ToString();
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
