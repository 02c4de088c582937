using System;
using System.Windows.Threading;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared
{
    /// <summary>
    /// View model base of the detail (sub) panels beside the document: it follows the current
    /// document, view and activity panel of its page container and calls a periodic check while
    /// it is shown.
    /// </summary>
    public abstract class BasePanelSubModel : WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel, ISubPanel
    {
        private IPageContainer _documentContainer = null;

        // Located on first use only.
        private IDataEditResourceService _resourceService = null;

        private DispatcherTimer _timerPeriod;

        /// <summary>
        /// Initializes the panel under its page container.
        /// </summary>
        /// <param name="modelZone">The parent view model (the main window).</param>
        public BasePanelSubModel(IViewModel modelZone) : base(modelZone)
        {
            _documentContainer = ModelHelper.FindParent<IPageContainer>(this);
            this.ScopedMediator.Register<MsgDocumentChange>(this, DocumentChanged_Handler);
            this.ScopedMediator.Register<MsgDataViewChange>(this, DataViewChanged_Handler);
            this.ScopedMediator.Register<MsgActivityPanelChange>(this, ActivityPanelChanged_Handler);
            this.ScopedMediator.Register<MsgActionExecution>(this, ActionExecution_Handler);
            this.ScopedMediator.Register<MsgSubPanelChange>(this, SubPanelChanged_Handler);

            // The designer has no dispatcher-driven checks.
            if (!EnvironmentHelper.InDesignMode())
            {
                _timerPeriod = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
                _timerPeriod.Tick += TimerPeriod_Tick;
                _timerPeriod.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops the periodic check and lets derived panels release what they built for the
        /// document.
        /// </summary>
        protected override void DisposeObject()
        {
            if (_timerPeriod != null)
            {
                _timerPeriod.IsEnabled = false;
                _timerPeriod.Tick -= TimerPeriod_Tick;
                _timerPeriod = null;
            }

            this.ScopedMediator?.UnRegister(this);
            _documentContainer = null;
            OnDocumentChanged();
            base.DisposeObject();
        }

        /// <summary>Gets the page container (main window) of the panel.</summary>
        public IPageContainer DocumentContainer => _documentContainer;

        /// <summary>Gets the current page, null when none is open.</summary>
        public IPage CurrentPage => DocumentContainer?.PageCurrent;

        /// <summary>Gets the current document page, null when no document is current.</summary>
        public IPageData DocumentPage => DocumentContainer?.DocumentCurrent;

        /// <summary>Gets the current document, null when no document is current.</summary>
        public DataDocument DocumentData => DocumentContainer?.DocumentCurrent?.DataDocument;

        /// <summary>Gets the current grid view of the current document.</summary>
        public IDocumentView ViewPage => DocumentContainer?.DocumentCurrent?.ViewCurrent;

        /// <summary>Gets the engine view shown by the current grid view.</summary>
        public IDataView DocumentView => DocumentContainer?.DocumentCurrent?.ViewCurrent?.DocumentView;

        /// <summary>Gets the editor's resource service.</summary>
        public IDataEditResourceService ResourceService
        {
            get
            {
                if (_resourceService == null)
                {
                    _resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
                }

                return _resourceService;
            }
        }

        /// <summary>Provided as an override for specialization purposes.</summary>
        protected virtual void OnDocumentChanging()
        {
        }

        /// <summary>Provided as an override for specialization purposes.</summary>
        protected virtual void OnDocumentChanged()
        {
        }

        /// <summary>Provided as an override for specialization purposes.</summary>
        protected virtual void OnDataViewChanging()
        {
        }

        /// <summary>Provided as an override for specialization purposes.</summary>
        protected virtual void OnDataViewChanged()
        {
        }

        /// <summary>Called once the current view has shown another activity panel.</summary>
        protected virtual void OnActivityPanelChanged()
        {
        }

        /// <summary>Called as an action of the current document starts and completes.</summary>
        protected virtual void OnAsyncAction(ExecutionType execution)
        {
        }

        /// <summary>Called periodically while the panel is shown.</summary>
        protected virtual void PeriodCheck()
        {
        }

        private void TimerPeriod_Tick(object sender, EventArgs e)
        {
            PeriodCheck();
        }

        private bool DocumentChanged_Handler(object sender, MsgDocumentChange message)
        {
            switch (message.Change)
            {
                case ChangeType.Changing:
                    OnDocumentChanging();
                    break;

                case ChangeType.Changed:
                    OnDocumentChanged();
                    RaisePropertyChanged(nameof(DocumentPage));
                    RaisePropertyChanged(nameof(DocumentData));
                    RaisePropertyChanged(nameof(ViewPage));
                    RaisePropertyChanged(nameof(DocumentView));
                    break;
            }
            return true;
        }

        /// <summary>
        /// The window sends Changed once the panel is shown: a panel opened on a document fills
        /// as on a change of document.
        /// </summary>
        private bool SubPanelChanged_Handler(object sender, MsgSubPanelChange message)
        {
            if (message.Change == ChangeType.Changed)
            {
                DocumentChanged_Handler(sender, new MsgDocumentChange(ChangeType.Changed));
            }
            return true;
        }

        private bool DataViewChanged_Handler(object sender, MsgDataViewChange message)
        {
            // Only the current document page's views are followed.
            if (sender != DocumentPage)
                return false;

            switch (message.Change)
            {
                case ChangeType.Changing:
                    OnDataViewChanging();
                    break;

                case ChangeType.Changed:
                    OnDataViewChanged();
                    RaisePropertyChanged(nameof(ViewPage));
                    RaisePropertyChanged(nameof(DocumentView));
                    break;
            }
            return true;
        }

        private bool ActivityPanelChanged_Handler(object sender, MsgActivityPanelChange message)
        {
            // Sent by the grid view whose activity panel changed; only the current view counts.
            if (sender != ViewPage)
                return false;

            if (message.Change == ChangeType.Changed)
            {
                OnActivityPanelChanged();
            }
            return true;
        }

        private bool ActionExecution_Handler(object sender, MsgActionExecution message)
        {
            if (sender != DocumentPage)
                return false;

            OnAsyncAction(message.Execution);
            return true;
        }
    }
}
