/*
 * Base model for sub-panels hosted inside an activity panel. It holds the parent panel and reaches
 * the document objects through it. It offers a lazily created panel command with overridable
 * execute and can-execute steps, plus preview-effect and periodic hooks with default results.
 * ApplySharedColumnSelection reads the column IDs that the duplicate-rows panel stores under
 * "COL_SELECTION".
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.Windows.Input;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

/// <summary>
/// The parent reference is cleared on disposal, so every property here returns null afterwards.
/// </summary>
public abstract class BasePanelActivitySubModel : BaseComponentViewModel, IActivitySubPanel
{
    private IActivityPanel _parentPanel;
    public abstract string Title { get; }
    public abstract void OnBackgroundUpdate(bool active);
    public abstract void SaveSettings();


    public BasePanelActivitySubModel(IActivityPanel parentPanel) : base(parentPanel)
    {
        _parentPanel = parentPanel;

        if (EnvironmentHelper.InDesignMode())
        {
            return;
        }
    }

    protected override void DisposeObject()
    {
        if (_parentPanel != null)
        {
            _parentPanel = null;
        }

        EnvironmentHelper.InDesignMode();

        base.DisposeObject();
    }

    public IActivityPanel Parent
    {
        get { return _parentPanel; }
    }

    #region --> Panel Command <--

    private RelayCommand _cmdPanelExecute;

    /// <summary>
    /// Created on first access and then reused, so bindings see one command instance that wraps the
    /// two overridable methods.
    /// </summary>
    public ICommand CommandPanelExecute
    {
        get { return _cmdPanelExecute ?? (_cmdPanelExecute = new RelayCommand(PANEL_ActionExecute, PANEL_CanExecute)); }
    }

    protected virtual void PANEL_ActionExecute(object objParam)
    {

    }

    /// <summary>
    /// Returning false by default means the command stays disabled unless a subclass overrides it.
    /// </summary>
    protected virtual bool PANEL_CanExecute(object objParam)
    {
        return false;
    }

    #endregion



    /// <summary>
    /// DocumentContainer and GridView go through the parent's DocumentPage. DocumentView is taken
    /// directly from the parent panel.
    /// </summary>
    public IPageContainer DocumentContainer
    {
        get
        {
            return _parentPanel?.DocumentPage?.DocumentContainer;
        }
    }

    public IPageData DocumentPage
    {
        get
        {
            return _parentPanel?.DocumentPage;
        }
    }

    public IDataView DocumentView
    {
        get
        {
            return _parentPanel?.DocumentView;
        }
    }

    /// <summary>
    /// This returns the page's ViewCurrent, not the parent's GridView, so it follows whichever view
    /// the page currently shows.
    /// </summary>
    public IDocumentView GridView
    {
        get
        {
            return _parentPanel?.DocumentPage?.ViewCurrent;
        }
    }

    public virtual ICellPresentEffect CreatePreviewEffect()
    {
        return null;
    }

    public virtual bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
    {
        return false;
    }

    public virtual bool PeriodCallback()
    {
        return false;
    }

    /// <summary>
    /// DocumentPage must be non-null here, since the chain has no null checks. If nothing was
    /// stored under the key, null is passed to UpdateSelection.
    /// </summary>
    protected void ApplySharedColumnSelection(ColumnSelectMultiControlModel columnSelectMulti)
    {
        var select = DocumentPage.ViewCurrent.PanelExchange.GetValue<System.Collections.Generic.HashSet<uint>>("COL_SELECTION", null);
        columnSelectMulti.UpdateSelection(select);
    }
}
