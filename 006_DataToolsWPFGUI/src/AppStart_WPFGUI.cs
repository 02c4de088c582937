/*
 * Boots the WPF application: the App class hands the framework a BootStrapDataTools, which
 * registers this tool's services and view-to-window pairs and then defers to the base bootstrap
 * for the rest. When the application starts, it brings up the main window, reusing one that is
 * already open rather than creating a second.
 */
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.Services;
using DataTools.WPFGUI.WindowView.Main;
using System;
using System.Windows;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;

namespace DataTools.WPFGUI
{
    public partial class App : WelmeLioApp
    {
        public App()
            : base()
        {
        }
        /// <summary>
        /// The base application uses the returned bootstrap for service registration, view
        /// registration and startup.
        /// </summary>
        protected override BootStrapBase CreateBootStrap()
        {
            return new BootStrapDataTools();
        }
    }
    public class BootStrapDataTools : BootStrapWPF
    {
        public override void RegisterStartupServices()
        {
            // The product service is registered before the base startup services, so it is already
            // in place when those run.
            this.RegisterScopedService<IAppProductService, AppProductDataToolsService>();
            base.RegisterStartupServices();
        }

        public override void RegisterServices()
        {
            this.RegisterScopedService<IDataToolsResourceService, DataToolsResourceService>();
            this.RegisterScopedService<IDataToolsWindowManagerService, DataToolsWindowManagerService>();
            this.RegisterScopedService<IAppVisualService, DataToolsAppVisualService>();
            base.RegisterServices();
        }

        /// <summary>
        /// Each pair maps a view model type to the window that displays it; ShowView and FindView
        /// later look windows up through these pairs.
        /// </summary>
        public override void RegisterViews(IViewManagerService viewManager)
        {
            viewManager.Register<WindowMainModel, WindowMain>();
            viewManager.Register<WindowView.Options.WindowOptionsModel, WindowView.Options.WindowOptions>();
            viewManager.Register< WindowEditDataProfileModel, WindowEditDataProfile>();
            base.RegisterViews(viewManager);
        }

        public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
        {
            WindowMainModel winMain = null;
            // The predicate accepts every candidate, so the first open main-window model found is
            // taken.
            winMain = viewManager.FindView<WindowMainModel>((win) => { return true; });
            if (winMain != null)
            {
                // An existing main window is shown again and no second one is created.
                viewManager.ShowViewExisting<WindowMainModel>(winMain);
                return;
            }
            winMain = viewManager.ShowView<WindowMainModel>();
        }
        public override void CloseApplication(Exception expError, bool slaveExit)
        {
            base.CloseApplication(expError, slaveExit);
        }
    }
}
