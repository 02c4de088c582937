/*
 * Builds the remote-fill cell tool panel and tints its two template editors with the application's
 * theme colors.
 */
using WelmeLio.Core.WPFGUI.TextEditor.Controls.Helper;
using WelmeLio.Core.WPFGUI.Visuals.Interface;

using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools;
public partial class SubCellTools_FillRemote
	: UserControl
{
	public SubCellTools_FillRemote()
	{
		// Runs first, since it creates the editor fields themed below.
		this.InitializeComponent();

		// Theming is skipped if the visual service is absent or supplies no theme colors.
		if (WelmeLio.Core.Architecture.ZoneManager.ZoneApplication.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() is IThemeColorSupplier color)
		{
			// A color missing from the theme falls back to its type's default value.
			ThemeHelper.ApplyTheme(this.templateEditorURL, color.DarkMode, color.GetThemeColor("Background").GetValueOrDefault(), color.GetThemeColor("Foreground").GetValueOrDefault(), color.GetThemeColor("Gray.S05").GetValueOrDefault());
			ThemeHelper.ApplyTheme(this.templateEditorBody, color.DarkMode, color.GetThemeColor("Background").GetValueOrDefault(), color.GetThemeColor("Foreground").GetValueOrDefault(), color.GetThemeColor("Gray.S05").GetValueOrDefault());
		}
	}

	/// <summary>
	/// Null when DataContext is unset or of another type, so callers must check.
	/// </summary>
	public SubCellTools_FillRemoteModel? ViewModel => this.DataContext as SubCellTools_FillRemoteModel;
}
