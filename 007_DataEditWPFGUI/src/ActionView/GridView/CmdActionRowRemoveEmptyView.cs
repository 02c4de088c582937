/*
 * Removes rows whose cells are all empty according to a RowAccessor. ExecuteAsync scans the
 * current view under progress and collects matching rows into a list field. Execute then removes
 * them from a ViewManual and reports the count, so it depends on that earlier scan. A cancelled
 * scan clears the list, and nothing is removed.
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
	/// Remove any empty view rows (where all cells are empty)
	/// </summary>
	public class CmdActionRowRemoveEmptyView : CmdActionAsyncBase
	{
		public CmdActionRowRemoveEmptyView()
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
		/// The field is shared between ExecuteAsync, which fills it, and Execute, which removes its
		/// rows.
		/// </summary>
		private readonly List<Row> _listRowsDelete = new List<Row>();
		/// <summary>
		/// The culture is captured when the command is constructed.
		/// </summary>
		private readonly CultureInfo _ciCalcRegion = CultureInfo.CurrentCulture;

		public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
		{
			if (!ActionHelper.CheckContextViewAsync(context)) return;

			View dataview = context.Presenter.DocumentView.DataView;
			int iter, iterNext;

			// The accessor covers all columns of the view, so a row counts as empty only as far as
			// all of those columns decide.
			var accessor = new RowAccessor(dataview.Columns.ToArray(), MatchCase, IgnoreSymbols, _ciCalcRegion);

			iter = 0;
			// For an empty view this is -1, so the loop body never runs and the progress size is
			// 0.
			iterNext = dataview.Rows.Count - 1;
			monitor.Initialise("Remove Empty Rows", iterNext - iter + 1);
			monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");
			while ((iter <= iterNext) && monitor.Running)
			{
				Row targetContent = dataview.Rows[iter];

				// The emptiness test belongs to the accessor and uses the options given at
				// construction.
				if (accessor.IsRowEmpty(targetContent))
				{
					_listRowsDelete.Add(targetContent);
				}
				iter++;
				monitor.UpdateProgress(iter + 1);
			}
			if (!monitor.Running)
			{
				// Partial results from a cancelled scan are dropped, so Execute then reports "No
				// rows removed".
				_listRowsDelete.Clear();
			}
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if (_listRowsDelete.Count == 0)
			{
				ResultMessage = "No rows removed";
				return null;
			}

			var table = context.Presenter.DocumentView.DataView as ViewManual;
			if (table != null)
			{
				// The rows are removed only from a ViewManual; other views are left untouched.
				table.RemoveView(_listRowsDelete);
			}

			ResultMessage = string.Format("{0} rows removed", _listRowsDelete.Count);
			ResultLevel = MessageLevel.Success;

			return null;
		}
	}
}
