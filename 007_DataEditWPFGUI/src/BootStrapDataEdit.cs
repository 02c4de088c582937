using System;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer;
using DataEdit.Engine.Contract;
using DataEdit.Engine.Service;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Macro.Migration;
using DataEdit.WPFGUI.Services;
using DataEdit.WPFGUI.ViewWindow.CommandEdit;
using DataEdit.WPFGUI.ViewWindow.EditCleaner;
using DataEdit.WPFGUI.ViewWindow.GraphViewer;
using DataEdit.WPFGUI.ViewWindow.Main;
using DataEdit.WPFGUI.ViewWindow.Options;
using DataEdit.WPFGUI.ViewWindow.PagePerRow;
using DataEdit.WPFGUI.ViewWindow.PrintPreview;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit;
using DataEdit.WPFGUI.ViewWindow.ViewSetSelect;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Local;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace DataEdit.WPFGUI
{
    /// <summary>
    /// Bootstrap for the editor. It registers the editor's product, resource, window manager and
    /// visual services and its views, then shows the main window and opens the files given at
    /// launch.
    /// </summary>
    public class BootStrapDataEdit : BootStrapWPF
    {
        public override void RegisterStartupServices()
        {
            // Registered ahead of the base call, so it is in place while the base registers its
            // own startup services.
            RegisterScopedService<IAppProductService, AppProductDataEditService>();
            base.RegisterStartupServices();
        }

        public override void RegisterServices()
        {
            RegisterScopedService<IDataEditResourceService, DataEditResourceService>();
            RegisterScopedService<IDataEditWindowManagerService, DataEditWindowManagerService>();
            // The engine's licence limits (the Lite row limit on save and copy) are read through it.
            RegisterScopedService<IDataEditLicenseService, DataEditLicenseService>();
            RegisterScopedService<IAppVisualService, DataEditAppVisualService>();

            // Register MVVM WPF GUI services.
            base.RegisterServices();
        }

        /// <summary>
        /// Maps each view model to its window type. A model must be registered here before the
        /// view manager can show it.
        /// </summary>
        public override void RegisterViews(IViewManagerService viewManager)
        {
            // Main
            viewManager.Register<WindowMainSingleModel, WindowMainSingle>();
            viewManager.Register<WindowMainMultiModel, WindowMainMulti>();

            // Editor windows
            viewManager.Register<WindowPagePerRowModel, WindowPagePerRow>();
            viewManager.Register<WindowEditSchemaModel, WindowEditSchema>();
            viewManager.Register<WindowEditViewLayoutModel, WindowEditViewLayout>();
            viewManager.Register<WindowViewSetSelectModel, WindowViewSetSelect>();
            viewManager.Register<WindowEditCommandsModel, WindowEditCommands>();
            viewManager.Register<WindowOptionsModel, WindowOptions>();
            viewManager.Register<WindowPrintPreviewModel, WindowPrintPreview>();
            viewManager.Register<WindowEditCleanerModel, WindowEditCleaner>();
            viewManager.Register<WindowGraphViewerModel, WindowGraphViewer>();

            // Share Library
            viewManager.Register<WindowImportTextModel, WindowImportText>();
            viewManager.Register<WindowImportCSVModel, WindowImportCSV>();
            viewManager.Register<WindowExportTextModel, WindowExportText>();
            viewManager.Register<WindowEditDataProfileModel, WindowEditDataProfile>();
            viewManager.Register<WindowTableEditorModel, WindowTableEditor>();
            viewManager.Register<WindowTableViewerModel, WindowTableViewer>();

            // Register the base defaults.
            base.RegisterViews(viewManager);
        }

        /// <summary>
        /// The first instance migrates the settings of the older editor once. The main window of
        /// the window mode is shown (or brought forward), then each file given is opened.
        /// </summary>
        public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
        {
            if (bFirstInstance)
            {
                MigrateGarridorCSVEditorMacros.MigrateMaster();
            }

            IDataEditWindowManagerService windowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            windowManager.EnsureMainWindow();
            windowManager.OpenDocuments(astrArguments, new CommandLineParsed(astrArguments));
        }

        public override void CloseApplication(Exception expError, bool slaveExit)
        {
            base.CloseApplication(expError, slaveExit);
        }
    }
}
