using System.Windows.Controls.Primitives;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    /// <summary>
    /// The status bar popup that shows the number summary of the selected range; it opens and closes with the page.
    /// </summary>
    public partial class Popup_RangeSummary_Numbers : Popup
    {
        public Popup_RangeSummary_Numbers()
        {
            InitializeComponent();
        }
    }
}
