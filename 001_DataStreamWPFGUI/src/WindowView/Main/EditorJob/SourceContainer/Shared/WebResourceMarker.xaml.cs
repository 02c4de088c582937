/*
 * Code-behind for a web resource marker control. Beyond loading its XAML, it only unsubscribes its
 * own unload handler the first time the control unloads.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer.Shared
{
    /// <summary>
    /// Interaction logic for WebResourceMarker.xaml
    /// </summary>
    public partial class WebResourceMarker : UserControl
    {
        public WebResourceMarker()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
