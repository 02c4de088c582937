/*
 * Applies visual styling to the preview control when it is built. After the XAML loads, it looks
 * up the application's visual service and checks which interfaces that service implements.
 * Depending on the result, it gives the grid a colour scheme, applies theme colours to the source
 * text editor, or both.
 */
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataTools.WPFGUI.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using WelmeLio.Core.WPFGUI.Theming.Interface;
using System.Windows.Controls;
using System.Windows.Media;

namespace DataTools.WPFGUI.ViewControl.PreviewVirtual
{
	/// <summary>
	/// Interaction logic for DataPreviewVirtual.xaml
	/// </summary>
	public partial class DataPreviewVirtual
		: UserControl
	{
		public DataPreviewVirtual()
		{
			// This must run first because gridViewSource and textEditorSource are named elements
			// that the generated XAML code creates.
			InitializeComponent();

			// The pattern match succeeds only when the registered service is
			// DataToolsAppVisualService; otherwise the grid keeps its default scheme.
			if(ApplicationInstance.Current.Services.Locate<IAppVisualService>() is DataToolsAppVisualService visualService)
			{
				gridViewSource.ColorScheme = visualService.CreateColorSchema(Colors.Transparent);
			}

			// our theming support
			if(ApplicationInstance.Current.Services.Locate<IAppVisualService>() is IThemeColorSupplier themeSupplier)
			{

				// GetValueOrDefault means a theme colour name the supplier cannot resolve falls
				// back to the default Color value instead of throwing.
				ThemeHelper.ApplyTheme(textEditorSource,
				  themeSupplier.DarkMode,
				  themeSupplier.GetThemeColor("Background").GetValueOrDefault(),
				  themeSupplier.GetThemeColor("Foreground").GetValueOrDefault(),
				  themeSupplier.GetThemeColor("Gray.S05").GetValueOrDefault());
			}
		}
	}
}
