/*
 * Extension that reports whether a page can run an activity: it needs a data document, a current
 * view exposing a document view, and an unlocked document.
 */
using DataEdit.Engine.Actions.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
public static class ActivityHelper
{
	/// <summary>
	/// View (document) active.
	/// </summary>
	public static bool CanExecute(this IPageData pageDocument)
	{
		// View required
		if (pageDocument?.DataDocument is not { } dataDocument) return false;
		if (((IDataPresenter)pageDocument.ViewCurrent)?.DocumentView
			is not { } documentView) return false;

		if (pageDocument.DocumentLocked) return false; // Default disable.

		return true;
	}
}
