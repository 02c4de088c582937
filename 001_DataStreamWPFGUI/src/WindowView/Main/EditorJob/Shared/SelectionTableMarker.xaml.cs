/*
 * Code-behind for a XAML user control that loads its markup and subscribes to its own Unloaded
 * event, which removes the subscription on the first unload.
 */
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.Shared
{
    using WelmeLio.Core.Common;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SelectionTableMarker.xaml
    /// </summary>
    public partial class SelectionTableMarker : UserControl
    {
        public SelectionTableMarker()
        {
            this.InitializeComponent();

            // Since the handler detaches itself, only the first Unloaded event reaches it.
            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // De-reference
            this.Unloaded -= Control_Unloaded;
        }
    }
}
