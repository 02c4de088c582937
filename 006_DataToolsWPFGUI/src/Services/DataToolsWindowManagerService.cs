/*
 * Tracks open document windows through the application's view manager and closes them on request.
 * OpenWindows rebuilds a cached list only when the view manager's change count differs from the
 * last one seen. It returns a read-only wrapper, created once at initialisation, over that same
 * list, so the wrapper shows each rebuild. Refresh and close requests are queued on the WPF
 * dispatcher at background priority. The view manager reference is set at initialisation and
 * dropped at close.
 */
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace DataTools.WPFGUI.Services
{
    public class DataToolsWindowManagerService : IDataToolsWindowManagerService, IScopeApplication
    {
        private IViewManagerService? _viewManager;

        private readonly List<IDocumentContainer> _openWindows = new List<IDocumentContainer>();
        private ReadOnlyCollection<IDocumentContainer>? _openWindowsView;
        /// <summary>
        /// The view manager version last copied into _openWindows; -1 means no copy has been made
        /// yet.
        /// </summary>
        private int _lastOpenWindowVersion = -1;

        public ReadOnlyCollection<IDocumentContainer> OpenWindows
        {
            get
            {
                if (_viewManager != null && _viewManager.ChangeCount != _lastOpenWindowVersion)
                {
                    _lastOpenWindowVersion = _viewManager.ChangeCount;
                    _openWindows.Clear();
                    _openWindows.AddRange(_viewManager.IterateViewModels<IDocumentContainer>());
                }
                // The wrapper is created in InitialiseApplication, so this property needs
                // initialisation to have run first.
                return _openWindowsView!;
            }
        }

        public int OpenWindowChangeCount
        {
            get
            {
                // -1 means there is no view manager, either before initialisation or after close.
                if (_viewManager == null)
                    return -1;

                return _viewManager.ChangeCount;
            }
        }

        public void RefreshWindowLists()
        {
            // Defer to the WPF dispatcher so the work always runs on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(_RefreshWindowLists));
        }

        private void _RefreshWindowLists()
        {
            if (_viewManager == null)
                return;

            foreach (var window in _viewManager.IterateViewModels<IDocumentContainer>())
            {
            }
        }

        public void CloseAllWindows()
        {
            // Defer to the dispatcher so the views are closed on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(_CloseAllWindows));
        }

        private void _CloseAllWindows()
        {
            if (_viewManager == null)
                return;

            // Loops over a snapshot so that rebuilding the cached list while views close cannot
            // disturb the loop.
            foreach (var window in OpenWindows.ToList())
            {
                _viewManager.CloseView(null, window);
            }
        }

        void IScopeApplication.InitialiseApplication()
        {
            _viewManager = ApplicationInstance.Current.Services.Locate<IViewManagerService>();
            _openWindowsView = new ReadOnlyCollection<IDocumentContainer>(_openWindows);
        }

        void IScopeApplication.StartApplication()
        {
        }

        void IScopeApplication.CloseApplication(Exception? expError)
        {
            // Without the reference, later refresh and close requests return without doing
            // anything, and OpenWindows keeps its last list.
            _viewManager = null;
        }
    }
}
