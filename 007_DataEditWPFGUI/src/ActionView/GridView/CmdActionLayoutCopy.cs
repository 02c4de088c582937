/*
 * Copies the layout of the current document view to the clipboard, where CmdActionLayoutPaste can
 * read it back through ViewLayoutRecordExtensions. CanExecute needs read access and a data view
 * with at least one column.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ActionView.GridView
{
	/// <summary>
	/// Store the current view layout into clipboard
	/// </summary>
	public class CmdActionLayoutCopy : CmdActionBase
	{
		public CmdActionLayoutCopy()
		{
		}

		public static bool CanExecute(ActionContext context, object objParams)
		{
			if(!ActionHelper.CanReadAll(context)) return false;

			View dataview = context.Presenter.DocumentView.DataView;
			// With no data view, or with no columns, there is no layout worth copying.
			if(dataview == null) return false;

			return (dataview.Columns.Count > 0);
		}

		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			if(!CanExecute(context, objParams)) return null;

			View dataview = context.Presenter.DocumentView.DataView;
			IDocumentView dpage = context.Presenter as IDocumentView;
			// If the presenter is not an IDocumentView or has no layout, nothing reaches the
			// clipboard, yet the message below is still set.
			if(dpage != null)
			{
				var layout = dpage.GetLayout();
				if(layout != null)
				{
					layout.ToClipboard();
				}
			}

			ResultMessage = "Layout copied";
			ResultLevel = MessageLevel.Success;

			return null;
		}
	}
}
