/*
 * Bound collection of document views that disposes each view when it is removed or when the list
 * is cleared, and can ask every non-null view to refresh its status.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;

public class DocumentViewModelCollection : BoundCollection<IDocumentView>
{
	internal DocumentViewModelCollection()
	{
	}

	public void UpdateStatus()
	{
		foreach (var document in this)
		{
			document?.UpdateStatus();
		}
	}

	protected override void OnItemAdded(IDocumentView tModelView)
	{
		base.OnItemAdded(tModelView);
	}

	protected override void OnItemRemoving(IDocumentView tModelView)
	{
		// Disposal happens before the base removal step runs.
		tModelView.Dispose();
		base.OnItemRemoving(tModelView);
	}

	protected override void OnListClearing()
	{
		foreach (IDocumentView item in this)
		{
			item?.Dispose();
		}

		base.OnListClearing();
	}
}
