/*
 * Appends the rows covered by the current selection to a construct view, creating the view when
 * none is passed as a parameter. The page switches to that view only when ShowView is set. Columns
 * are then auto-sized and the number of rows added is reported.
 */
using System;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Adds the data selection into a construction view
	/// </summary>
	public class CmdActionRowAddConstruct : CmdActionBase
	{
		public CmdActionRowAddConstruct()
		{
			StructureChange = true;
			// By default the target view is filled without being shown.
			ShowView = false;
		}

		public bool ShowView { get; set; }

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if(!ActionHelper.CanReadAll(context)) return false;

			if(context.Presenter.Selection.IsEmpty()) return false;

			return true;
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if(!CanExecute(context, objParams)) return null;

			// An optional target; null creates a new construct view.
			ViewConstructModel vConstruct = objParams.GetParameter((ViewConstructModel)null);
			var dataSource = context.Presenter.DocumentView.DataView;
			var selection = context.Presenter.Selection;
			// Reads the selected cells of the presenter's data view within the selection bounds.
			var source = new CellIteratorSource(dataSource, selection.Bounds);

			var page = context.Presenter as IDocumentView;

			int iPosView;
			if(vConstruct == null)
			{
				// CreateDataView returns the new view's index, and the page's current view changes
				// only through ShowView below.
				iPosView = page.DocumentPage.CreateDataView(DataViewType.Construct, null);
				vConstruct = page.DocumentPage.Views[iPosView] as ViewConstructModel;
			}
			else
			{
				iPosView = page.DocumentPage.Views.IndexOf(vConstruct);
			}
			if(ShowView) page.DocumentPage.ViewIndex = iPosView;

			// Store data
			if(vConstruct != null)
			{
				// The rows are appended to the construct view's own data view, not to the source.
				var table = vConstruct.DocumentView.DataView;

				// The rows are gathered into a list once, so the append and the reported count use
				// the same rows.
				System.Collections.Generic.List<Row> listRows = new System.Collections.Generic.List<Row>(source.Rows());
				table.AppendSyncView(listRows);

				vConstruct.AutoSizeColumns(false);

				ResultMessage = string.Format("{0} row(s) added to '{1}'", listRows.Count, vConstruct.DocumentView.DisplayName);
				ResultLevel = MessageLevel.Success;
			}
			return null;
		}
	}
}
