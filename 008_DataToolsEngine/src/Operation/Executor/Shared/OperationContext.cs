/*
 * Per-run state shared with executors and namers: a profile resolver, a working directory and a
 * zero-based row counter.
 */
using System;
using DataApp.Shared.Engine.FormatList;

namespace DataTools.Engine.Operation.Executor.Shared
{
	public class OperationContext
	{
		// Handles the scope of the current operation

		private Func<string, DataProfile> _funcResolveProfile;
		private string _strWorkingDirectory;
		private int _rowIndex;

		public OperationContext()
		{
			_strWorkingDirectory = string.Empty;
		}

		public Func<string, DataProfile> FuncResolveProfile
		{
			get { return _funcResolveProfile; }
			set { _funcResolveProfile = value; }
		}
		public string WorkingDirectory
		{
			get { return _strWorkingDirectory; }
			set { _strWorkingDirectory = value; }
		}

		public int RowIndex
		{
			get { return _rowIndex; }
		}

		/// <summary>
		/// Only internal code advances the counter, which starts at 0. TargetNamer_RowCount divides
		/// it by RowsPerBlock, so RowIndex 250 with 100 rows per block names group "0003".
		/// </summary>
		internal void IncRowIndex()
		{
			_rowIndex++;
		}
	}
}
