// Replacement for the framework's bootstrap base (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using System.Linq;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace WelmeLio.ApplicationCore.Boot
{
    /// <summary>
    /// The start sequence of a program. The host calls, in this order: RegisterStartupServices,
    /// RegisterServices, RegisterViews, StartApplication; and CloseApplication at the end.
    /// Scoped services that take part in the application's life (IScopeApplication) are told
    /// when it is initialised, started and closed.
    /// </summary>
    public abstract class BootStrapBase
    {
        /// <summary>Registers a service that takes part in the application's life (IScopeApplication).</summary>
        protected void RegisterScopedService<TInterface, TImplementation>()
            where TImplementation : class, TInterface, new()
        {
            ApplicationInstance.Current.Services.RegisterScopedService<TInterface, TImplementation>();
        }

        /// <summary>Services the rest of the start depends on (product, environment, facilities...).</summary>
        public virtual void RegisterStartupServices()
        {
        }

        /// <summary>The program's own services.</summary>
        public virtual void RegisterServices()
        {
        }

        /// <summary>Pairs the view models with their views.</summary>
        public virtual void RegisterViews(IViewManagerService viewManager)
        {
        }

        /// <summary>Tells the scoped services that the services are in place.</summary>
        public virtual void InitialiseApplication()
        {
            foreach (var scope in ScopedServices())
            {
                scope.InitialiseApplication();
            }
        }

        /// <summary>Shows the first view and opens what the arguments name.</summary>
        public virtual void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
        {
        }

        /// <summary>Tells the scoped services that the application has started.</summary>
        public virtual void NotifyApplicationStarted()
        {
            foreach (var scope in ScopedServices())
            {
                scope.StartApplication();
            }
        }

        /// <summary>Tells the scoped services that the application closes (expError: the error that ends it, if any).</summary>
        public virtual void CloseApplication(Exception expError, bool slaveExit)
        {
            foreach (var scope in ScopedServices().Reverse())
            {
                try
                {
                    scope.CloseApplication(expError);
                }
                catch (Exception)
                {
                    // One service failing to close must not keep the others from closing.
                }
            }
        }

        private static IScopeApplication[] ScopedServices()
        {
            return ApplicationInstance.Current.Services.ScopedServices().OfType<IScopeApplication>().ToArray();
        }
    }
}
