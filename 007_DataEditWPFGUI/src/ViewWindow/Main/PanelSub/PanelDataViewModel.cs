/*
 * Keeps a selectable list of view-models for the current document's data views in step with the
 * page's chosen view index. When the document is about to change, the adaptor that mirrors
 * DocumentData.DocumentViews into the bound collection is disposed. A new adaptor is built once
 * the new document is set. Adding, removing or resetting items, and data-view changes, reapply
 * DocumentPage.ViewIndex as the selection. A user's selection goes the other way: it is stored in
 * ViewCurrent, which writes the item's position back to the page. The close command passes an
 * item's index to the page, which does the closing.
 */
using System.Collections.Specialized;
using System.Windows.Input;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList.Events;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    public class PanelDataViewModel : BasePanelSubModel
    {
        /// <summary>
        /// Created once and reused across documents; only its contents are replaced by whichever
        /// adaptor is currently attached.
        /// </summary>
        private readonly BoundItemCollectionSelect<IDataView, ItemSelect<IDataView>> _viewViews;
        /// <summary>
        /// Exists only while a document with data is loaded: created in OnDocumentChanged, disposed
        /// and cleared in OnDocumentChanging.
        /// </summary>
        private ObservableToBoundAdaptor<IDataView, ItemSelect<IDataView>> _viewViewsAdaptor;
        private ItemSelect<IDataView> _viewCurrent;
        private RelayCommand _cmdCloseView;

        public PanelDataViewModel(IViewModel modelZone)
            : base(modelZone)
        {
            // The factory wraps each IDataView from the source list in its own ItemSelect.
            _viewViews = new BoundItemCollectionSelect<IDataView, ItemSelect<IDataView>>(rule => new ItemSelect<IDataView>(rule));
            _viewViews.CollectionChanged += _viewViews_CollectionChanged;
            _viewViews.SelectionChanged += _viewViews_SelectionChanged;

            EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            _viewViews.CollectionChanged -= _viewViews_CollectionChanged;
            _viewViews.SelectionChanged -= _viewViews_SelectionChanged;

            EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        #region Public Properties

        public BoundItemCollectionSelect<IDataView, ItemSelect<IDataView>> Views => _viewViews;

        public ItemSelect<IDataView> ViewCurrent
        {
            get => _viewCurrent;
            private set
            {
                // While there is no page the assignment is dropped, so the field keeps its old
                // value.
                if (DocumentPage == null) return;

                // The index is written back only when the value actually changed and is not null;
                // for example, selecting the third item sets ViewIndex to 2.
                if (SetAndNotify(ref _viewCurrent, value) && _viewCurrent != null)
                    DocumentPage.ViewIndex = _viewViews.IndexOf(_viewCurrent);
            }
        }

        /// <summary>
        /// Created on first access and cached, so bindings always see the same command instance.
        /// </summary>
        public ICommand CommandCloseView => _cmdCloseView ?? (_cmdCloseView = new RelayCommand(ActionCloseView, CanCloseView));

        #endregion

        #region Base Class Overrides

        protected override void OnDocumentChanging()
        {
            // Dropping the adaptor first stops the outgoing document's view list from feeding
            // further changes into _viewViews.
            if (_viewViewsAdaptor != null)
            {
                _viewViewsAdaptor.Dispose();
                _viewViewsAdaptor = null;
            }

            base.OnDocumentChanging();
        }

        protected override void OnDocumentChanged()
        {
            // No adaptor is created for a document without data, so the list then stays as the old
            // adaptor left it.
            if (DocumentData != null)
                _viewViewsAdaptor = new ObservableToBoundAdaptor<IDataView, ItemSelect<IDataView>>(DocumentData.DocumentViews, _viewViews, true);

            base.OnDocumentChanged();
        }

        protected override void OnDataViewChanged()
        {
            CheckSelected();
            base.OnDataViewChanged();
        }

        #endregion

        #region Private Methods

        private void ActionCloseView(object obj)
        {
            var itemRule = obj as ItemSelect<IDataView>;

            if (DocumentPage == null) return;

            // Parameters that are not view items are ignored.
            if (itemRule == null) return;

            // The page closes by position, so the item's index in the bound list must match the
            // page's view order.
            DocumentPage.CloseDataView(_viewViews.IndexOf(itemRule));
        }

        private bool CanCloseView(object obj)
        {
            var itemRule = obj as ItemSelect<IDataView>;

            if (DocumentPage == null) return false;

            if (itemRule == null) return false;

            // The wrapped view itself decides whether it may be closed.
            return itemRule.Model.CanClose;
        }

        private void _viewViews_SelectionChanged(BoundItemCollection<IDataView, ItemSelect<IDataView>> sender,
                                                 BoundSelectChangeEventArgs<IDataView> args)
        {
            // Deselection events are ignored; only the newly selected item becomes current.
            if (args.Item.IsSelected)
                ViewCurrent = args.Item;
        }

        private void _viewViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Move and Replace actions leave the selection untouched.
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    CheckSelected();
                    break;
            }
        }

        private void CheckSelected()
        {
            // The page's ViewIndex is the source of truth; the panel reapplies it instead of
            // keeping its own selection state.
            if (DocumentPage == null) return;

            _viewViews.SetSelectedIndex(DocumentPage.ViewIndex);
        }
        #endregion
    }
}
