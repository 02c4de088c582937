/*
 * Sets up how the two-sided preview panel looks when it is constructed. The source and target
 * grids get a colour scheme built on a transparent base, and the source and target text editors
 * get the application theme. Each step looks up the visual service from the current zone
 * application's services and runs only when that service has the needed type, so the panel still
 * builds, unstyled, when it does not.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.WPFGUI.Theming.Interface;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.Exchange.Source;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using DataStream.WPFGUI.WindowView;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Main;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.SourceManagement;
using DataStream.Engine.Job.TargetManagement;
using DataStream.Engine.Job;
using DataStream.WPFGUI.Services;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using ICSharpCode.AvalonEdit;
using DataApp.Shared.Engine.DataClean.Monitor;

namespace DataStream.WPFGUI.WindowView.Preview.Panels
{
	/// <summary>
	/// Interaction logic for DataPreviewDual.xaml
	/// </summary>
	public partial class DataPreviewDual : UserControl
	{
		public DataPreviewDual()
		{
			InitializeComponent();

			// The `as` cast gives null unless the located service is a DataStreamAppVisualService,
			// and then the grid colour schemes are left as they are.
			var sev = ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataStreamAppVisualService;
			if (sev is not null)
			{
				gridViewSource.ColorScheme = sev.CreateColorSchema(Colors.Transparent);
				gridViewTarget.ColorScheme = sev.CreateColorSchema(Colors.Transparent);
			}

            // This second lookup is independent of the first: the theme is applied whenever the
            // service implements IThemeColorSupplier, whether or not the cast above succeeded. Any
            // theme colour that GetThemeColor returns as null falls back to the default Color
            // value through GetValueOrDefault.
            if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is IThemeColorSupplier supplier)
            {
				// Both editors get the same dark-mode flag and the same Background, Foreground and
				// Gray.S05 colours, so the two panes match.
				ThemeHelper.ApplyTheme(textEditorSource, supplier.DarkMode,
					supplier.GetThemeColor("Background").GetValueOrDefault(),
					supplier.GetThemeColor("Foreground").GetValueOrDefault(),
					supplier.GetThemeColor("Gray.S05").GetValueOrDefault());

				ThemeHelper.ApplyTheme(textEditorTarget, supplier.DarkMode,
					supplier.GetThemeColor("Background").GetValueOrDefault(),
					supplier.GetThemeColor("Foreground").GetValueOrDefault(),
					supplier.GetThemeColor("Gray.S05").GetValueOrDefault());
			}
		}
	}
}
