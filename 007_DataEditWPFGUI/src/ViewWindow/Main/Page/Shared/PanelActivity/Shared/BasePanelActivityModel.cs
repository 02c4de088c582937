/*
 * Base model for activity panels tied to one document view. It routes scoped mediator messages to
 * virtual hooks that subclasses override. Messages are registered when a parent model is attached
 * and unregistered when it changes. The IsActive property calls OnDeActivated and OnActivated in
 * order on each real change. An optional 50 ms dispatcher timer keeps calling PeriodCallback until
 * that method returns false. Disposal stops the timer and drops the view, calling the
 * document-change hooks around it.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.Command;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

/// <summary>
/// The view passed to the constructor is both the base model's argument and the source for
/// GridView, DocumentPage, DocumentView and DocumentContainer.
/// </summary>
public abstract class BasePanelActivityModel : BaseComponentViewModel, IActivityPanel, IChildViewModel
{
    public abstract bool ShowClose { get; }
    public abstract string Title { get; }
    public abstract ActivityPanelType PanelType { get; }

    /// <summary>
    /// Cleared on disposal, after which every property derived from it returns null.
    /// </summary>
    private IDocumentView _documentView;

    private bool _isActive;

    /// <summary>
    /// Created lazily by StartPeriodCallback and kept for reuse; it is null until that method is
    /// first called.
    /// </summary>
    private DispatcherTimer _timerUpdate;
    public abstract ICommand CommandUpdateAll { get; }
    public abstract ICommand CommandRefresh { get; }

    public abstract void SaveState();
    public abstract void LoadState();

    #region --> Construction, Disposing, State <--
    public BasePanelActivityModel(IDocumentView documentView) : base(documentView)
    {
        _documentView = documentView;

        if (EnvironmentHelper.InDesignMode())
        {
            return;
        }
    }

    /// <summary>
    /// The timer is disabled and unhooked before the view is dropped, so a pending tick cannot
    /// reach PeriodCallback on a disposed model.
    /// </summary>
    protected override void DisposeObject()
    {
        EnvironmentHelper.InDesignMode();

        if (_timerUpdate != null)
        {
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick -= _timerUpdate_Tick;
        }

        // Subclasses see the same Changing/Changed pair as for a document switch.
        // OnDocumentChanged runs with all view-derived properties already null.
        OnDocumentChanging();
        _documentView = null;
        OnDocumentChanged();

        base.DisposeObject();
    }

    /// <summary>
    /// Unregisters from the current scoped mediator before the parent changes, so no handlers
    /// remain on the old scope.
    /// </summary>
    protected override void OnParentModelChanging()
    {
        ((IChildViewModel)this).ParentModelChanging();
        base.OnParentModelChanging();
    }

    void IChildViewModel.ParentModelChanging()
    {
        ScopedMediator?.UnRegister(this);
    }

    protected override void OnParentModelChanged()
    {
        ((IChildViewModel)this).ParentModelChanged();
        base.OnParentModelChanged();
    }

    /// <summary>
    /// All four handlers are registered on the new parent's mediator. If ScopedMediator is null,
    /// none are registered and this panel gets no messages.
    /// </summary>
    void IChildViewModel.ParentModelChanged()
    {
        ScopedMediator?.Register<MsgDocumentChange>(this, DocumentChanged_Handler);
        ScopedMediator?.Register<MsgDataViewChange>(this, DataViewChanged_Handler);
        ScopedMediator?.Register<MsgSelectionChange>(this, SelectionChanged_Handler);
        ScopedMediator?.Register<MsgActionExecution>(this, ActionExecution_Handler);
    }
    #endregion

    #region --> Properties <--
    /// <summary>
    /// Subclasses override this per panel; 150 is used by any panel that does not.
    /// </summary>
    public virtual int MinuminHeight => 150;

    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            // Setting the current value does nothing. On true to false, OnDeActivated runs while
            // _isActive is still true. On false to true, OnActivated runs after the flag is set.
            if (_isActive != value)
            {
                if (_isActive)
                {
                    OnDeActivated();
                }
                _isActive = value;
                if (_isActive)
                {
                    OnActivated();
                }
            }
        }
    }


    public IPageContainer DocumentContainer
    {
        get { return _documentView?.DocumentContainer; }
    }



    public IDocumentView GridView
    {
        get { return _documentView; }
    }

    public IPageData DocumentPage
    {
        get { return _documentView?.DocumentPage; }
    }

    public IDataView DocumentView
    {
        get { return _documentView?.DocumentView; }
    }
    #endregion

    #region --> Protected methodes <--
    /// <summary>
    /// Calling this again while the timer runs only re-enables it. The same timer and handler are
    /// reused, so ticks are never doubled.
    /// </summary>
    protected void StartPeriodCallback()
    {
        if (_timerUpdate == null)
        {
            _timerUpdate = new DispatcherTimer();
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
        }
        _timerUpdate.IsEnabled = true;
    }

    /// <summary>
    /// The return value decides whether the timer keeps running. The default false stops it after
    /// one tick.
    /// </summary>
    protected virtual bool PeriodCallback()
    {
        return false;
    }

    protected virtual void OnDocumentChanging()
    {
        return;
    }

    protected virtual void OnDocumentChanged()
    {
        return;
    }

    protected virtual void OnDataViewChanging()
    {
        return;
    }

    protected virtual void OnDataViewChanged()
    {
        return;
    }

    protected virtual void SelectionChanged()
    {
        return;
    }

    protected virtual void OnDeActivated()
    {
        return;
    }

    protected virtual void OnActivated()
    {
        return;
    }

    protected virtual void OnAsyncAction(ExecutionType execution)
    {
        return;
    }

    #endregion
    #region --> Events <--

    /// <summary>
    /// The timer stays enabled only while PeriodCallback returns true. A subclass can poll until
    /// its work is done, then stop by returning false.
    /// </summary>
    private void _timerUpdate_Tick(object sender, EventArgs e)
    {
        _timerUpdate.IsEnabled = PeriodCallback();
    }

    /// <summary>
    /// Document messages are not filtered by sender, so every registered panel reacts to any
    /// document change in its mediator scope.
    /// </summary>
    private bool DocumentChanged_Handler(object sender, MsgDocumentChange message)
    {
        switch (message.Change)
        {
            case ChangeType.Changing: OnDocumentChanging(); break;
            case ChangeType.Changed: OnDocumentChanged(); break;
        }
        return true;
    }

    /// <summary>
    /// Only data view changes sent by this panel's own DocumentPage are handled; others return
    /// false.
    /// </summary>
    private bool DataViewChanged_Handler(object sender, MsgDataViewChange message)
    {
        if (sender != DocumentPage)
        {
            return false;
        }

        switch (message.Change)
        {
            case ChangeType.Changing: OnDataViewChanging(); break;
            case ChangeType.Changed: OnDataViewChanged(); break;
        }
        return true;
    }

    /// <summary>
    /// The selection filter compares against the view itself, not the page. Only selection changes
    /// from this panel's view reach SelectionChanged.
    /// </summary>
    private bool SelectionChanged_Handler(object sender, MsgSelectionChange message)
    {
        if (sender != _documentView)
        {
            return false;
        }

        SelectionChanged();
        return true;
    }

    /// <summary>
    /// As with data view changes, only actions sent by this panel's page are passed to
    /// OnAsyncAction.
    /// </summary>
    private bool ActionExecution_Handler(object sender, MsgActionExecution message)
    {
        if (sender != DocumentPage)
        {
            return false;
        }

        OnAsyncAction(message.Execution);
        return true;
    }
    #endregion
}
