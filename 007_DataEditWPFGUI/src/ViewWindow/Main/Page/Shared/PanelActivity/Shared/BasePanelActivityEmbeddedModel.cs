/*
 * Base class for view models embedded in an activity panel. It keeps a reference to the parent
 * panel and exposes that panel's page, data view and current grid view through it. All of these
 * read as null after disposal or when the parent lacks them. Subclasses must handle background
 * updates and may override UpdatePreviewEffect, which by default reports that nothing was updated.
 */
using System;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

public abstract class BasePanelActivityEmbeddedModel : BaseComponentViewModel, IActivityEmbeddedPanel, IDisposable
{
	private IActivityPanel? _parentPanel;

	public IActivityPanel? Parent => _parentPanel;

	public IPageData? DocumentPage => _parentPanel?.DocumentPage;

	public IDataView? DocumentView => _parentPanel?.DocumentView;

	/// <summary>
	/// Reads through the page's ViewCurrent rather than through the parent's DocumentView, so it
	/// can differ from DocumentView.
	/// </summary>
	public IDocumentView? GridView => _parentPanel?.DocumentPage?.ViewCurrent;

	public BasePanelActivityEmbeddedModel(IActivityPanel parentPanel)
		: base(parentPanel)
	{
		_parentPanel = parentPanel;
		EnvironmentHelper.InDesignMode();
	}

	protected override void DisposeObject()
	{
		if (_parentPanel != null)
		{
			// After disposal, Parent and every property derived from it return null instead of
			// keeping the panel alive.
			_parentPanel = null;
		}
		EnvironmentHelper.InDesignMode();
		base.DisposeObject();
	}

	public abstract void OnBackgroundUpdate(bool active);

	public virtual bool UpdatePreviewEffect(ICellPresentEffect? cellPresentEffect)
	{
		return false;
	}
}
