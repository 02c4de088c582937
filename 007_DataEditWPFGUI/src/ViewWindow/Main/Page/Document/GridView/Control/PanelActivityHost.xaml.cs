using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Extensions;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Control
{
    /// <summary>
    ///     Hosts the activity panel UI element of a document view.
    /// </summary>
    /// <remarks>
    ///     The PanelActivityHost class is intended to serve as a container for activity panels within the
    ///     user interface. It initializes its view on construction.
    /// </remarks>
    public partial class PanelActivityHost : UserControl
    {
        /// <summary>
        ///     Initialises a new instance of the PanelActivityHost class.
        /// </summary>
        public PanelActivityHost()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Handles preview mouse down events on the stack panel to expand the document view if the click does not
        ///     originate from a button.
        /// </summary>
        /// <remarks>
        ///     This method expands the activity panel if the user clicks directly on the stack panel,
        ///     unless they click a button within it. This allows for custom behavior when the panel itself is clicked
        ///     while ignoring clicks on nested controls.
        /// </remarks>
        /// <param name="sender">
        ///     The object that raised the event, typically the stack panel.
        /// </param>
        /// <param name="e">
        ///     The event data containing information about the mouse button event and the original event source.
        /// </param>
        private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignore Button Click
            if (e.OriginalSource is DependencyObject dep && dep.FindVisualParent<Button>() != null)
            {
                // Clicks on buttons inside a tab header are left to the button and do not expand
                // the panel.
                return;
            }

            // Expand
            if (DataContext is IDocumentView docView)
            {
                // A click on a tab header expands the collapsed activity panel.
                docView.ActivityPanelCollapsed = false;
            }
        }
    }
}
