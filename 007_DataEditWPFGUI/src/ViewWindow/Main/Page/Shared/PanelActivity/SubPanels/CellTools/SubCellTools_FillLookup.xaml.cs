/*
 * Code-behind for the lookup fill control. After loading its XAML, it applies the colour scheme to
 * gridView only when the located visual service is a DataEditAppVisualService. ViewModel casts
 * DataContext and is null for any other type.
 */
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using DataApp.Shared.WPFGUI.Services;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools
{
    /// <summary>
    /// Interaction logic for SubCellTools_FillLookup.xaml
    /// </summary>
    public partial class SubCellTools_FillLookup : UserControl
    {
        public SubCellTools_FillLookup()
        {
            InitializeComponent();

            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService appVisual)
                this.gridView.ColorScheme = appVisual.Scheme;
        }

        public SubCellTools_FillLookupModel ViewModel => DataContext as SubCellTools_FillLookupModel;
    }
}
