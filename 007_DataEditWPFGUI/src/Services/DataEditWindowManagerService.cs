namespace DataEdit.WPFGUI.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using DataApp.Shared.Engine.ExchangeEdit.Interface;
    using DataEdit.Engine.Document;
    using DataEdit.WPFGUI.Constant;
    using DataEdit.WPFGUI.Contract;
    using DataEdit.WPFGUI.Document;
    using DataEdit.WPFGUI.ViewWindow.Main;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Start;
    using WelmeLio.ApplicationCore.Boot.Interfaces;
    using WelmeLio.ApplicationCore.Boot.Local;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.MVVM.EntityRelationship.Service;

    /// <summary>
    /// An object which manages and owns view windows.
    /// </summary>
    public class DataEditWindowManagerService : IDataEditWindowManagerService, IService, IScopeApplication
    {
        /// <summary>
        /// Stores the view manager service for showing views.
        /// </summary>
        private IViewManagerService _viewManager;

        /// <summary>
        /// Stores all the open windows, first valid is used to perform actions.
        /// </summary>
        private readonly List<IPageContainer> _openWindows = new List<IPageContainer>();

        /// <summary>
        /// Stores the change count to the open windows to detect change.
        /// </summary>
        private int _lastOpenWindowVersion = -1;

        /// <summary>
        /// Stores the view of the open windows list.
        /// </summary>
        private ReadOnlyCollection<IPageContainer> _openWindowsView;

        /// <summary>
        /// Stores the mode for the windows.
        /// </summary>
        private WindowMode _windowMode = WindowMode.MultiDocument;

        /// <summary>Gets the open document style.</summary>
        public WindowMode DocumentMode => _windowMode;

        /// <summary>
        /// Gets all the open record set windows.
        /// </summary>
        /// <value>The open record set windows.</value>
        public ReadOnlyCollection<IPageContainer> OpenWindows
        {
            get
            {
                // The list is rebuilt only when the view manager's change count differs from the
                // last one seen; -1 as the initial value forces a rebuild on the first read once
                // the view manager is set.
                if (_viewManager != null
                    && _viewManager.ChangeCount != _lastOpenWindowVersion)
                {
                    _lastOpenWindowVersion = _viewManager.ChangeCount;
                    // Clearing and refilling the same list keeps the read-only view valid, since
                    // it wraps this list rather than a copy of it.
                    _openWindows.Clear();
                    _openWindows.AddRange(_viewManager.IterateViewModels<IPageContainer>());
                }

                // Before InitialiseApplication has run this is null, and afterwards it reflects
                // the refill above.
                return _openWindowsView;
            }
        }

        /// <summary>Gets a number that increases with each addition or removal of documents.</summary>
        public int OpenWindowChangeCount
        {
            get
            {
                if (_viewManager == null)
                {
                    // -1 matches the initial cached version, so a caller comparing counts sees no
                    // change while the application is not initialised or has closed.
                    return -1;
                }

                return _viewManager.ChangeCount;
            }
        }

        /// <summary>Gets the main choice window which has been shown.</summary>
        public WindowMainBaseModel EnsureMainWindow()
        {
            if (_viewManager == null)
            {
                return null;
            }

            // Single-document mode shows a single-document main window and every other mode shows
            // a multi-document one; both paths bring the window forward and check its start page.
            return _windowMode == WindowMode.SingleDocument ? FindCreateWindow<WindowMainSingleModel>() : FindCreateWindow<WindowMainMultiModel>();
        }

        /// <summary>
        /// Create a new document and view.
        /// </summary>
        /// <returns>The number of windows added.</returns>
        public int NewDocument()
        {
            var count = 0;
            // FindCreateDocumentContainer returns null when the view manager is not set, so
            // calling this before initialisation or after close throws.
            FindCreateDocumentContainer().Document_New();
            // The count is always 1 on return; it exists to match the return contract of the open
            // methods.
            count += 1;
            return count;
        }

        /// <summary>
        /// Opens the specified document using the built in text adapter and text reader factories.
        /// </summary>
        /// <param name="adapter">The adapter to import the text data into a <see cref="DataEdit.Engine.Document.DataDocument"/>.</param>
        /// <param name="columnMappings">Identifies the column mappings to be used to create the <see cref="DataEdit.Engine.Document.DataInstance"/> on the new <see cref="DataEdit.Engine.Document.DataDocument"/>.</param>
        /// <returns>The number of windows added.</returns>
        public int NewDocument(IAdapter adapter, int?[] columnMappings)
        {
            var count = 0;
            FindCreateDocumentContainer().Document_New(adapter, columnMappings);
            count += 1;
            return count;
        }

        /// <summary>
        /// Opens a new window for the specified <see cref="DataEdit.Engine.Document.DataDocument"/> instance.
        /// </summary>
        /// <param name="dataDocument">The data to open into the window.</param>
        /// <returns>The number of windows added.</returns>
        public int NewDocument(DataDocument dataDocument)
        {
            var count = 0;
            FindCreateDocumentContainer().Document_New(dataDocument);
            count += 1;
            return count;
        }

        /// <summary>
        /// Opens a new window the specified list of files.
        /// </summary>
        /// <param name="filePaths">The list of file paths to be opened.</param>
        /// <param name="cmdLineParsed">The command line parsed.</param>
        /// <returns>The number of documents opened.</returns>
        public int OpenDocuments(IEnumerable<string> filePaths, CommandLineParsed cmdLineParsed)
        {
            var count = 0;
            // Paths that do not exist are skipped silently and are not counted.
            foreach (var fileName in filePaths)
            {
                if (System.IO.File.Exists(fileName))
                {
                    // A file already open in some window is only activated, is not opened twice,
                    // and does not add to the count.
                    if (ShowDocumentWindow(fileName))
                    {
                        continue;
                    }

                    // Unlike the single-file overload, the parsed command line travels with each
                    // file's open parameters.
                    var openParameters = new OpenParameters(fileName, cmdLineParsed);
                    FindCreateDocumentContainer().Document_Open(fileName, openParameters);
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Opens a new window for the specified file.
        /// </summary>
        /// <param name="filePath">The file to open into the window.</param>
        /// <returns>The number of documents opened.</returns>
        public int OpenDocument(string filePath)
        {
            var count = 0;
            if (System.IO.File.Exists(filePath))
            {
                if (ShowDocumentWindow(filePath))
                {
                    // Zero means the file was already open and its window was brought forward, not
                    // that opening failed.
                    return 0;
                }

                var openParameters = new OpenParameters(filePath);
                FindCreateDocumentContainer().Document_Open(filePath, openParameters);
                count++;
            }

            return count;
        }

        /// <summary>Shows the window which has the designated fileName.</summary>
        /// <param name="fileName">The full path to the file.</param>
        /// <returns>The result when scanning whether the document is in a window.</returns>
        public bool ShowDocumentWindow(string fileName)
        {
            if (_viewManager == null)
            {
                return false;
            }

            foreach (var windowModel in _viewManager.IterateViewModels<WindowMainBaseModel>())
            {
                // The first window holding the document wins; its page is selected before the
                // window is activated, so the right page shows when it comes forward.
                var index = windowModel.Document_Find<IPageDocument>(fileName);
                if (index != -1)
                {
                    windowModel.PageIndex = index;
                    _viewManager.ActivateView<WindowMainBaseModel>(windowModel);
                    return true;
                }
            }

            return false;
        }

        /// <summary>Shows the window which has the page reference.</summary>
        /// <param name="page">The page reference to be found in window.</param>
        /// <returns>The result when scanning whether the document is in a window.</returns>
        public bool ShowDocumentWindow<TPage>(TPage page)
            where TPage : class, IPage
        {
            if (_viewManager == null)
            {
                return false;
            }

            foreach (var windowModel in _viewManager.IterateViewModels<WindowMainBaseModel>())
            {
                // Same search as the file-name overload, but matching by page reference of type
                // TPage.
                var index = windowModel.Document_Find<TPage>(page);
                if (index != -1)
                {
                    windowModel.PageIndex = index;
                    _viewManager.ActivateView<WindowMainBaseModel>(windowModel);
                    return true;
                }
            }

            return false;
        }

        /// <summary>Enumerates the instanced document pages.</summary>
        public IEnumerable<TPage> IterateDocuments<TPage>() where TPage : IPage
        {
            // As an iterator, this null check runs only when enumeration starts, not when the
            // method is called.
            if (_viewManager == null)
            {
                yield break;
            }

            foreach (var windowModel in _viewManager.IterateViewModels<WindowMainBaseModel>())
            {
                // Pages of other types in each window are skipped; the order follows windows, then
                // their pages.
                foreach (var documentPageModel in windowModel.Pages.OfType<TPage>())
                {
                    yield return documentPageModel;
                }
            }
        }

        /// <summary>
        /// Refresh the window list.
        /// </summary>
        public void RefreshWindowLists()
        {
            // The refresh is queued at background priority, so it runs after the current work on
            // the UI thread and never inside the caller's call.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(_RefreshWindowLists));
        }

        /// <summary>
        /// Refresh the window list.
        /// </summary>
        private void _RefreshWindowLists()
        {
            if (_viewManager == null)
            {
                return;
            }

            foreach (var windowModel in _viewManager.IterateViewModels<IPageContainer>())
            {
                windowModel.Windows_Changed();
            }
        }

        /// <summary>
        /// Checks whether the start page needs to be churched.
        /// </summary>
        public void CheckOpenWindows()
        {
            // Queued at background priority so the check sees window changes the caller is still
            // making on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(_CheckOpenWindows));
        }

        /// <summary>
        /// Closes the windows which only show the start page, unless a single window is open.
        /// </summary>
        private void _CheckOpenWindows()
        {
            if (_viewManager == null)
            {
                return;
            }

            // A lone window is kept even when it shows only the start page, so the application
            // never closes its last window this way.
            if (OpenWindows.Count == 1)
            {
                return;
            }

            // The list is copied first because closing a view changes the view manager's
            // collection while it would be enumerated.
            var closeWindows = OpenWindows.Where(dc => dc.Pages.Count == 1 && dc.Pages[0] is PageStartModel).ToList();
            if (closeWindows.Count > 0 && closeWindows.Count == OpenWindows.Count)
            {
                closeWindows.RemoveAt(0);
            }
            foreach (var window in closeWindows)
            {
                _viewManager.CloseView(null, window);
            }
        }

        /// <summary>
        /// Closes all the windows.
        /// </summary>
        public void CloseAllWindows()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(_CloseAllWindows));
        }

        /// <summary>
        /// Closes all the windows.
        /// </summary>
        private void _CloseAllWindows()
        {
            if (_viewManager == null)
            {
                return;
            }

            // Copied first so closing views does not change the collection being enumerated.
            var closeWindows = OpenWindows.ToList();
            foreach (var window in closeWindows)
            {
                _viewManager.CloseView(null, window);
            }
        }

        /// <summary>Initialise the application.</summary>
        void IScopeApplication.InitialiseApplication()
        {
            var settings = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
            _viewManager = ApplicationInstance.Current.Services.Locate<IViewManagerService>();
            // The read-only view is created once here and wraps the live list, so OpenWindows is
            // null until this runs.
            _openWindowsView = new ReadOnlyCollection<IPageContainer>(_openWindows);

            // The window mode is read once at start-up; a later settings change does not affect
            // this instance.
            _windowMode = settings.UserSettings.GetValue("Appearance/WindowMode", WindowMode.MultiDocument);
        }

        /// <summary>Starts the appliation, after the display is setup.</summary>
        void IScopeApplication.StartApplication()
        {
        }

        /// <summary>Exits the application.</summary>
        void IScopeApplication.CloseApplication(Exception expError)
        {
            // Clearing the view manager makes every other member return early, return null or
            // return -1 during and after shutdown.
            _viewManager = null;
        }

        /// <summary>
        /// Find or create the docment container for showing new documents.
        /// </summary>
        /// <returns>The container to show documents.</returns>
        private WindowMainBaseModel FindCreateDocumentContainer()
        {
            if (_viewManager == null)
            {
                return null;
            }

            WindowMainBaseModel documentContainer;
            if (_windowMode == WindowMode.SingleDocument)
            {
                // In single-document mode only an empty window is reused, so each document gets
                // its own window.
                documentContainer = _viewManager.FindView<WindowMainSingleModel>(m => m.PageCount == 0);
                if (documentContainer == null)
                {
                    documentContainer = _viewManager.ShowView<WindowMainSingleModel>();
                }
            }
            else
            {
                // In multi-document mode the first window found is reused whatever it holds.
                documentContainer = _viewManager.FindView<WindowMainMultiModel>(m => true);
                if (documentContainer == null)
                {
                    documentContainer = _viewManager.ShowView<WindowMainMultiModel>();
                }
            }

            return documentContainer;
        }

        /// <summary>
        /// Find or create the main choice window.
        /// </summary>
        /// <returns>The window which has been activated.</returns>
        private TWindow FindCreateWindow<TWindow>() where TWindow : WindowMainBaseModel, new()
        {
            if (_viewManager == null)
            {
                return null;
            }

            // Any existing window of the type is reused and shown again rather than creating a
            // second one.
            var windowModel = _viewManager.FindView<TWindow>(m => true);
            if (windowModel != null)
            {
                _viewManager.ShowViewExisting(windowModel);
            }
            else
            {
                windowModel = _viewManager.ShowView<TWindow>();
            }

            // Runs for both reused and new windows so the start page state is checked each time.
            windowModel.DocumentPages_CheckStart();
            return windowModel;
        }
    }
}
