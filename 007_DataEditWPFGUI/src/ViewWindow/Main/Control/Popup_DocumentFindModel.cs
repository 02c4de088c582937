/*
 * Backs a popup for finding an open document by title and switching to it. The constructor gets
 * the window manager service from the application service locator and creates an empty bound
 * collection that wraps each page in ItemSelect. Each open and each SearchText change reloads that
 * collection from the documents the window manager iterates. Closing clears the list and resets
 * the search. Switching closes the popup, then passes the chosen page to ShowDocumentWindow.
 */
using DataEdit.WPFGUI.Contract;
using System.Collections.Generic;
using System.Windows.Input;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Text.Extensions;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    // View model for the popup to find and switch to an open document
    public class Popup_DocumentFindModel : NotificationObject
    {
        private IDataEditWindowManagerService _dataEditWindowManager;
        private readonly IPageContainer _documentContainer;
        private readonly BoundItemCollectionSelect<IPage, ItemSelect<IPage>> _openDocuments;
        private string _searchText;
        private RelayCommand _cmdClearSearch;
        private RelayCommand _cmdSwitchDocument;
        private RelayCommand _cmdClose;
        private bool _isOpen;

        public Popup_DocumentFindModel(IPageContainer documentContainer)
        {
            // Located once at construction, so the service must already be registered when this
            // model is created.
            _dataEditWindowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            _documentContainer = documentContainer;
            // Created here, so OpenDocuments is never null and a refresh works even before the
            // first open.
            _openDocuments = new BoundItemCollectionSelect<IPage, ItemSelect<IPage>>(rule => new ItemSelect<IPage>(rule));
        }

        public BoundItemCollectionSelect<IPage, ItemSelect<IPage>> OpenDocuments => _openDocuments;

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Reloads only when SetAndNotify reports a change.
                if (SetAndNotify(ref _searchText, value))
                {
                    RefreshDocumentList();
                }
            }
        }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                if (!Equals(_isOpen, value))
                {
                    // Reads the old value, so the list is rebuilt only on the closed-to-open
                    // transition.
                    if (!_isOpen)
                    {
                        RefreshDocumentList();
                    }

                    _isOpen = value;
                    if (!_isOpen)
                    {
                        _openDocuments.Clear();
                        SearchText = null;
                    }
                    RaisePropertyChanged(nameof(IsOpen));
                }
            }
        }

        public ICommand CommandClearSearch =>
            _cmdClearSearch ?? (_cmdClearSearch = new RelayCommand(ActionClearSearch, CanClearSearch));

        public ICommand CommandShowDocument =>
            _cmdSwitchDocument ?? (_cmdSwitchDocument = new RelayCommand(ActionSwitchDocument, CanSwitchDocument));

        public ICommand CommandClose => _cmdClose ?? (_cmdClose = new RelayCommand(ActionClose));

        private void ActionClearSearch(object obj)
        {
            SearchText = null;
        }

        private bool CanClearSearch(object obj)
        {
            return !string.IsNullOrEmpty(_searchText);
        }

        /// <summary>
        /// An ItemSelect parameter switches to its page. Otherwise, a single listed page is used
        /// even when it is unselected, and a longer list falls back to the first selected page. If
        /// neither gives a page, the popup stays open.
        /// </summary>
        private void ActionSwitchDocument(object obj)
        {
            if (obj is ItemSelect<IPage> docSelect)
            {
                // The page is already held in docSelect, so the list can be cleared by closing
                // before the switch.
                IsOpen = false;
                _dataEditWindowManager.ShowDocumentWindow(docSelect.Model);
                return;
            }

            IPage page = null;
            if (_openDocuments.Count == 1)
            {
                page = _openDocuments[0].Model;
            }
            page ??= _openDocuments.FirstSelectedItem();

            if (page != null)
            {
                IsOpen = false;
                _dataEditWindowManager.ShowDocumentWindow(page);
            }
        }

        /// <summary>
        /// Returns true only for an ItemSelect parameter, so a null parameter reports false.
        /// </summary>
        private bool CanSwitchDocument(object obj)
        {
            if (obj is ItemSelect<IPage>)
            {
                return true;
            }

            return false;
        }

        private void ActionClose(object obj) => IsOpen = false;

        private void RefreshDocumentList()
        {
            _openDocuments.Load(FilteredList());
        }

        /// <summary>
        /// Runs lazily when Load enumerates it, and only covers documents the manager yields as
        /// IPageDocument.
        /// </summary>
        private IEnumerable<IPage> FilteredList()
        {
            string wildCard = _searchText.MakeOpenWildcard();
            foreach (var document in _dataEditWindowManager.IterateDocuments<IPageDocument>())
            {
                // Either title is enough; a document whose expanded title matches is listed even
                // when its short title does not.
                if (document.Title.IsWildcardMatch(wildCard, true) || document.TitleExpanded.IsWildcardMatch(wildCard, true))
                {
                    yield return document;
                }
            }
        }
    }
}
