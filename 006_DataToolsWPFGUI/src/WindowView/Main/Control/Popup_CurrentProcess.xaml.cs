/*
 * Code-behind for a popup whose Expanders are adjusted by two handlers. On load, the first
 * ContentPresenter inside an Expander is stretched across its width. Any mouse press moves
 * keyboard focus to that Expander.
 */
using System.Windows.Controls;
using WelmeLio.Core.WPFGUI.Extensions;

namespace DataTools.WPFGUI.WindowView.Main.Control
{
    public partial class Popup_CurrentProcess
    {
        public Popup_CurrentProcess()
        {
            InitializeComponent();
        }

        private void Expander_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is Expander expanded)
            {
                // The search goes through the Expander's visual tree, so nothing happens if the
                // template has not produced a ContentPresenter yet.
                ContentPresenter innerContent = expanded.FindVisualChild<ContentPresenter>();

                if (innerContent != null)
                    innerContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            }
        }

        private void Expander_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels down before the child controls see the press, so focus
            // moves even when the click lands inside the content.
            if (sender is Expander expanded)
                expanded.Focus();
        }
    }
}
