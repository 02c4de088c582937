/*
 * Provides the message bar control and its view model, which shows at most one bar item at a time.
 * MessageBarHostModel owns that item: replacing or clearing it disposes the previous one and
 * raises change notices for CurrentBarItem and HaveMessage. The model also exposes the page
 * container's current page, document and views by walking the container again on each read, and it
 * locates application services on first use and caches them. Bar items derive from
 * MessageBarItemModel, which keeps the host passed to it so the item can reach that data and call
 * CloseMessageBar.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.MessageBar
{
    /// <summary>
    /// Interaction logic for MessageBarHost.xaml
    /// </summary>
    public partial class MessageBarHost : UserControl
    {
        #region constructors / descontructors

        public MessageBarHost()
        {
            // Command bindings are added after InitializeComponent, which puts whatever
            // ViewCommandBindings holds at that moment into the control's CommandBindings.
            this.InitializeComponent();
            // add command bindings
            this.CommandBindings.AddRange(this.ViewCommandBindings);
        }

        #endregion constructors / descontructors


        #region pervasive singleton properties


        public MessageBarHostModel ViewModel
        {
            // Returns null when DataContext is unset or is not a MessageBarHostModel, so callers
            // must check the result before using it.
            get { return this.DataContext as MessageBarHostModel; }
        }

        private CommandBindingCollection _commandBindings = null;
        public CommandBindingCollection ViewCommandBindings
        { 
            get
            {
                // The collection is created on first read and reused after that, so every caller
                // gets the same instance.
                if (_commandBindings == null)
                {
                    _commandBindings = new CommandBindingCollection();
                }
                return _commandBindings;
            }
        }

        #endregion pervasive singleton properties
    }

    public class MessageBarHostModel : WelmeLio.Core.MVVM.EntityRelationship.Implimentation.BaseViewModel, DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarHost
    {
        private DataEdit.WPFGUI.ViewWindow.Main.Model.Interface.IPageContainer _documentContainer;
        /// <summary>
        /// The service references below start null and are filled by their properties on first
        /// read.
        /// </summary>
        private WelmeLio.ApplicationCore.Boot.Interfaces.IAppEnvironmentService _appEnvironmentService = null;
        private WelmeLio.ApplicationCore.Boot.Interfaces.IAppFacilitiesService _facilitiesService = null;
        private WelmeLio.ApplicationCore.Boot.Interfaces.IAppProductService _appProductService = null;
        private WelmeLio.ApplicationCore.Boot.Interfaces.IAppLicenseService _appLicenseService = null;
        private DataEdit.WPFGUI.Contract.IDataEditResourceService _resourceService = null;
        /// <summary>
        /// The single bar item being shown; the host owns it and disposes it when it is replaced or
        /// cleared.
        /// </summary>
        private DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarItem _barItemCurrent;
        public MessageBarHostModel(DataEdit.WPFGUI.ViewWindow.Main.Model.Interface.IPageContainer documentContainer)
        {
            _documentContainer = documentContainer;
        }

        protected override void DisposeObject()
        {
            // Clearing CurrentBarItem goes through the setter, so the item being shown is disposed
            // before the container reference is dropped.
            CurrentBarItem = null;
            _documentContainer = null;
            base.DisposeObject();
        }

        #region view items


        public DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarItem CurrentBarItem
        {
            get
            {
                return _barItemCurrent;
            }
            set
            {
                // object.Equals treats two nulls or the same item as equal, so assigning the
                // current value again neither disposes it nor raises notices.
                if (!object.Equals(_barItemCurrent, value))
                {
                    if (_barItemCurrent != null)
                    {
                        // The outgoing item is disposed, and the cached services are dropped so
                        // the next read locates them again; this reset happens only when an item
                        // was being shown.
                        _barItemCurrent.Dispose();
                        _barItemCurrent = null;
                        _appEnvironmentService = null;
                        _facilitiesService = null;
                        _appProductService = null;
                        _appLicenseService = null;
                        _resourceService = null;
                    }
                    _barItemCurrent = value;
                    // HaveMessage is computed from the field, so its notice must be raised here
                    // together with CurrentBarItem for bindings to refresh.
                    this.RaisePropertyChanged("CurrentBarItem");
                    this.RaisePropertyChanged("HaveMessage");
                }
            }
        }

        public bool HaveMessage
        {
            get
            {
                return _barItemCurrent != null;
            }
        }


        #endregion view items


        #region Document Data Items

        public DataEdit.WPFGUI.ViewWindow.Main.Model.Interface.IPageContainer DocumentContainer
        {
            get
            {
                return _documentContainer;
            }
        }



        public DataEdit.WPFGUI.ViewWindow.Main.Model.Interface.IPage CurrentPage
        {
            get
            {
                // These document properties read through the container on every access, so they
                // follow its current page and document without caching anything.
                return this.DocumentContainer?.PageCurrent;
            }
        }


        public DataEdit.WPFGUI.ViewWindow.Main.Model.Interface.IPageData DocumentPage
        {
            get
            {
                return this.DocumentContainer?.DocumentCurrent;
            }
        }

        public DataEdit.Engine.Document.DataDocument DocumentData
        {
            get
            {
                // Each null-conditional step stops the chain: with a container but no current
                // document, DocumentCurrent is null and this returns null instead of throwing.
                return this.DocumentContainer?.DocumentCurrent?.DataDocument;
            }
        }

        public DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface.IDocumentView ViewPage
        {
            get
            {
                return this.DocumentContainer?.DocumentCurrent?.ViewCurrent;
            }
        }

        public DataEdit.Engine.Document.Interface.IDataView DocumentView
        {
            get
            {
                return this.DocumentContainer?.DocumentCurrent?.ViewCurrent?.DocumentView;
            }
        }
        
        #endregion Document Data Items


        #region application pervasive services

        public WelmeLio.ApplicationCore.Boot.Interfaces.IAppEnvironmentService AppEnvironment
        {
            get
            {
                // A null result from Locate is not cached, so the lookup is repeated on each read
                // until it returns an instance.
                if (_appEnvironmentService == null)
                {
                    // Located in the application instance's service registry, then kept until the
                    // bar item is next replaced.
                    _appEnvironmentService = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.Boot.Interfaces.IAppEnvironmentService>();
                }
                return _appEnvironmentService;
            }
        }

        public WelmeLio.ApplicationCore.Boot.Interfaces.IAppFacilitiesService AppFacilities
        {
            get
            {
                if (_facilitiesService == null)
                {
                    _facilitiesService = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.Boot.Interfaces.IAppFacilitiesService>();
                }
                return _facilitiesService;
            }
        }



        public WelmeLio.ApplicationCore.Boot.Interfaces.IAppProductService AppProduct
        {
            get
            {
                if (_appProductService == null)
                {
                    _appProductService = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.Boot.Interfaces.IAppProductService>();
                }
                return _appProductService;
            }
        }

        public WelmeLio.ApplicationCore.Boot.Interfaces.IAppLicenseService AppLicenses
        {
            get
            {
                if (_appLicenseService == null)
                {
                    _appLicenseService = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.Boot.Interfaces.IAppLicenseService>();
                }
                return _appLicenseService;
            }
        }

        public DataEdit.WPFGUI.Contract.IDataEditResourceService ResourceService
        {
            get
            {
                if (_resourceService == null)
                {
                    _resourceService = WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<DataEdit.WPFGUI.Contract.IDataEditResourceService>();
                }
                return _resourceService;
            }
        }

        #endregion application pervasive services



        #region message appearance

        public void ShowNewVersionMessage()
        {
            // Replaces the item being shown with a new-version item that gets this model as its
            // host; the setter disposes the previous item.
            CurrentBarItem = new DataEdit.WPFGUI.ViewWindow.Main.Notification.MessageBarItems.MessageBarItem_NewVersionModel(this);
        }


        public void CloseMessageBar()
        {
            // Disposes the item being shown and makes HaveMessage false; when no item is shown,
            // this does nothing.
            CurrentBarItem = null;
        }

        #endregion message appearance

    }

    /// <summary>
    /// Base class for bar item view models, holding the host they were created with so an item can
    /// read document data and services and close the bar.
    /// </summary>
    public abstract class MessageBarItemModel : WelmeLio.Core.MVVM.EntityRelationship.Implimentation.BaseViewModel
    {
        private DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarHost _messageBarHost;
        public MessageBarItemModel(DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarHost messageBarHost)
        {
            _messageBarHost = messageBarHost;
        }

        protected override void DisposeObject()
        {
            // After disposal MessageBar returns null, so an item must not use its host once it has
            // been disposed.
            _messageBarHost = null;
            base.DisposeObject();
        }

        #region Message Host Items

        public DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface.IMessageBarHost MessageBar
        {
            get
            {
                return _messageBarHost;
            }
        }

        #endregion Message Host Items
    }
}
