/*
 * Removes the rows covered by the current selection from the presenter's ViewManual. CanExecute
 * needs view-edit rights, a manual view and a non-empty selection.
 */
using System.Collections.Generic;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Removes the data selection from a edit view
	/// </summary>
	public class CmdActionRowRemoveView : CmdActionBase
	{
		public CmdActionRowRemoveView()
		{
			StructureChange = true;
		}

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if(!ActionHelper.CanEditView(context)) return false;

			if(!(context.Presenter.DocumentView.DataView is ViewManual)) return false;

			if(context.Presenter.Selection.IsEmpty()) return false;

			return true;
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if(!CanExecute(context, objParams)) return null;

			ViewManual table;
			table = context.Presenter.DocumentView.DataView as ViewManual;
			// The selection bounds decide which rows are removed, even when only some cells of a
			// row are selected.
			CellSelection selection = context.Presenter.Selection;

			if(table != null)
			{
				// The source iterates the manual view itself within the selection bounds.
				var source = new CellIteratorSource(table, selection.Bounds);
				// The selected rows are collected in full before RemoveView runs, so enumeration
				// finishes before the view changes.
				var listRows = new List<Row>(source.Rows());
				table.RemoveView(listRows);
			}
			return null;
		}
	}
}
