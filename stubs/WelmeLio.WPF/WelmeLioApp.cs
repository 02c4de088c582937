// Replacement for the framework's WPF application class (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using WelmeLio.Core.MVVM.Helper;

namespace WelmeLio.ApplicationCore.WPF
{
    /// <summary>
    /// The programs' Application. On startup it creates the program's bootstrap and runs its
    /// steps in order with the command-line arguments: RegisterStartupServices, RegisterServices,
    /// (scoped services initialised), RegisterViews, StartApplication (scoped services told the
    /// application started); on exit CloseApplication with the error that ended it, if any.
    /// </summary>
    public abstract class WelmeLioApp : Application
    {
        private BootStrapBase _bootStrap;
        private Mutex _instanceMutex;
        private bool _closed;

        protected WelmeLioApp()
        {
            // Relay commands follow WPF's requery signal.
            RelayCommand.RequerySuggestedAdd = handler => CommandManager.RequerySuggested += handler;
            RelayCommand.RequerySuggestedRemove = handler => CommandManager.RequerySuggested -= handler;
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        /// <summary>The program's bootstrap: its services, views and start.</summary>
        protected abstract BootStrapBase CreateBootStrap();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The Windows code pages (windows-1252, IBM437, ...) for the programs' encoding lists.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // The first instance of a program on this machine session holds the named mutex.
            _instanceMutex = new Mutex(true, "WelmeLioApp." + GetType().FullName, out bool firstInstance);

            _bootStrap = CreateBootStrap();
            _bootStrap.RegisterStartupServices();
            _bootStrap.RegisterServices();
            _bootStrap.InitialiseApplication();

            var viewManager = ApplicationInstance.Current.Services.Locate<IViewManagerService>();
            _bootStrap.RegisterViews(viewManager);
            _bootStrap.StartApplication(viewManager, firstInstance, e.Args ?? Array.Empty<string>());
            _bootStrap.NotifyApplicationStarted();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                Close(null);
            }
            finally
            {
                _instanceMutex?.Dispose();
                base.OnExit(e);
            }
        }

        /// <summary>An error nothing handled ends the application: the bootstrap closes it with that error.</summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Close(e.Exception);
        }

        /// <summary>Runs the bootstrap's CloseApplication once.</summary>
        private void Close(Exception error)
        {
            if (_closed || _bootStrap == null)
            {
                return;
            }
            _closed = true;
            _bootStrap.CloseApplication(error, false);
        }
    }
}
