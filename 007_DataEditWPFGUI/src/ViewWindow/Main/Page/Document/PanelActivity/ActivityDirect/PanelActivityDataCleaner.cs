using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    /// <summary>Code behind for control PanelActivityDataCleaner</summary>
    public partial class PanelActivityDataCleaner
    {
        /// <summary>Initializes a new instance of the <see cref="PanelActivityDataCleaner" /> class.</summary>
        public PanelActivityDataCleaner()
        {
            // This control registers no messages, so it needs no cleanup on unload.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the datacontext as easier to type view model
        /// </summary>
        public PanelActivityDataCleanerModel ViewModel => DataContext as PanelActivityDataCleanerModel;
    }
}
