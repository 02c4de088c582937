/*
 * Code-behind for a preview control that, once its XAML is loaded, styles its grid and its text
 * editor from the application's visual service. The grid gets a colour scheme only when that
 * service is a DataToolsAppVisualService, and the editor gets theme colours only when it is an
 * IThemeColorSupplier. Each step is skipped when the cast fails.
 */
using DataTools.WPFGUI.ViewControl.PreviewSource;
using DataTools.WPFGUI.ViewControl.PreviewVirtual.Model;
using DataTools.WPFGUI.Services;

using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using WelmeLio.Core.WPFGUI.Theming.Interface;

using System.Windows;
using System.Windows.Controls;
using WelmeLio.Core.Architecture.EntityRelationship;

namespace DataTools.WPFGUI.ViewControl.PreviewSource
{
    /// <summary>Control to preview the data from a source.</summary>
    public partial class DataPreviewDual : UserControl
    {
        #region Construct

        /// <summary>Initializes a new instance of the <see cref="DataPreviewDual"/> class.</summary>
        public DataPreviewDual()
        {
            // Must run first, because gridViewSource and textEditorSource are created by the XAML.
            this.InitializeComponent();

            var colorProvider = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataToolsAppVisualService;
            if (colorProvider != null) this.gridViewSource.ColorScheme = colorProvider.CreateColorSchema(System.Windows.Media.Colors.Transparent);

            // The same service is cast a second time. A theme colour that is not found falls back
            // to the default Color value.
            var colorSuppler = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as IThemeColorSupplier;
            if (colorSuppler != null)
            {
                ThemeHelper.ApplyTheme(
                    this.textEditorSource,
                    colorSuppler.DarkMode,
                    colorSuppler.GetThemeColor("Background").GetValueOrDefault(),
                    colorSuppler.GetThemeColor("Foreground").GetValueOrDefault(),
                    colorSuppler.GetThemeColor("Gray.S05").GetValueOrDefault());
            }
        }
        #endregion
    }
}
