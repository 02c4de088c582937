// Replacement for the framework's application-scope contract (WelmeLio.ApplicationCore.Boot); called members only.
using System;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>
    /// A service that takes part in the application's life: told when it initialises, has started
    /// and closes.
    /// </summary>
    public interface IScopeApplication
    {
        void InitialiseApplication();

        void StartApplication();

        /// <summary>expError is set when the application closes on an unhandled exception.</summary>
        void CloseApplication(Exception expError);
    }
}
