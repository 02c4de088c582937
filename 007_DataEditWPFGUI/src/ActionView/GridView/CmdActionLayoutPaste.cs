/*
 * Applies a layout read from the clipboard to the current view, or to every view on the document
 * page, and reports how many views were updated. CanExecute needs read access, a data view with
 * columns, and layout data on the clipboard.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Apply the view layout from clipboard onto current view
	/// </summary>
	public class CmdActionLayoutPaste : CmdActionBase
	{
		public CmdActionLayoutPaste()
		{
			StructureChange = true;
		}

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if(!ActionHelper.CanReadAll(context)) return false;

			View dataview = context.Presenter.DocumentView.DataView;
			if(dataview == null) return false;

			return (dataview.Columns.Count > 0) && (ViewLayoutRecordExtensions.HaveClipboardData());
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if(!CanExecute(context, objParams)) return null;

			// True applies the layout to all views of the page; false applies it to the
			// presenter's view only.
			bool all = objParams.GetParameter(false);

			View dataview = context.Presenter.DocumentView.DataView;
			IDocumentView dpage = context.Presenter as IDocumentView;
			int count = 0;
			if(dpage != null)
			{
				// The clipboard is read once, and the same layout object is applied to each view.
				var layout = ViewLayoutRecordExtensions.FromClipboard();
				if(layout != null)
				{
					if(all)
					{ 
						// Each view is counted, so a page with three views reports "3 View
						// Layout(s) Updated".
						foreach(IDocumentView page in dpage.DocumentPage.Views)
						{
							page.ApplyLayout(layout);
							count++;
						}
					}
					else
					{
						dpage.ApplyLayout(layout);
						count++;
					}
				}
			}

			// The count stays 0 when the presenter is not an IDocumentView or the clipboard yields
			// no layout, and the level is still Success.
			ResultMessage = string.Format("{0} View Layout(s) Updated", count);
			ResultLevel = MessageLevel.Success;

			return null;
		}
	}
}
