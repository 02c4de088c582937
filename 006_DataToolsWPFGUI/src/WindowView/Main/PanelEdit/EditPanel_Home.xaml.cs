/*
 * Code-behind for the home panel: whenever the control gets a new visual parent, it shows the
 * hosting window's icon in imgAppIcon, provided a window is found.
 */
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    public partial class EditPanel_Home : System.Windows.Controls.UserControl
    {
        public EditPanel_Home()
        {
            this.InitializeComponent();
        }


        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            var window = this.FindVisualParent<Window>();
            if (window != null)
            {
                imgAppIcon.Source = window.Icon;
            }

            base.OnVisualParentChanged(oldParent);
        }
    }
}
