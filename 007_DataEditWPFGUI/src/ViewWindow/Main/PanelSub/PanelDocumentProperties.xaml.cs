/*
 * Code-behind for the document properties panel: builds the XAML content and exposes its data
 * context as PanelDocumentPropertiesModel, or null for any other type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    /// <summary>
    /// Interaction logic for PanelDocumentProperties.xaml
    /// </summary>
    public partial class PanelDocumentProperties
    {
        public PanelDocumentProperties()
        {
            InitializeComponent();
        }

        public PanelDocumentPropertiesModel ViewModel => DataContext as PanelDocumentPropertiesModel;
    }
}
