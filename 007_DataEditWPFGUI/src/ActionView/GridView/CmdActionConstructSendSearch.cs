/*
 * Runs the search panel's current settings against the presenter's data view and loads the matches
 * into a construct view. CanExecute needs read access, a presenter that is an IDocumentView, and a
 * search panel among its activity panels. Execute reuses the construct view passed as a parameter
 * or creates a new one, switches the page to it, and then starts the load.
 */
using System;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Create Table Filtered From Sourcetable
	/// </summary>
	public class CmdActionConstructSendSearch : CmdActionBase
	{
		public CmdActionConstructSendSearch()
		{
			ActivateArea = ActivationArea.Grid;
		}

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if (!ActionHelper.CanReadAll(context)) return false;
			if (!(context.Presenter is IDocumentView vpage)) return false;
			if (vpage.ActivityPanels?.FindInstance<IActivityPanelSearch>() == null) return false;
			return true;
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			// Repeats the checks so that a direct call with an unsuitable context returns without
			// doing anything.
			if(!CanExecute(context, objParams)) return null;

			var vpage = context.Presenter as IDocumentView;
			// An optional target view; null means a new construct view is created below.
			ViewConstructModel vConstruct = objParams.GetParameter((ViewConstructModel)null);

			IActivityPanelSearch panel;
			if(vpage != null)
				panel = vpage.ActivityPanels?.FindInstance<IActivityPanelSearch>();
			else
				panel = null;

			if(panel != null)
			{
				int iPosView;

				if(vConstruct == null)
				{
					// ShowDataView returns the index of the new view, and that index selects it
					// from Views; the new view is then named after the presenter, for example
					// "Orders - Search Result".
					iPosView = vpage.DocumentPage.ShowDataView(DataViewType.Construct, null);
					vConstruct = vpage.DocumentPage.Views[iPosView] as ViewConstructModel;
					
					vConstruct.DocumentView.ManualName = context.Presenter.Title + " - Search Result";
				}
				else
				{
					// A view passed in is found by its position in the page's view list.
					iPosView = vpage.DocumentPage.Views.IndexOf(vConstruct);
				}

				// The source panel's state is saved before the construct view shows its own search
				// panel.
				panel.SaveState();

				vConstruct.ShowActivityPanel(ActivityPanelType.Search);
				// The page switches to the target view before the load starts.
				vpage.DocumentPage.ViewIndex = iPosView;

				// The rows come from the presenter's current data view, not from the construct
				// view, and are filtered by the source panel's cell processor within its search
				// bounds.
				vConstruct.StartLoad_Search(context.Presenter.DocumentView.DataView, panel.CreateCellProcessor(), panel.GetSearchBounds());
			}
			return null;
		}
	}
}
