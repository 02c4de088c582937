/*
 * Builds a filter from the selected cells and shows it in a filter view. Without a target view, it
 * reuses any existing view whose filter already matches, or else opens a new filter view. With a
 * target view, it merges the selection into that view's filter and refreshes it. CanExecute needs
 * read access and a selection that is neither empty nor made of whole rows or whole columns.
 */
using System;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Make filters from the selected cells
	/// </summary>
	public class CmdActionFilterMake : CmdActionBase
	{
		public CmdActionFilterMake()
		{
		}

		/// <summary>
		/// Passed to both the make and update helpers to choose how the selected values form the
		/// filter.
		/// </summary>
		public bool Inclusive { get; set; }

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if (!ActionHelper.CanReadAll(context)) return false;

			if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns() || context.Presenter.Selection.IsRows()) return false;

			return true;
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if (!CanExecute(context, objParams)) return null;

			ViewFilterModel viewFilter = objParams.GetParameter((ViewFilterModel)null);

			Filter_Root filter;
			var dataview = context.Presenter.DocumentView.DataView;
			var selection = context.Presenter.Selection;
			// Iterates the selected cells of the presenter's data view within the selection
			// bounds.
			var source = new CellIteratorSource(dataview, selection.Bounds);

			var page = context.Presenter as IDocumentView;
			int newPos;
			bool updateExisting = false;
			if(viewFilter == null)
			{
				filter = FilterViewHelper.MakeFilterFromSelection(source, Inclusive);

				// Looks for a view whose filter already matches the new one, so that a repeated
				// request shows that view instead of adding a copy.
				newPos = page.DocumentPage.Views.IndexOf(
					delegate(IDocumentView view) {
						if(!ViewHelper.IsFilterMatch(view, null, filter)) return false;

						return true;
					});
				// -1 means no match, so ShowFilterView creates a view and returns its index.
				if(newPos == -1)
				{
					newPos = page.DocumentPage.ShowFilterView(null, filter);

					viewFilter = page.DocumentPage.Views[newPos] as ViewFilterModel;
				}
				else
				{
					// A matching view is only switched to, and nothing is refreshed on this path.
					filter = null;
				}
			}
			else
			{
				newPos = page.DocumentPage.Views.IndexOf(viewFilter);
				viewFilter = page.DocumentPage.Views[newPos] as ViewFilterModel;
				// The selection is merged into the passed view's existing filter.
				filter = FilterViewHelper.UpdateFilterFromSelection(source, viewFilter.Filter, Inclusive);
				updateExisting = true;
			}

			// Every path ends on the chosen view.
			page.DocumentPage.ViewIndex = newPos;

			// Only the update path refreshes, and only when the update helper returned a filter.
			if(updateExisting && filter != null)
			{
				viewFilter.RefreshFilter();
			}

			return null;
		}
	}
}
