/*
 * Code-behind for the summary panel: it builds the XAML components, then gives the summary grid
 * the colour scheme of the application's visual service when that service is the DataEdit
 * implementation. The view model is read from DataContext.
 */
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using DataApp.Shared.WPFGUI.Services;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    /// <summary>
    /// Interaction logic for PanelActivitySummary.xaml
    /// </summary>
    public partial class PanelActivitySummary : UserControl
    {
        /// <summary>
        /// Construction
        /// </summary>
        public PanelActivitySummary()
        {
            // This must run first, because gridSummary only exists once the components are built
            // and its ColorScheme is set on the next lines.
            InitializeComponent();

            if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService confService)
                gridSummary.ColorScheme = confService.Scheme;

        }

        /// <summary>
        /// Gets the Host View Model Instance
        /// </summary>
        public PanelActivitySummaryModel ViewModel => DataContext as PanelActivitySummaryModel;
    }
}
