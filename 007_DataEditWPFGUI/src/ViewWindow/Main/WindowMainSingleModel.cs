using System.Collections.Specialized;
using System.Linq;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Events;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public class WindowMainSingleModel : WindowMainBaseModel
    {
        private IPageDocument _pageDocument;

        public WindowMainSingleModel()
        {
            
        }

        protected override void DisposeObject()
        {
            // The window owns the document it holds and disposes it with itself.
            _pageDocument?.Dispose();
            _DocumentCurrent = null;
            base.DisposeObject();
        }

        protected override void OnViewActivated()
        {
            base.OnViewActivated();
        }

        public override IPageData DocumentCurrent => _pageDocument;
        /// <summary>
        /// Setting a different document unhooks the previous one; assigning the same instance does
        /// nothing. A page removed from the pages is disposed by the page collection, a page
        /// detached (moved to another window) lives on there.
        /// </summary>
        private IPageDocument _DocumentCurrent
        {
            get => _pageDocument;
            set
            {
                if (!Equals(_pageDocument, value))
                {
                    // The panels follow the document held, as they follow the current page of a
                    // multi-document window.
                    ScopedMediator?.SendAll<MsgDocumentChange>(this, () => new MsgDocumentChange(ChangeType.Changing));
                    if (_pageDocument != null)
                    {
                        // Handlers are removed so the document cannot raise events back into
                        // this window.
                        _pageDocument.CurrentViewChanged -= Views_CurrentViewChanged;
                        _pageDocument.Views.CollectionChanged -= Views_CollectionChanged;
                        _pageDocument = null;
                    }

                    _pageDocument = value;
                    if (_pageDocument != null)
                    {
                        _pageDocument.CurrentViewChanged += Views_CurrentViewChanged;
                        _pageDocument.Views.CollectionChanged += Views_CollectionChanged;
                    }
                    ScopedMediator?.SendAll<MsgDocumentChange>(this, () => new MsgDocumentChange(ChangeType.Changed));
                }
            }
        }

        protected override void OnLicenseChanged(WelmeLio.ApplicationCore.Boot.Messages.MsgLicenseChanged licenseChanged)
        {
            base.OnLicenseChanged(licenseChanged);
        }

        public override InvertableBool IsSingleDocument => true;


        protected override void OnPageChanging()
        {
            base.OnPageChanging();
        }

        protected override void OnPageAdded(IPage page)
        {
            if (page is IPageDocument pageDocument)
            {
                _DocumentCurrent = pageDocument;
            }

            base.OnPageAdded(page);
        }

        protected override void OnPageRemoved(IPage page)
        {
            if (page is IPageDocument)
            {
                // Removing or detaching any document page lets go of the held document, not only
                // when it is the same instance.
                _DocumentCurrent = null;
            }

            base.OnPageRemoved(page);
        }
        
        protected override void OnPageChanged()
        {
            // With no document open there is no view index to sync, and base.OnPageChanged is
            // skipped as well.
            if(_pageDocument == null)
                return;

            // The selected page index is pushed to the document as its view index, so pages and
            // views are assumed to share the same order.
            _pageDocument.ViewIndex = PageIndex;
            base.OnPageChanged();
        }

        private void Views_CurrentViewChanged(object sender, ViewChangeEventArgs args)
        {
            // The document's active view drives the selected page; this in turn triggers
            // OnPageChanged, which writes the same index back to the document.
            this.PageIndex = args.Index;
        }


        private void Views_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IDocumentView view in e.NewItems.Cast<IDocumentView>())
                    {
                        Pages.Add(new Page.ViewPage.PageViewModel(view));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IDocumentView view in e.OldItems.Cast<IDocumentView>())
                    {
                        // Pages are matched to views by reference, so every page wrapping a
                        // removed view is dropped.
                        Pages.RemoveAll(page => ReferenceEquals((page as IPageData)?.ViewCurrent, view));
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset clears every page, including any not built from a view.
                    Pages.RemoveAll(page => true);
                    break;
                // Replace and Move leave the page list unchanged, so pages can fall out of step
                // with the views after either action.
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }         
        }
    }
}
