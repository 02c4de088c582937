using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Executor.RowSplit
{
	/// <summary>
	///  When the target group is determined by a group number string that
	///  indicates the order of the given target set
	/// </summary>
	public class TargetNamer_RowCount : ITargetNamer
	{
		private int _rowsPerBlock;

		#region Constructor

		public TargetNamer_RowCount()
		{ }
		#endregion

		#region Public properties

		/// <summary>
		///  The maximum number of rows assigned to a particular group
		/// </summary>
		public int RowsPerBlock
		{
			get { return _rowsPerBlock; }
			set { _rowsPerBlock = value; }
		}
		#endregion

		#region Public methods

		/// <summary>
		///  Returns the GroupName of the select row and applies transforms
		///  to its value
		/// </summary>
		public string MakeGroupName(OperationContext operationContext, ITextRow row)
		{
			// Zero rows per block gives an empty name instead of dividing by zero; negative values
			// are not guarded.
			if (_rowsPerBlock == 0)
			{ return string.Empty; }
			// Group numbers start at 1 and are padded to four digits; with 100 rows per block, row
			// index 250 gives "0003".
			return string.Format(
					"{0:" + new string('0', 4) + "}",
					(operationContext.RowIndex / _rowsPerBlock) + 1);
		}
		#endregion
	}
}
