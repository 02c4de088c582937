/*
 * Removes rows that repeat an earlier row of the current view. ExecuteAsync scans every row under
 * progress and collects the duplicates into a list field. Execute then removes them from a
 * ViewManual and reports the count, so it relies on the list that ExecuteAsync filled. Rows are
 * compared through a RowAccessor built from MatchCase, IgnoreSymbols and the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Remove duplicate view rows
	/// </summary>
	public class CmdActionRowRemoveDuplicateView : CmdActionAsyncBase
	{
		public CmdActionRowRemoveDuplicateView()
		{
			MatchCase = false;
			IgnoreSymbols = false;
		}

		public bool MatchCase { get; set; }

		public bool IgnoreSymbols { get; set; }

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if (!ActionHelper.CanEditView(context)) return false;

			var table = context.Presenter.DocumentView.DataView as ViewManual;
			if (table == null) return false;

			if ((table.Columns.Count > 0) && (table.Rows.Count > 0)) return true;

			return false;
		}

		/// <summary>
		/// The field is shared between the scan in ExecuteAsync and the removal in Execute.
		/// </summary>
		private readonly List<Row> _listRowsDelete = new List<Row>();
		/// <summary>
		/// The culture is captured when the command is constructed, not when it runs.
		/// </summary>
		private readonly CultureInfo _ciCalcRegion = CultureInfo.CurrentCulture;

		public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
		{
			if (!ActionHelper.CheckContextViewAsync(context)) return;

			View dataview = context.Presenter.DocumentView.DataView;
			int iter, iterNext;

			var accessor = new RowAccessor(dataview.Columns.ToArray(), MatchCase, IgnoreSymbols, _ciCalcRegion);

			// Holds one key for the first occurrence of each distinct row; for rows A, B, A2 where
			// A2 compares equal to A, A stays and A2 goes to the delete list.
			HashSet<RowCompRef> rowSearch = new HashSet<RowCompRef>();

			iter = 0;
			// The index of the last row; an empty view gives -1, so the loop never runs.
			iterNext = dataview.Rows.Count - 1;
			monitor.Initialise("Remove Duplicate Rows", iterNext - iter + 1);
			monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");
			while ((iter <= iterNext) && monitor.Running)
			{
				RowCompRef key;
				Row rowStored = dataview.Rows[iter];

				key = new RowCompRef(accessor, rowStored);
				if (rowSearch.Contains(key))
				{
					_listRowsDelete.Add(rowStored);
				}
				else
				{
					rowSearch.Add(key);
				}
				iter++;
				monitor.UpdateProgress(iter + 1);
			}
			// A cancelled scan discards its partial results, so Execute removes nothing.
			if (!monitor.Running)
			{
				_listRowsDelete.Clear();
			}
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			// With nothing to remove, only the message is set and the level is left unchanged.
			if (_listRowsDelete.Count == 0)
			{
				ResultMessage = "No rows removed";
				return null;
			}

			var table = context.Presenter.DocumentView.DataView as ViewManual;
			if (table != null)
			{
				// The count below is reported even when the view is not a ViewManual.
				table.RemoveView(_listRowsDelete);
			}

			ResultMessage = string.Format("{0} rows removed", _listRowsDelete.Count);
			ResultLevel = MessageLevel.Success;

			return null;
		}
	}
}
