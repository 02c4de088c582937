/*
 * Generic layer between BasePanelActivityModel and the concrete view panels. It binds each panel
 * to one view model type through HostViewModel. Its title comes from the wrapped view, and its
 * close button is turned off.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System.Windows.Threading;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

/// <summary>
/// TViewModel must be a class implementing IDocumentView. That lets GridView be cast to it
/// directly.
/// </summary>
public abstract class PanelActivityViewModel<TViewModel> : BasePanelActivityModel, IActivityPanelView where TViewModel : class, IDocumentView
{

    #region Construction, Disposing
    public PanelActivityViewModel(IDocumentView gridView) : base(gridView)
    {
        if (EnvironmentHelper.InDesignMode())
        {
            return;
        }
    }

    protected override void DisposeObject()
    {
        EnvironmentHelper.InDesignMode();

        base.DisposeObject();
    }
    #endregion

    #region Models
    public override bool ShowClose => false;



    /// <summary>
    /// GridView must not be null, so reading Title after disposal throws.
    /// </summary>
    public override string Title => GridView.Title;

    /// <summary>
    /// Returns null when the wrapped view is not a TViewModel. Subclasses reach it through "?." for
    /// that reason.
    /// </summary>
    public TViewModel HostViewModel => GridView as TViewModel;


    #endregion

    #region General Properties section
    public abstract override ActivityPanelType PanelType { get; }
    #endregion
}
