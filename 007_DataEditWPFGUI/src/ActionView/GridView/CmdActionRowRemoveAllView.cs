/*
 * Clears every row from the presenter's manual view through ResetView. It is enabled only with
 * view-edit rights and a ViewManual that has at least one row.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Remove all view rows
	/// </summary>
	public class CmdActionRowRemoveAllView : CmdActionBase
	{
		public static bool CanExecute(ActionContext context, object objParams)
		{
			if (!ActionHelper.CanEditView(context)) return false;

			// Any data view other than a ViewManual disables the action.
			var table = context.Presenter.DocumentView.DataView as ViewManual;
			if (table == null) return false;

			if (table.Rows.Count > 0) return true;

			return false;
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if (!CanExecute(context, objParams)) return null;

			ViewManual table;
			table = context.Presenter.DocumentView.DataView as ViewManual;
			// The cast is repeated here because Execute can be reached without CanExecute having
			// passed.
			if (table != null)
			{
				table.ResetView();
			}
			return null;
		}

		public CmdActionRowRemoveAllView()
		{
		}
	}
}
