/*
 * View model for a mini panel that lists the views of the current document in the nearest parent
 * page container and lets the user switch to one. It finds the container once at construction and
 * registers with the scoped mediator for document and data-view change messages. Each message is
 * routed to a pair of virtual Changing/Changed hooks, of which only OnDocumentChanged acts,
 * raising a property change for Views so bindings reread it. CommandShowView sets the page's view
 * index to the chosen view's position in Views.
 */
using System;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelMini
    {
    public class PanelDataViewMiniModel : BaseComponentViewModel
        {
        #region Members

        private IPageContainer                  _documentContainer;
        private RelayCommand _cmdShowView;

        #endregion Members
        #region Constructors

        public PanelDataViewMiniModel( IViewModel        modelZone )
            : base( modelZone )
            {
            // Find parent documents
            _documentContainer = this.FindParent<IPageContainer>( );

            // Document changes are handled from any sender, while data-view changes are filtered
            // to the current page in DataViewChanged_Handler.
            ScopedMediator.Register( this, new Func<object, MsgDocumentChange, bool>( DocumentChanged_Handler ) );
            ScopedMediator.Register( this, new Func<object, MsgDataViewChange,bool>( DataViewChanged_Handler  ) );
            EnvironmentHelper.InDesignMode( );
            }

        protected override void DisposeObject( )
            {
            EnvironmentHelper.InDesignMode( ) ;
            // The container is cleared between the Changing and Changed hooks, so the Views
            // notification raised on dispose makes bindings read null.
            OnDocumentChanging( );
            _documentContainer = null;
            OnDocumentChanged( );
            base.DisposeObject( );
            }
        #endregion Constructors
        #region Properties

        public IPageContainer DocumentContainer => _documentContainer;
            
        public IPageData    DocumentPage    => DocumentContainer?.DocumentCurrent;
        
        /// <summary>
        /// Null when there is no container or no current document, which also makes CanShowView
        /// return false.
        /// </summary>
        public DocumentViewModelCollection Views    => DocumentContainer?.DocumentCurrent?.Views;
        #endregion Properties
        #region Methods

        protected virtual void OnDocumentChanging( )
            {
            }

        protected virtual void OnDocumentChanged( )
            {
            RaisePropertyChanged( nameof( Views ) );
            }
        protected virtual void OnDataViewChanging( )
            {
            }
        protected virtual void OnDataViewChanged( )
            {
            }

        #endregion Methods
        #region Commands

        public ICommand CommandShowView
            {
            get
                {
                // Created on first use and cached, so every read returns the same command
                // instance.
                return _cmdShowView ?? (_cmdShowView = new RelayCommand( ActionShowView, CanShowView ));
                }
            }
    
        private void ActionShowView( object obj )
            {
            IDocumentView viewModel = obj as IDocumentView;

            if( Views is null )
                return;

            if( viewModel != null )
                DocumentPage.ViewIndex = Views.IndexOf( viewModel );
            }

        private bool CanShowView( object obj )
            {
            IDocumentView viewModel = obj as IDocumentView;

            if( Views is null )
                return false;
            
            if( viewModel is null )
                return false;

            return true;
            }

        #endregion Commands
        #region Event Handlers

        // MVVMLight : Receive messages from Document Container.
        private bool DocumentChanged_Handler( object sender, MsgDocumentChange message )
            {
            // Change kinds other than Changing and Changed are ignored but still answered with
            // true.
            switch( message.Change )
                {
                case ChangeType.Changing:
                    OnDocumentChanging( );
                    break;

                case ChangeType.Changed:
                    OnDocumentChanged( );
                    break;
                }

            return true;
            }

        private bool DataViewChanged_Handler( object sender, MsgDataViewChange message )
            {
            // Messages from anything other than the current page are ignored and answered with
            // false.
            if( sender != DocumentPage )
                return false;

            switch( message.Change )
                {
                case ChangeType.Changing:
                    OnDataViewChanging( );
                    break;

                case ChangeType.Changed:
                    OnDataViewChanged( );
                    break;
                }

            return true;
            }
        #endregion Event Handlers
        }
    }
