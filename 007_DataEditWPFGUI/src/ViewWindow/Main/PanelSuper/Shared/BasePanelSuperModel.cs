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
using System.Windows;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Shared
{
    /// <summary>
    /// View model class for top-level navigation panels. This class provides data
    /// as required by the View templates in Dc and DcTree.
    /// </summary>
    public abstract class BasePanelSuperModel : WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel, ISuperPanel
    {
        private IPageContainer _documentContainer = null;

        // Reference to the global reset service. Not used in every application, 
        // so don't reference until needed!
        private IDataEditResourceService _resourceService = null;

        /// <summary>
        /// Initializes an instance of the ApplicationViewModel class
        /// </summary>
        /// <param name="modelZone">The application command.</param>
        public BasePanelSuperModel(IViewModel modelZone) : base(modelZone)
        {
            // Quite a bit of being Paranoid: checking to make sure we aren't
            // going to try to fiddle with a datafile from the designer!

            EnvironmentHelper.InDesignMode();

            // The parent page container is looked up once here; DocumentContainer and every
            // property derived from it stay null for the lifetime of the panel if none is found.
            _documentContainer = ModelHelper.FindParent<IPageContainer>(this);
            // Each handler returns true once it has handled a message; the view and action
            // handlers return false for messages from pages other than the current one.
            this.ScopedMediator.Register<MsgDocumentChange>(this, DocumentChanged_Handler);
            this.ScopedMediator.Register<MsgDataViewChange>(this, DataViewChanged_Handler);
            this.ScopedMediator.Register<MsgActionExecution>(this, ActionExecution_Handler);
        }

        /// <summary>
        /// Cleanup Databinding Objects
        /// </summary>
        protected override void DisposeObject()
        {
            EnvironmentHelper.InDesignMode();

            // Clearing the container before calling OnDocumentChanged lets derived panels see no
            // current document and release whatever they built for it.
            _documentContainer = null;
            OnDocumentChanged();
            base.DisposeObject();
        }

        /// <summary>
        /// Gets the document manager
        /// </summary>
        public IPageContainer DocumentContainer
        {
            get
            {
                return _documentContainer;
            }
        }

        /// <summary>
        /// Gets the currently opened document (page) as per the DocumentManager, 
        /// if there is one, null if there is no current document (page). 
        /// </summary>
        public IPage CurrentPage
        {
            get
            {
                // All document accessors below chain through the container with null propagation,
                // so each one returns null rather than throwing when no page is open.
                return DocumentContainer?.PageCurrent;
            }
        }

        /// <summary>
        /// Gets the currently opened document (page) data container as per the DocumentManager, 
        /// if there is one, null if there is no current document (page). 
        /// </summary>
        public IPageData DocumentPage
        {
            get
            {
                return DocumentContainer?.DocumentCurrent;
            }
        }

        /// <summary>
        /// Gets the currently opened document as per the DocumentManager, 
        /// if there is one, null if there is no current document. 
        /// </summary>
        public DataDocument DocumentData
        {
            get
            {
                return DocumentContainer?.DocumentCurrent?.DataDocument;
            }
        }

        /// <summary>
        /// Gets the currently selected view page as per the DocumentManager, 
        /// if there is one, null if there is no current page. 
        /// </summary>
        public IDocumentView ViewPage
        {
            get
            {
                return DocumentContainer?.DocumentCurrent?.ViewCurrent;
            }
        }

        /// <summary>
        /// Gets the currently selected view page as per the DocumentManager, 
        /// if there is one, null if there is no current page. 
        /// </summary>
        public IDataView DocumentView
        {
            get
            {
                return DocumentContainer?.DocumentCurrent?.ViewCurrent?.DocumentView;
            }
        }

        /// <summary>
        /// Gets the global reset service. Do not use in every application!
        /// Check to make sure it is not null.
        /// </summary>
        public IDataEditResourceService ResourceService
        {
            get
            {
                // The service is located lazily on first access and cached; if the locator returns
                // null, the lookup is repeated on every access.
                if (_resourceService == null)
                {
                    _resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
                }

                return _resourceService;
            }
        }

        /// <summary>
        /// Provided as an override for specialization purposes.
        /// </summary>
        protected virtual void OnDocumentChanging()
        {
        }

        /// <summary>
        /// Provided as an override for specialization purposes.
        /// </summary>
        protected virtual void OnDocumentChanged()
        {
        }

        /// <summary>
        /// Provided as an override for specialization purposes.
        /// </summary>
        protected virtual void OnDataViewChanging()
        {
        }

        /// <summary>
        /// Provided as an override for specialization purposes.
        /// </summary>
        protected virtual void OnDataViewChanged()
        {
        }

        /// <summary>
        /// Provided as an override for specialization purposes.
        /// </summary>
        protected virtual void OnAsyncAction(bool active)
        {
        }

        /// <summary>
        /// Document changes are not filtered by sender, so every panel reacts to any document
        /// switch.
        /// </summary>
        private bool DocumentChanged_Handler(object sender, MsgDocumentChange message)
        {
            switch (message.Change)
            {
                case ChangeType.Changing:
                    OnDocumentChanging();
                    break;

                // The overrides run before the property notifications, so bindings re-read
                // DocumentPage and DocumentData after derived state is updated.
                case ChangeType.Changed:
                    OnDocumentChanged();
                    RaisePropertyChanged("DocumentPage");
                    RaisePropertyChanged("DocumentData");
                    break;
            }
            return true;
        }

        private bool DataViewChanged_Handler(object sender, MsgDataViewChange message)
        {
            // Only view changes raised by the current document page are handled; messages from
            // background pages are ignored.
            if (sender != DocumentPage)
                return false;

            switch (message.Change)
            {
                case ChangeType.Changing:
                    OnDataViewChanging();
                    break;

                case ChangeType.Changed:
                    OnDataViewChanged();
                    RaisePropertyChanged("ViewPage");
                    RaisePropertyChanged("DocumentView");
                    break;
            }
            return true;
        }

        private bool ActionExecution_Handler(object sender, MsgActionExecution message)
        {
            // Only async actions started by the current document page toggle the busy state
            // through OnAsyncAction.
            if (sender != DocumentPage)
                return false;

            switch (message.Execution)
            {
                case ExecutionType.AsyncStart:
                    OnAsyncAction(true);
                    break;
                case ExecutionType.AsyncComplete:
                    OnAsyncAction(false);
                    break;
            }
            return true;
        }
    }
}
