using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class to derive a number by adding a step to the preceeding one
	/// </summary>
	public class FillProcessor_NumberStep : IFillProcessor
	{
		#region Fields
		private readonly int _intStart;
		private readonly int _intStep;
		private readonly bool _bAscending;
		private int _startRow;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="intStart">Start number</param>
		/// <param name="intStep">Number to add for each cell</param>
		/// <param name="bAscending">Descending / Ascending order</param>
		public FillProcessor_NumberStep(int intStart, int intStep, bool bAscending)
		{
			_intStart = intStart;
			_intStep = intStep;
			_bAscending = bAscending;
		}

		#region Properties
		/// <summary>
		/// Get the strt number
		/// </summary>
		public int Start => _intStart;

		/// <summary>
		/// Get the step number
		/// </summary>
		public int Step => _intStep;

		/// <summary>
		/// Get the order
		/// </summary>
		public bool Ascending => _bAscending;
		#endregion

		#region IFillProcessor Implementation
		/// <summary>
		/// Initialise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Initialise(View viewOperate, int intStartRow, int intEndRow)
		{
			// The anchor row gets the start value. Ascending fills anchor at the first row and
			// descending fills at the last row.
			if (_bAscending == true)
				_startRow = intStartRow;
			else
				_startRow = intEndRow;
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
			int intValue;

			if (_bAscending == true)
				intValue = _intStart + ((rowIndex - _startRow) * _intStep);
			else
				intValue = _intStart + ((_startRow - rowIndex) * _intStep);

			// The value is calculated with unchecked int arithmetic, so a very large step or row
			// span wraps around instead of throwing.
			return intValue.ToString();
		}

		/// <summary>
		/// Finalise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Finalise(View viewOperate)
		{
		}
		#endregion
	}
}
