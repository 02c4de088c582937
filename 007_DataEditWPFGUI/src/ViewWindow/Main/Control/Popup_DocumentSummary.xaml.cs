using System.Windows.Controls.Primitives;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    /// <summary>
    /// The status bar popup that shows a summary of the current document; it opens and closes with the page.
    /// </summary>
    public partial class Popup_DocumentSummary : Popup
    {
        public Popup_DocumentSummary()
        {
            InitializeComponent();
        }
    }
}
