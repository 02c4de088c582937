/*
 * Boots this WPF tool through the WelmeLio application framework. App hands the framework a
 * BootStrapLicenseTool, which registers this tool's environment, product, resource and visual
 * services as scoped services, maps the main window model to its view, and opens that window at
 * start. Startup services are added after the base startup set, while the template services are
 * added before the base MVVM services. If a main window model already exists at start, that view
 * is shown again and no second window is opened.
 */
using System;
using System.Windows;
using DataApp.Shared.Engine;
using DataEdit.Extensions.WPFGUI.Contract;
using DataEdit.Extensions.WPFGUI.Helper;
using DataEdit.Extensions.WPFGUI.Services;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace DataEdit.Extensions.WPFGUI
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App : WelmeLioApp
    {
        #region Constructors

        public App()
        {
        }

        /// <summary>
        ///     Initialises a new bootstrap instance based on the services to be registered.
        /// </summary>
        protected override BootStrapBase CreateBootStrap()
        {
            // The framework builds services and views through the returned bootstrap, so every
            // registration below comes from this choice.
            return new BootStrapLicenseTool();
        }
        #endregion
    }

    public class BootStrapLicenseTool : BootStrapWPF
    {
        public override void RegisterStartupServices()
        {
            base.RegisterStartupServices();

            // Register the services.
            RegisterScopedService<IAppEnvironmentService, AppEnvironmentEditService>();
            RegisterScopedService<IAppProductService, AppDataEditExtensionsService>();
        }

        public override void RegisterServices()
        {
            // Template Services
            RegisterScopedService<IDataEditResourceService, DataEditResourceService>();
            RegisterScopedService<IAppVisualService, DataEditAppVisualService>();

            // Register MVVM WPF GUI services.
            base.RegisterServices();
        }

        public override void RegisterViews(IViewManagerService viewManager)
        {
            // Main
            viewManager.Register<ViewWindow.Main.WindowMainModel, ViewWindow.Main.WindowMain>();

            // Register the base defaults.
            base.RegisterViews(viewManager);
        }

        public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance,
            string[] astrArguments)
        {
            // Main
            ViewWindow.Main.WindowMainModel main = null;

            // Find existing Main from a prior life.
            main = viewManager.FindView<ViewWindow.Main.WindowMainModel>(m => true);
            // The predicate accepts any model, so any main window that already exists counts as a
            // prior instance; it is brought forward and no new one is made.
            if (main != null)
            {
                viewManager.ShowViewExisting(main);
                return;
            }

            // No main window exists yet, so a new one is shown with a null argument.
            main = viewManager.ShowView<ViewWindow.Main.WindowMainModel>(null);
        }

        public override void CloseApplication(Exception expError, bool slaveExit)
        {
            base.CloseApplication(expError, slaveExit);
        }
    }
}
