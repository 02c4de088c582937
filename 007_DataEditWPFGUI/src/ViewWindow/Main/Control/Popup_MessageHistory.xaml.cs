using System.Windows.Controls.Primitives;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    /// <summary>
    /// The status bar popup that shows the earlier notifications of the current document; it opens and closes with the page.
    /// </summary>
    public partial class Popup_MessageHistory : Popup
    {
        public Popup_MessageHistory()
        {
            InitializeComponent();
        }
    }
}
