namespace DataStream.WPFGUI
{
	using System;
	using DataStream.WPFGUI.Contract;
	using DataStream.WPFGUI.Services;
	using WelmeLio.ApplicationCore.Boot.Interfaces;
	using WelmeLio.ApplicationCore.WPF;
	using WelmeLio.ApplicationCore.WPF.Interfaces;
	using WelmeLio.ApplicationCore.WPF.Services;
	using WelmeLio.Core.Architecture.ZoneManager;
	using WelmeLio.Core.MVVM.EntityRelationship.Service;
	using WelmeLio.Core.WEB.Interface;
	using WelmeLio.Core.WEB.Service;
	using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
	using DataStream.WPFGUI.WindowView.EditorScript;
	using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
	using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
	using DataStream.WPFGUI.WindowView.Main;
	using DataStream.WPFGUI.WindowView.Options;
	using DataStream.WPFGUI.WindowView.Preview;
	using DataStream.WPFGUI.WindowView.ExecuteJob;

	/// <summary>
	/// Registers this application's services and views, then opens the main window and any job or
	/// cleaning file given at launch.
	/// </summary>
	public class BootStrapDataStream : BootStrapWPF
	{
		public override void RegisterStartupServices()
		{
			// Load first so the view is updated correctly
			ZoneApplication.Current.Services.RegisterService<IAppProductService, AppProductDataStreamService>(false);

			// Start the normal processes
			base.RegisterStartupServices();
		}

		public override void RegisterServices()
		{
			// Load first so the view is updated correctly
			ZoneApplication.Current.Services.RegisterService<IInternetEnvironmentService, InternetEnvironmentService>(false);
			ZoneApplication.Current.Services.RegisterService<ICleanerResourceService, CleanerResourceService>(false);
			ZoneApplication.Current.Services.RegisterService<IAppVisualService, DataStreamAppVisualService>(false);
			ZoneApplication.Current.Services.RegisterService<IAppUpdateService, AppUpdateService>(true);

			// Start the normal processes
			base.RegisterServices();
		}

		public override void RegisterViews(IViewManagerService viewManager)
		{
			// Load our views into the model
			viewManager.Register<WindowMainModel, WindowMain>();
			viewManager.Register<WindowPreviewModel, WindowPreview>();
			viewManager.Register<WindowExecuteJobModel, WindowExecuteJob>();

			// Share Library
			viewManager.Register<WindowEditorTokenModel, WindowEditorToken>();
			viewManager.Register<WindowEditorScriptModel, WindowEditorScript>();
			viewManager.Register<WindowTableEditorModel, WindowTableEditor>();
			viewManager.Register<WindowImportCSVModel, WindowImportCSV>();
			viewManager.Register<WindowOptionsModel, WindowOptions>();

			// Start the normal processes
			base.RegisterViews(viewManager);
		}

		/// <summary>
		/// Only the first argument is read as a file, and any further arguments are ignored.
		/// </summary>
		public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
		{
			// Open the default or load the job
			string strFile = string.Empty;
			WindowMainModel expWindowMain = null;

			// Work out if file
			if (astrArguments.Length > 0)
			{
				strFile = astrArguments[0];
			}

			// Work out if we have a main window open already
			expWindowMain = viewManager.FindView<WindowMainModel>((m) => true);
			if (expWindowMain != null)
			{
				viewManager.ShowViewExisting(expWindowMain);
			}
			else
			{
				expWindowMain = viewManager.ShowView<WindowMainModel>(null);
			}

			// See if we have a file argument and open it
			if (!string.IsNullOrEmpty(strFile))
			{
				// Look at our types and call various targets
				switch (System.IO.Path.GetExtension(strFile).ToLower())
				{
					// The extension is lower-cased, so matching ignores case. Any other extension
					// leaves just the main window shown, with nothing loaded.
					case ".datajob":
						expWindowMain.Job_Open(strFile);
						break;

					case ".dataclean":
						expWindowMain.Cleaner_Open(strFile);
						break;
				}
			}
		}

		public override void CloseApplication(Exception expError, bool slaveExit)
		{
			// Now close the app
			base.CloseApplication(expError, slaveExit);
		}
	}
}
